/*
 * Plays interface and pickup sounds from the EffectPackage of the scene's AudioController. Most
 * methods play only while the flag set by SetEnable is on, and the flag starts false. The two
 * slider methods skip that flag. The package is looked up once in Awake, so an AudioController
 * must exist by then.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private EffectPackage _refEffects;
    private bool _enabled;

    private void Awake()
    {
        _refEffects = FindObjectOfType<AudioController>().EffectList;
    }

    public void SetEnable(bool Value)
    {
        _enabled = Value;
    }

    public void ButtonClick()
    {
        if (_enabled)
        {
            _refEffects.Button.Play();
        }
    }

    public void BubbleClick()
    {
        if (_enabled)
        {
            _refEffects.Take.Play();
        }
    }

    public void Coin()
    {
        if (_enabled)
        {
            _refEffects.Coin.Play();
        }
    }

    public void Gem()
    {
        if (_enabled)
        {
            _refEffects.Gem.Play();
        }
    }

    public void Stick()
    {
        if (_enabled)
        {
            _refEffects.Stick.Play();
        }
    }

    public void PutItem()
    {
        if (_enabled)
        {
            _refEffects.Put.Play();
        }
    }

    public void Congratulation()
    {
        if (_enabled)
        {
            _refEffects.Congratulation.Play();
        }
    }

    public void Paper()
    {
        if (_enabled)
        {
            _refEffects.Paper.Play();
        }
    }

    public void CoinSlider(float Value)
    {
        // Pitch rises toward 1 as Value grows: Value 1 gives 0.9, 0.5 gives 0.8 and 0.1 gives 0;
        // Value 0 gives negative infinity.
        _refEffects.CoinScroll.pitch = (1 - (.1f / Value));
        // Only the pitch is updated while the sound already plays, so repeated calls don't restart
        // it.
        if (!_refEffects.CoinScroll.isPlaying)
        {
            _refEffects.CoinScroll.Play();
        }
    }

    public void StickSlider(float Value)
    {
        // Values below 6 make no sound, and a scroll sound already playing is not restarted.
        if (Value < 6)
        {
            return;
        }

        if (!_refEffects.StickScroll.isPlaying)
        {
            _refEffects.StickScroll.Play();
        }
    }

    public void ChangeTab(bool Play)
    {
        // ButtonClick checks _enabled again, so only Play decides anything extra here.
        if (_enabled && Play)
        {
            ButtonClick();
        }
    }
}
