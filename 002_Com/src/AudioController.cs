/*
 * Drives the game's music, effect and dialog audio through exposed parameters on an AudioMixer.
 * Awake records the mixer's starting EffectVol, MusicVol and SubEffect levels as the "on" levels,
 * and Start applies the saved Configurables switches by restoring those levels or dropping a group
 * to -80 dB. A music change fades MusicVol down, swaps the clip, fades back up and then reapplies
 * the setting. A dialog plays DialogSource from a start time and stops after the span in real
 * time, and each stop resets the clip to the Grandom clip.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System;

public class AudioController : MonoBehaviour
{
    public AudioMixer Mixer;
    public EffectPackage EffectList;

    [Header("Dialog System")]
    public AudioSource DialogSource;
    public AudioClip GrandomClip;
    public AudioClip EnemiesClip;
    public AudioClip ChestClip;

    private AudioSource _musicSource;
    private Configurables _config;

    /// <summary>
    /// Captured once in Awake and used as the "on" level whenever a group is unmuted or music fades
    /// back in.
    /// </summary>
    private float _effectDefault;
    private float _subEffectDefault;
    private float _musicDefault;
    private AudioClipType _curAudioType;
    private Coroutine _dialogRoutine;
    
    void Awake()
    {
        // Every Check, Set and fade method reads the music and effect switches through this
        // reference.
        _config = Configurables.Instance;

        _musicSource = GetComponent<AudioSource>();

        // These reads take whatever level the mixer holds at load, before Start can mute anything.
        Mixer.GetFloat("EffectVol", out _effectDefault);
        Mixer.GetFloat("MusicVol", out _musicDefault);
        Mixer.GetFloat("SubEffect", out _subEffectDefault);
    }

    void Start()
    {
        CheckMusic();
        CheckEffect();
    }

    void Update()
    {

    }

    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so dialogs keep their length while the game
    /// is paused. With StartTime 2 and EndTime 5, the clip plays from 2 s for 3 s of real time.
    /// </summary>
    IEnumerator UpadateDialogs(float StartTime, float EndTime)
    {
        DialogSource.time = StartTime;
        DialogSource.Play();

        yield return new WaitForSecondsRealtime(EndTime - StartTime);

        StopDialog();
    }

    public void CheckMusic()
    {
        if (_config.GetMusic())
        {
            Mixer.SetFloat("MusicVol", _musicDefault);
        }
        else
        {
            // -80 dB is the bottom of the mixer's volume range, so the group is silent.
            Mixer.SetFloat("MusicVol", -80f);
        }
    }

    public void CheckEffect()
    {
        if (_config.GetEffect())
        {
            Mixer.SetFloat("EffectVol", _effectDefault);
        }
        else
        {
            Mixer.SetFloat("EffectVol", -80f);
        }
    }

    /// <summary>
    /// Unlike music and effects, this switch is not read from Configurables, so the caller supplies
    /// the state.
    /// </summary>
    public void SetSubEffect(bool Value)
    {
        if (Value)
        {
            Mixer.SetFloat("SubEffect", _subEffectDefault);
        }
        else
        {
            Mixer.SetFloat("SubEffect", -80f);
        }
    }

    public void SetMusic(AudioClip Clip, float CurWaitingTime, float NextWaitingTime)
    {
        // Clips are compared by name, so a different asset with the same name does not restart
        // music. The source needs a clip already assigned for this comparison.
        if (_musicSource.clip.name != Clip.name)
        {
            StartCoroutine(ChangeMusic(Clip, CurWaitingTime, NextWaitingTime));
        }
    }

    public void SetDialogs(AudioClip Clip)
    {
        if (DialogSource.clip != Clip)
        {
            DialogSource.clip = Clip;
        }
    }

    /// <summary>
    /// The type is recorded even when it matches no case, and then the current clip stays in place.
    /// </summary>
    public void SetDialogs(AudioClipType Type)
    {
        _curAudioType = Type;

        switch (Type)
        {
            case AudioClipType.Grandom:
                SetDialogs(GrandomClip);
                break;
            case AudioClipType.Enemies:
                SetDialogs(EnemiesClip);
                break;
            case AudioClipType.Chest:
                SetDialogs(ChestClip);
                break;
        }
    }

    /// <summary>
    /// Once StopDialog has run, the type is Grandom, so this overload plays the Grandom clip unless
    /// SetDialogs(AudioClip) set another clip directly.
    /// </summary>
    public void PlayDialog( DialogTimes Times)
    {
        StopDialog();
        _dialogRoutine = StartCoroutine(UpadateDialogs(Times.StartTime, Times.EndTime));
    }

    public void PlayDialog( DialogTimes Times, AudioClipType Type)
    {
        StopDialog();

        // This must come after StopDialog, which would otherwise reset the clip back to Grandom.
        SetDialogs(Type);
        _dialogRoutine = StartCoroutine(UpadateDialogs(Times.StartTime, Times.EndTime));
    }

    /// <summary>
    /// Side dialogs never interrupt a dialog already playing and are simply dropped.
    /// </summary>
    public void PlaySideDialog(DialogTimes Times)
    {
        if (!DialogSource.isPlaying)
            PlayDialog(Times);
    }

    public void PlaySideDialog(DialogTimes Times, AudioClipType Type)
    {
        if (!DialogSource.isPlaying)
            PlayDialog(Times, Type);
    }

    public void StopDialog()
    {
        if (_dialogRoutine != null)
        {
            StopCoroutine(_dialogRoutine);
            _dialogRoutine = null;
        }
        if (DialogSource.isPlaying)
            DialogSource.Stop();
        // Leaving the clip on Grandom means the next PlayDialog without a type uses it.
        if(_curAudioType != AudioClipType.Grandom)
            SetDialogs(AudioClipType.Grandom);
    }

    /// <summary>
    /// When music is switched off, the clip is swapped at once with no fade, and MusicVol stays at
    /// its muted level.
    /// </summary>
    IEnumerator ChangeMusic(AudioClip Clip, float CurWaitingTime, float NextWaitingTime)
    {
        if (!_config.GetMusic())
        {
            _musicSource.clip = Clip;
            _musicSource.Play();
            yield break;
        }

        float tempVol = 0f;

        Mixer.GetFloat("MusicVol", out tempVol);

        // Lerp only approaches -40, so the loop exits at -35. With a 1 s wait at 60 fps, about 3%
        // of the gap closes each frame. A zero wait divides to infinity, Lerp clamps it to 1 and
        // the fade takes one frame.
        // Music switched off meanwhile ends the fade, and CheckMusic keeps it muted.
        while (tempVol > -35f && _config.GetMusic())
        {
            tempVol = Mathf.Lerp(tempVol, -40f, Time.unscaledDeltaTime / CurWaitingTime * 2f);
            Mixer.SetFloat("MusicVol", tempVol);
            yield return new WaitForEndOfFrame();
        }

        _musicSource.clip = Clip;
        _musicSource.Play();

        // Fading up stops within 1 dB of the default, since Lerp only approaches its target.
        // NextWaitingTime scales the rate the same way as the fade down.
        while (tempVol < _musicDefault - 1f && _config.GetMusic())
        {
            tempVol = Mathf.Lerp(tempVol, _musicDefault, Time.unscaledDeltaTime / NextWaitingTime * 2f);
            Mixer.SetFloat("MusicVol", tempVol);
            yield return new WaitForEndOfFrame();
        }

        // Snaps MusicVol to the exact default, or back to -80 dB if music was switched off during
        // the fade.
        CheckMusic();
    }
 
    private void OnDestroy()
    {
        // The settings are saved when this controller is destroyed.
        _config.SaveSettingData();
    }
}

[System.Serializable]
public class DialogTimes
{
    /// <summary>
    /// Offsets in seconds into DialogSource's clip.
    /// </summary>
    public float StartTime;
    public float EndTime;
}

[System.Serializable]
public class DialogPackage
{
    public DialogTimes[] Times;

    /// <summary>
    /// -1 means no pick yet. The first call picks a random entry, and later calls step forward and
    /// wrap. With 3 entries and a random 1, calls return 1, 2, 0, 1. Times needs at least one
    /// entry.
    /// </summary>
    short _lastIndex = -1;

    public DialogTimes GetDialog()
    {
        if (Times.Length < 2)
        {
            return Times[0];
        }

        if (_lastIndex < 0)
        {
            _lastIndex = (short) UnityEngine.Random.Range(0, Times.Length);

            return Times[_lastIndex];
        }


        _lastIndex++;

        if (_lastIndex >= Times.Length)
        {
            _lastIndex = 0;
        }

        return Times[_lastIndex];
    }
}

[System.Serializable]
public class EffectPackage
{
    [Header("UI")]
    public GameObject UISoundsPanel;
    public AudioSource Button;
    public AudioSource Paper;
    public AudioSource Congratulation;
    public AudioSource Coin;
    public AudioSource Gem;
    public AudioSource Stick;
    public AudioSource CoinScroll;
    public AudioSource GemScroll;
    public AudioSource StickScroll;
    public AudioSource Fail;
    public AudioSource Take;
    public AudioSource Put;

    [Header("In Game")]
    public GameObject InGameSoundsPanel;
    public AudioSource Timer;
    public AudioSource Break_Shield;
    public AudioSource Saw_Off;
    public AudioSource Clasp_Jump;
    public AudioSource Spring_Jump;
    public AudioSource Stick_Shoot;
    public AudioSource Stick_Hit;
    public AudioSource Collected_Coin;
    public AudioSource Ambient;

    public void SetGameEffects(bool Value)
    {
        // Toggles the whole panel, so every in-game source under it is enabled or disabled
        // together.
        InGameSoundsPanel.SetActive(Value);
    }

    public void CollectingCoin()
    {
        Collected_Coin.Play();
    }

    /// <summary>
    /// Play restarts the ambient source from the start of the new clip.
    /// </summary>
    public void SetAmbient(AudioClip Clip, bool Loop = false)
    {
        Ambient.clip = Clip;
        Ambient.loop = Loop;
        Ambient.Play();
    }

    public void SetAmbiantVolume(float Value)
    {
        Ambient.volume = Value;
    }
}
