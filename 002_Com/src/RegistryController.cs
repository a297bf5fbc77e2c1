/*
 * Runs the registration panel where the player picks a nickname and an avatar. The Animator's
 * integer State selects the view: 1 for nickname, 2 for avatar, 0 for hidden. Setup must run
 * first, because the avatar paths and Hide use the stored AudioController. Avatar data is loaded
 * once from the RegistryProperty resource into _avatarList. The selected index is kept as text in
 * AvatarPreview.name. The Show methods store the result callbacks and Hide clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Persia;

public class RegistryController : UiPanel
{
    [Header("Nickname :")]
    public int NicknameMaxLimit;
    public int NicknameMinLimit;
    public Button NicknameSubmitButton;
    public Button NicknameCloseButton;
    public InputField NicknameField;
    public GameObject NicknameLoading;
    public GameObject NicknameAlert;

    [Space(5)]
    [Header("Avatar :")]
    public Image AvatarPreview;
    public GameObject AvatarFieldPrefab;
    public RectTransform ContentFrame;
    public GridLayoutGroup ContentGride;

    [Space(5)]
    [Header("Other :")]
    public int MaxItemInRow;

    public Animator RegistryAnimator;

    private AudioController _refAudioController;
    private List<AvatarProperty> _avatarList = new List<AvatarProperty>();
    private AudioClip _avatarDialogClip;

    private Delegates.StringValue _delCompletedNicknameCallback;
    private Delegates.AvatarValue _delCompletedAvatarCallback;

    /// <summary>
    /// Index of the dialog played last; it is shared across all avatars.
    /// </summary>
    private int _curDialog;

    public Text NickNameText;
    public Text NickNameTextTemp;
    public Text namefild;


    public void Setup(AudioController AudioRef)
    {
        _refAudioController = AudioRef;
        NicknameField.characterLimit = NicknameMaxLimit;
    }

    /// <summary>
    /// The first call fills the list asynchronously, and the coroutine then sets the dialog clip
    /// and the selection itself.
    /// </summary>
    private void SetupAvatarPanel(int CurAvatar)
    {
        if(_avatarList.Count < 1)
            StartCoroutine(MakeAvatarList(CurAvatar));
        else
        {
            _refAudioController.SetDialogs(_avatarDialogClip);
            SelectAvatar(CurAvatar);
        }
        RegistryAnimator.SetInteger("State", 2);
    }
    private IEnumerator MakeAvatarList(int CurAvatar)
    {
        RegistryProperty tempRegistry = Resources.Load<RegistryProperty>("RegistryProperty");
        for (int i = 0; i < tempRegistry.Avatars.Length; i++)
            _avatarList.Add(tempRegistry.Avatars[i]);

        yield return new WaitForEndOfFrame();
        _avatarDialogClip = tempRegistry.DialogsClip;
        _refAudioController.SetDialogs(_avatarDialogClip);
        SelectAvatar(CurAvatar);

        // Buttons are created only when the frame is empty, so calling this again does not
        // duplicate them.
        if (ContentFrame.childCount < 1)
        {
            SetAvatarContentSize(_avatarList.Count);
            for (int i = 0; i < _avatarList.Count; i++)
            {
                Transform tempItem = Instantiate(AvatarFieldPrefab).transform;
                Button tempButton = tempItem.GetComponent<Button>();

                tempItem.name = i.ToString();
                tempItem.SetParent(ContentFrame.transform);
                tempItem.localScale = Vector2.one;
                tempButton.targetGraphic.GetComponent<Image>().sprite = _avatarList[i].AvatarImage;

                // An avatar without dialogs gets a disabled button, because PlayAvatarSound
                // indexes its Dialogs array.
                if (_avatarList[i].Dialogs != null && _avatarList[i].Dialogs.Length > 0)
                {
                    // tempItem is declared inside the loop, so each closure keeps its own item and
                    // passes that item's name, the avatar index.
                    tempButton.onClick.AddListener(() => { SelectAvatar(tempItem.name); });
                }
                else
                    tempButton.interactable = false;

            }
        }

        // PreventMoveMentGride
        yield return new WaitForEndOfFrame();
        // The animator is paused while every child of this object is activated and given 0.1
        // seconds, then enabled again.
        RegistryAnimator.enabled = false;
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(true);

        yield return new WaitForSeconds(.1f);
        RegistryAnimator.enabled = true;
    }
    public void ShowNicknamePanel(Delegates.StringValue Callback = null, bool CanClose = true, string CurName = "")
    {
        RegistryAnimator.SetInteger("State", 1);

        _delCompletedNicknameCallback = Callback;

        NicknameField.text = CurName;
        CheckNicknameField(CurName);

        NicknameCloseButton.interactable = CanClose;
    }
    /// <summary>
    /// Only negative values are raised to 0. CurAvatar must stay below the avatar count, because
    /// SelectAvatar indexes _avatarList with it.
    /// </summary>
    public void ShowAvatarPanel(Delegates.AvatarValue Callback, int CurAvatar = 0)
    {
        _delCompletedAvatarCallback = Callback;

        if (CurAvatar < 0)
            CurAvatar = 0;

        SetupAvatarPanel(CurAvatar);
    }

    /// <summary>
    /// Does nothing; the panel is opened through ShowNicknamePanel or ShowAvatarPanel.
    /// </summary>
    public override void Show()
    {
    }
    /// <summary>
    /// Both callbacks are cleared here, so SubmitAvatar needs a new ShowAvatarPanel call before it
    /// runs again.
    /// </summary>
    public override void Hide()
    {
        RegistryAnimator.SetInteger("State", 0);

        _delCompletedNicknameCallback = null;
        _delCompletedAvatarCallback = null;

        _refAudioController.SetDialogs(AudioClipType.Grandom);
    }

    /// <summary>
    /// Only the minimum is checked here; the maximum comes from characterLimit, set in Setup. E.g.
    /// with NicknameMinLimit 3, "ab" disables submit and "abc" enables it.
    /// </summary>
    public void CheckNicknameField(string Name)
    {
        if (Name.Length >= NicknameMinLimit)
            NicknameSubmitButton.interactable = true;
        else
            NicknameSubmitButton.interactable = false;
    }
    public void SubmitNickname()
    {
        NicknameSubmitButton.interactable = false;
        NicknameLoading.SetActive(true);
        StartCoroutine(CheckNickname(NicknameField.text));
    }

    /// <summary>
    /// The sound plays before AvatarPreview.name changes, so PlayAvatarSound compares against the
    /// previous selection.
    /// </summary>
    public void SelectAvatar(string Index)
    {
        int tempIndex = int.Parse(Index);
        PlayAvatarSound(tempIndex);

        AvatarPreview.sprite = _avatarList[tempIndex].AvatarImage;
        AvatarPreview.name = Index;
    }
    public void SelectAvatar(int Index)
    {
        PlayAvatarSound(Index);

        AvatarPreview.sprite = _avatarList[Index].AvatarImage;
        AvatarPreview.name = Index.ToString();
    }
    /// <summary>
    /// Plays the next dialog when nothing is playing or a different avatar is picked. _curDialog is
    /// incremented before use and wraps to 0 once it reaches the dialog count; e.g. with 3 dialogs,
    /// 2 becomes 3 and then 0.
    /// </summary>
    private void PlayAvatarSound(int Index)
    {
        if (!_refAudioController.DialogSource.isPlaying || AvatarPreview.name != Index.ToString())
        {
            _curDialog++;
            if (_avatarList[Index].Dialogs.Length <= _curDialog)
                _curDialog = 0;
            _refAudioController.PlayDialog(_avatarList[Index].Dialogs[_curDialog]);
        }
    }
    /// <summary>
    /// Reads the selection back from AvatarPreview.name and needs the callback that ShowAvatarPanel
    /// stored.
    /// </summary>
    public void SubmitAvatar()
    {
        int tempIndex = int.Parse(AvatarPreview.name);
        _delCompletedAvatarCallback(tempIndex, _avatarList[tempIndex].AvatarImage);
    }

    /// <summary>
    /// Rejects a nickname that contains any ignore entry as written, in all lower case or in all
    /// upper case; e.g. the entry Bad blocks "bad" and "BAD" but not "bAd". A match hides the
    /// loading object, so if it is still active after 0.2 seconds, no entry matched and the
    /// callback runs.
    /// </summary>
    private IEnumerator CheckNickname(string Nickname)
    {
        yield return new WaitForEndOfFrame();
        string[] IgnoreList = Resources.Load<RegistryProperty>("RegistryProperty").IgnoreNames;

        for (int i = 0; i < IgnoreList.Length; i++)
        {
            if (Nickname.Contains(IgnoreList[i]) || Nickname.Contains(IgnoreList[i].ToLower()) || Nickname.Contains(IgnoreList[i].ToUpper()))
            {

                NicknameLoading.SetActive(false);
                NicknameAlert.SetActive(true);
                break;
            }
        }

        yield return new WaitForSeconds(.2f);
        if (NicknameLoading.activeSelf)
        {
            NicknameLoading.SetActive(false);
            NicknameAlert.SetActive(false);
            NicknameSubmitButton.interactable = false;
            if (_delCompletedNicknameCallback != null)
                _delCompletedNicknameCallback(Nickname);
        }
        // Runs whether the nickname was accepted or rejected.
        namefild.GetComponent<SetPersian>().enabled = true;
        namefild.GetComponent<SetPersian>().chek = true;

    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
    public void Shutdown()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the avatars straight from the resource, apart from _avatarList, and maps an
    /// out-of-range index to 0; e.g. 5 with three avatars returns avatar 0.
    /// </summary>
    public Sprite GetAvatarWithID(int Index)
    {
        AvatarProperty[] tempAvatars = Resources.Load<RegistryProperty>("RegistryProperty").Avatars;
        if (Index < 0 || tempAvatars.Length <= Index)
            Index = 0;
        return tempAvatars[Index].AvatarImage;
    }

    /// <summary>
    /// Rows are the ceiling of Amount / MaxItemInRow; e.g. 7 avatars at 3 per row gives (7 - 1) / 3
    /// + 1 = 3 rows. The height is padding.top plus rows times (cell height + spacing).
    /// </summary>
    private void SetAvatarContentSize(int Amount)
    {
        Amount = (Amount - 1) / MaxItemInRow;
        Amount++;

        int tempSize = ContentGride.padding.top;
        tempSize += Mathf.CeilToInt((ContentGride.cellSize.y + ContentGride.spacing.y) * Amount);

        ContentFrame.sizeDelta = new Vector2(0, tempSize);
    }

    /// <summary>
    /// Each frame, passes NickNameText through Fa.faConvert into NickNameTextTemp.
    /// </summary>
    void Update()
    {
        NickNameTextTemp.text = Fa.faConvert(NickNameText.text);
    }
}
