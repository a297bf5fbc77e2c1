/*
 * Settings panel that shows the music, effect and handedness options from Configurables and writes
 * changes back. Setup must run first: it loads the toggle states and then subscribes the music and
 * effect handlers. Those handlers save the new value and then raise their change delegate. Show
 * and Hide only set the animator's "Show" bool.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingController : UiPanel
{
	public Animator MainAnimator;

	[Header("Hand")]
	public Toggle RightHand;
	public Toggle LeftHand;

	[Header("Audio")]
	public Toggle MusicSwitch;
	public Toggle EffectSwitch;

	public Delegates.NoneValue EvnMusicChange;
	public Delegates.NoneValue EvnEffectChange;

	private Configurables _config;

	public void Setup(Configurables Config)
	{
		_config = Config;
		MusicSwitch.isOn = _config.GetMusic();
		EffectSwitch.isOn = _config.GetEffect();
		// Both hand toggles come from one stored flag and are always opposite.
		RightHand.isOn = !_config.GetLeftHand();
		LeftHand.isOn = _config.GetLeftHand();

		// Listeners are added after the initial isOn values, so loading does not call back into
		// the config. Calling Setup again adds duplicate listeners.
		MusicSwitch.onValueChanged.AddListener(SetMusic);
		EffectSwitch.onValueChanged.AddListener(SetEffect);
	}

	public override void Show()
	{
		MainAnimator.SetBool("Show", true);
	}

	public override void Hide()
	{
		MainAnimator.SetBool("Show", false);
	}

	/// <summary>
	/// Not registered in Setup.
	/// </summary>
	public void SetHand(bool Left)
	{
		_config.SetLeftHand(Left);
	}

	public void SetMusic(bool Value)
	{
		_config.SetMusic(Value);

		if (EvnMusicChange != null)
		{
			EvnMusicChange();
		}
	}

	public void SetEffect( bool Value)
	{
		_config.SetEffect(Value);

		if (EvnEffectChange != null)
		{
			EvnEffectChange();
		}
	}

}
