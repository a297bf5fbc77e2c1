/*
 * Runs random weather events. Every RepeatTime seconds it rolls, and on success it fades the
 * ambient volume down, starts a weather particle with its intro sound, and fades back up. After
 * StayTime it fades down again, stops the particle looping, restores DefaultAmbient and fades up.
 * Awake needs an object tagged AudioController and caches each particle's main module.
 */
using System.Collections;
using UnityEngine;

public class WeatherController : MonoBehaviour
{
	public AudioClip DefaultAmbient;

	public ParticleProperty[] Weathers;

	public float RepeatTime;
	public float StayTime;
	public float PercentChanse;
	public float ChangeVolSpeed = 4f;

	private AudioController _refAudio;
	private int _curWeather;

	private void Awake()
	{
		_refAudio = GameObject.FindWithTag("AudioController").GetComponent<AudioController>();

		for (int i = 0; i < Weathers.Length; i++)
		{
			Weathers[i].Setup();
		}
	}

	private void Start()
	{
		// No coroutine starts when the list is empty.
		if (Weathers != null && Weathers.Length>0 )
		{
			StartCoroutine(WeatherSwitcher());
		}
	}

	private IEnumerator WeatherSwitcher()
	{
		while (true)
		{
			
			yield return new WaitForSeconds(RepeatTime);
			// Two rolls of 0..49 sum to 0..98 with a peak near 49. For example, PercentChanse 50
			// succeeds for 1275 of 2500 pairs, about 51%.
			int roll = Random.Range(0, 50) + Random.Range(0, 50);

			if(roll<PercentChanse)
			{
				float vol = 1f;
				WaitForEndOfFrame Step = new WaitForEndOfFrame();
				// At ChangeVolSpeed 4 each fade takes about 0.25 s, and vol ends slightly past its
				// target.
				while (vol>0)
				{
					vol -= Time.deltaTime * ChangeVolSpeed;
					_refAudio.EffectList.SetAmbiantVolume(vol);
					yield return Step;
				}

				AwakeWeatherParticle();

				while (vol<1)
				{
					vol += Time.deltaTime * ChangeVolSpeed;
					_refAudio.EffectList.SetAmbiantVolume(vol);
					yield return Step;
				}
				

				yield return new WaitForSeconds(StayTime);

				while (vol > 0)
				{
					vol -= Time.deltaTime * ChangeVolSpeed;
					_refAudio.EffectList.SetAmbiantVolume(vol);
					yield return Step;
				}

				// With looping off, the particles already emitted finish instead of vanishing.
				SleepWeatherParticle();

				while (vol < 1)
				{
					vol += Time.deltaTime * ChangeVolSpeed;
					_refAudio.EffectList.SetAmbiantVolume(vol);
					yield return Step;
				}
			}
		}
	}

	private void AwakeWeatherParticle()
	{
		if(Weathers.Length<2)
		{
			// With a single weather no roll is needed.
			_curWeather = 0;
		}
		else
		{
			// The int Range excludes its max, so the index stays within the array.
			_curWeather = Random.Range ( 0, Weathers.Length);
		}

		Weathers[_curWeather].SetLoop(true);
		Weathers[_curWeather].WeatherParticle.Play();
		_refAudio.EffectList.SetAmbient(Weathers[_curWeather].IntroSounde, false);
	}

	private void SleepWeatherParticle()
	{
		Weathers[_curWeather].SetLoop(false);
		_refAudio.EffectList.SetAmbient(DefaultAmbient, false);
	}

	[System.Serializable]
	public struct ParticleProperty
	{
		public ParticleSystem WeatherParticle;
		public AudioClip IntroSounde;
		public Vector2 MinMaxRate;
		public int MaxPartRatio;

		/// <summary>
		/// Setting loop on the stored module applies it to the particle system, so Setup must run
		/// before SetLoop.
		/// </summary>
		ParticleSystem.MainModule _mainModule;

		public void Setup()
		{
			_mainModule = WeatherParticle.main;
		}

		public void SetLoop(bool Value)
		{
			_mainModule.loop = Value;
		}
	}
}
