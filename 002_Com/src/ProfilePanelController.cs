/*
 * Runs a slide-out profile panel by easing the Animator float "Blend" toward a target value and by
 * filling the panel's profile fields and tabs. Drag, DragEnd and Click only set the target
 * _curBlend and raise _changed. Update then moves Blend toward that target each frame. It shows
 * the panels as Blend starts to rise, and once Blend settles at 0 it hides them and raises
 * CloseProfile. Achievement setup runs as a coroutine on the achievement panel, which gets
 * FinalSetup as its completion callback.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Animator))]

public class ProfilePanelController : MonoBehaviour
{


    [Header("Panel")]
    public GameObject MainPanel;
    public GameObject MainProfile;
    public GameObject NewAchiveField;

    [Header("Profile Fields")]
    public Image AvatarField;
    public Text NameField;
    public Text CoinField;
    public Text GemField;

    [Header("Profile Tabs")]
    public Animator StatusTab;
    public Animator AchievementTab;
    public Animator DoneTab;

    [Space(1)]
    public Toggle StatusToggle;
    public Toggle AchievementToggle;
    public Toggle DoneToggle;

    [Header("Player Status")]
    public PlayerStatusUi StatusPanel;

    [Header("Player Achievement")]
    public PlayerAchievementUi AchievementPanel;


    private Animator _animator;
    private float _touchedHeight;
    private float _curBlend, _prevBlend;

    private bool _changed;

    [Space (5)]
    [Tooltip ("Animator Change Speed")]
    public float ScrollSpeed = 5;


    public event Delegates.NoneValue CloseProfile;



    void Awake ()
    {
        _animator = GetComponent<Animator>();
    }


	void Update ()
    {
        if (_changed)
        {
            float Value = _animator.GetFloat("Blend");

            // While Blend is more than 0.001 from the target, it moves by a fraction
            // Time.deltaTime * ScrollSpeed of the gap. At 60 fps with speed 5, that is about 8%
            // per frame. Otherwise it snaps to the target and stops updating.
            if (Mathf.Abs(_curBlend - Value) > 0.001f)
            {
                if (Value > 0.01f)
                {

                    // The panels open only on the first frame they are found inactive, and opening
                    // resets the view to the Status tab.
                    if (!MainPanel.activeSelf)
                    {
                        MainPanel.SetActive(true);
                        MainProfile.SetActive(true);

                        StatusToggle.isOn = true;
                        StatusTab.SetBool("Open", StatusToggle.isOn);
                        NewAchiveField.SetActive(false);
                    }
                }

                Value = Mathf.Lerp(Value, _curBlend, Time.deltaTime * ScrollSpeed);
            }
            else
            {
                // Only a target of exactly 0 counts as closing. A snap to 1 leaves the panels
                // shown.
                if (_curBlend == 0)
                {
                    MainPanel.SetActive(false);
                    MainProfile.SetActive(false);
                    Closed();
                    NewAchiveField.SetActive(true);
                }

                Value = _curBlend;
                _changed = false;
            }

            _animator.SetFloat("Blend", Value);
        }
	}

    public void DragBegin(RectTransform Target)
    {
        // Keeps the offset between the panel and the pointer, so dragging doesn't make the panel
        // jump to the pointer.
        _touchedHeight = Target.position.y - Input.mousePosition.y;
        _prevBlend = _animator.GetFloat("Blend");
    }

    public void Drag()
    {
        // Maps the pointer height to a blend value, where the screen top gives 0 and the bottom
        // gives 1. For example, pointer plus offset at half the screen height gives 0.5.
        float Value = 1 - (Input.mousePosition.y + _touchedHeight) / (Screen.height);

        _prevBlend = _animator.GetFloat("Blend");
        _curBlend = Value;
        _changed = true;
    }

    public void DragEnd()
    {
        float Value;
        // Drag re-samples _prevBlend on each call, so this compares against the last drag step. If
        // Blend was still rising, the panel opens fully; otherwise it closes.
        if (_animator.GetFloat("Blend") > _prevBlend)
        {
            Value = 1;
        }
        else
        {
            Value = 0;
        }

        _curBlend = Value;
        _changed = true;
    }

    public void Click()
    {
        float Value;
        // Any target below 1 opens the panel fully, and only a full 1 closes it.
        if (_curBlend < 1)
        {
            Value = 1;
        }
        else
        {
            Value = 0;
        }
        _curBlend = Value;
        _changed = true;
    }

    public void Closed()
    {
        if (CloseProfile != null)
        {
            CloseProfile();
        }
    }

    public void SetAvatar(Sprite AvatarImage)
    {
        AvatarField.sprite = AvatarImage;
    }

    public void SetName(string Name)
    {
        NameField.text = Name;
    }

    public void SetCoins(string Value)
    {
        CoinField.text = Value;
    }

    public void SetGems(string Value)
    {
        GemField.text = Value;
    }

    public void SetTab(bool Value)
    {
        // Toggles report both switching on and switching off. Only the call for the newly enabled
        // toggle refreshes all three tabs, so each Animator and panel matches its toggle.
        if (!Value) { return; }

        StatusTab.SetBool("Open", StatusToggle.isOn);
        StatusPanel.ShowStatusPanel(StatusToggle.isOn);

        AchievementTab.SetBool("Open", AchievementToggle.isOn);
        AchievementPanel.ShowAchievementPanel(AchievementToggle.isOn);

        DoneTab.SetBool("Open", DoneToggle.isOn);
        AchievementPanel.ShowDonePanel(DoneToggle.isOn);
    }

    public void TakeActive()
    {
        _animator.SetTrigger("Active");
    }

    public void SetupAchievements(Delegates.FindStatusValue StatusFunction, Achievement[] AchievementList, int[] LevelList, Sprite[] LevelImages, Delegates.RewardValue RewardCallBack, LanguageType Language)
    {
        StartCoroutine(AchievementPanel.SetupAchievementPanel(StatusFunction, AchievementList, LevelList, LevelImages, RewardCallBack, Language, FinalSetup));
    }

    public void FinalSetup()
    {
        // Hides the panels after setup only when the panel is meant to be closed.
        if (_curBlend == 0)
        {
            MainPanel.SetActive(false);
            MainProfile.SetActive(false);
        }
    }
}
