/*
 * Holds serializable groups of UI references that the Inspector fills, each with small methods
 * that push game values into them. The groups cover a powerup button with its amount, cooldown
 * overlay and alert animation; the pause menu with sound toggles and profile; the coin counter;
 * the tutorial panel; and the health and stick counters. Callers keep one of each and call these
 * methods as game state changes.
 */
using JsonFx.Json;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class PowerupFields
{
    public Button ActionButton;
    public Image Cooldown;
    public Text AmountField;
    public Animator AlarmAnimator;

    public DialogPackage Dialogs;

    public void SetAmount(int Amount)
    {
        // Any amount below 1, zero or negative, turns the text red.
        if (Amount < 1)
        {
            AmountField.color = Color.red;
        }
        else
        {
            AmountField.color = Color.white;
        }

        AmountField.text = Amount.ToString("###,###,###,##0");
    }

    public void SetCooldown(float Time)
    {
        // Time is the elapsed share of the cooldown: Time 0.25 leaves the overlay filled to 0.75.
        // At Time 0 or 1 the fill is 1 or 0, and the overlay is switched off.
        Cooldown.fillAmount = (1.0f - Time);

        if ((1.0f - Time) == 0 || (1.0f - Time) == 1.0f)
        {
            Cooldown.enabled = false;
        }
        else
        {
            Cooldown.enabled = true;
        }
    }

    public void SetButtonEnable(bool Value)
    {
        if (ActionButton.interactable != Value)
        {
            ActionButton.interactable = Value;
        }
    }

    public bool GetButtonEnable()
    {
        return ActionButton.interactable;
    }

    public void AddListener(params UnityAction[] Actions)
    {
        foreach (var item in Actions)
        {
            ActionButton.onClick.AddListener(item);
        }

        // This listener is added after the caller's actions, so each click runs them first and
        // then plays the alert; every further AddListener call adds one more alert listener.
        ActionButton.onClick.AddListener(() =>
        {
            AlarmAnimator.SetTrigger("Alert");
        });
    }

    public void Hide()
    {
        ActionButton.gameObject.SetActive(false);
    }

    public void Show()
    {
        ActionButton.gameObject.SetActive(true);
    }
}

[System.Serializable]
public struct PauseMenuProperty
{
    [Header("Panel")]
    public Button PauseButton;
    public Animator PausePanel;

    [Header("Options")]
    public Toggle MusicToggle;
    public Toggle EffectToggle;

    [Header("Pause Image")]
    public Image ButtonImage;
    public Sprite PauseImage;
    public Sprite PlayImage;

    [Header("Profile")]
    public Image AvatarField;
    public Text NameField;
    public Text HighScoreField;

    public void SetPauseButton(bool Enabled)
    {
        PauseButton.interactable = Enabled;
    }

    public void SetState(bool IsPause)
    {
        // The pause sprite shows while the game runs, the play sprite while it is paused.
        if (!IsPause)
        {
            ButtonImage.sprite = PauseImage;
        }
        else
        {
            ButtonImage.sprite = PlayImage;
        }
    }

    public void Setup(UnityAction<bool> MusicCallBack, UnityAction<bool> EffectCallBack, bool MusicTurn, bool EffectTurn)
    {
        // Toggle states are set before the callbacks are attached, so this initial setup does not
        // invoke them; calling Setup again attaches the callbacks a second time.
        MusicToggle.isOn = MusicTurn;
        EffectToggle.isOn = EffectTurn;
        MusicToggle.onValueChanged.AddListener(MusicCallBack);
        EffectToggle.onValueChanged.AddListener(EffectCallBack);
    }

    public void SetupProfile(string PlayerName, Sprite PlayerAvatar, int HighScore)
    {
        AvatarField.sprite = PlayerAvatar;
        NameField.text = PlayerName;
        HighScoreField.text = HighScore.ToString("###,###,###,##0");
    }
}

[System.Serializable]
public struct CoinProperty
{
    public Text CoinText;
    public Animator CoinAnimator;

    public void Setup()
    {
        CoinAnimator.SetBool("End", true);
        CoinText.text = "0";
    }

    public void ShowScore(int value)
    {
        CoinText.text = value.ToString("###,###,###,##0");
        CoinAnimator.SetTrigger("Score");
    }
}

[System.Serializable]
public struct TutorialProperty
{
    public GameObject Panel;
    public UiTutorialController UiController;

    public void Setup(Configurables Config)
    {
        UiController.Setup(Config);
    }

    public void ShowTutorial(int Number)
    {
        UiController.MakeTutorial(Number);
    }
}

[System.Serializable]
public struct HealthProperty
{
    public Text HealthText;
    public Text StickText;
    public Animator StickAnimator;
    public Toggle[] HpFields;

    public void SetStick(uint Amount)
    {
        StickText.text = Amount.ToString("###,###,###,##0");
        // Each stick update also replays the Attack animation.
        StickAnimator.SetTrigger("Attack");
    }

    public void Setup(int MaxHp)
    {
        HealthText.text = MaxHp.ToString();
    }

    public void ShowHp(int Value)
    {
        HealthText.text = Value.ToString();
    }
}
