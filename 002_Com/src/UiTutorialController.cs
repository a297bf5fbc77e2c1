/*
 * Shows one tutorial overlay at a time. A background grows from the tutorial's button to MaxSize,
 * then that tutorial's graphics fade in. ClearTutorial fades them out, shrinks the background and
 * raises EvnCloseMenu. Setup must run first: it loads one flag per tutorial, routes each
 * tutorial's ShowItem to MakeTutorial, and hooks automatic opening on panel show for flagged
 * tutorials. _state moves Hide → None → Show → None → Hide, so requests made during an animation
 * are ignored. All timing uses unscaled time, so it runs even when the time scale is zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UiTutorialController : MonoBehaviour 
{
	public Image Background;

	[Header("Tutorial Properties")]
	public UiTutorialProperty[] TutorialList;

	public event Delegates.NoneValue EvnCloseMenu;

	public float MaxSize = 2000;

	public float ShowSpeed = 2f;
	public float HideSpeed = 6f;

	private RectTransform _backgroundRect;
	private int _curTutorial;
	private Configurables _config;
	/// <summary>
	/// True means the tutorial still opens automatically when its panel shows; the flag is cleared
	/// once the tutorial is seen.
	/// </summary>
	private bool[] _tutorialStatus;

	private ScreenStatus _state=ScreenStatus.Hide;

	private void Awake()
	{
		_backgroundRect = Background.GetComponent<RectTransform>();
	}

	public void Setup(Configurables Config)
	{
		_config = Config;
		
		int count = TutorialList.Length;
		// The loaded array is indexed in parallel with TutorialList.
		_tutorialStatus = Config.LoadUiTutorialData(count);

		for(int i=0;i<count;i++)
		{
			TutorialList[i].SetId(i);
			TutorialList[i].ShowItem += MakeTutorial;

			if(_tutorialStatus[i])
			{
				TutorialList[i].SetOpenEvent();
			}

			SetAlpha(TutorialList[i].GetGraphics(), 0f);
			TutorialList[i].TutorialField.SetActive(false);
		}

		_backgroundRect.sizeDelta = Vector2.zero;
		Background.gameObject.SetActive(false);
	}

	public void MakeTutorial(int Number)
	{
		if(_state==ScreenStatus.Hide)
		{
			// On the first view the automatic opening is unhooked and the flags are saved at once.
			if(_tutorialStatus[Number])
			{
				TutorialList[Number].DismissOpenEvent();
				_tutorialStatus[Number] = false;
				_config.SaveUiTutorialData(_tutorialStatus);
			}

			// None blocks both MakeTutorial and ClearTutorial until the show coroutine sets Show.
			_state = ScreenStatus.None;
			_curTutorial = Number;
			StartCoroutine(ShowTutorial(TutorialList[Number]));
		}
	}

	public void DismissAllTutorial()
	{
		for (int i = 0; i < TutorialList.Length; i++)
		{
			if (_tutorialStatus[i])
			{
				TutorialList[i].DismissOpenEvent() ;
				_tutorialStatus[i] = false;
			}
		}

		_config.SaveUiTutorialData(_tutorialStatus);
	}

	public void ClearTutorial()
	{
		if(_state==ScreenStatus.Show)
		{
			_state = ScreenStatus.None;
			StartCoroutine(HideTutorial(TutorialList[_curTutorial]));
		}
	}

	private IEnumerator ShowTutorial(UiTutorialProperty Tutorial)
	{
		float timer = 0;
		Vector2 maxSize = new Vector2(MaxSize, MaxSize);
		_backgroundRect.position = Tutorial.TutorialButton.position;
		Background.gameObject.SetActive(true);

		while (timer < ShowSpeed)
		{
			// The timer reaches ShowSpeed after about one second at any speed. Each Lerp closes a
			// fraction of the remaining gap, about e^−2 ≈ 13.5% is left at the default of 2, and
			// the size then snaps to max.
			_backgroundRect.sizeDelta = Vector2.Lerp(_backgroundRect.sizeDelta, maxSize, Time.unscaledDeltaTime * ShowSpeed);
			timer += Time.unscaledDeltaTime * ShowSpeed;
			yield return new WaitForEndOfFrame();
		}

		_backgroundRect.sizeDelta = maxSize;

		Graphic[] graphics = Tutorial.GetGraphics();
		timer = 0;
		SetAlpha(graphics, timer);
		Tutorial.TutorialField.SetActive(true);

		// The fade-in takes 1/ShowSpeed seconds, which is 0.5 s by default.
		while(timer<1f)
		{
			timer += Time.unscaledDeltaTime * ShowSpeed;
			SetAlpha(graphics, timer);
			yield return new WaitForEndOfFrame();
		}

		SetAlpha(graphics, 1f);
		_state = ScreenStatus.Show;
	}

	private IEnumerator HideTutorial(UiTutorialProperty Tutorial)
	{
		float timer = 0;
		Graphic[] graphics = Tutorial.GetGraphics();

		// The fade-out takes 1/HideSpeed seconds, about 0.17 s at the default of 6.
		timer = 1f;
		while (timer > 0)
		{
			timer -= Time.unscaledDeltaTime * HideSpeed ;
			SetAlpha(graphics, timer);
			yield return new WaitForEndOfFrame();
		}
		SetAlpha(graphics, 0);
		Tutorial.TutorialField.SetActive(false);

		// The timer starts just below 0 after the fade, so the shrink also lasts about one second.
		while (timer < HideSpeed)
		{
			_backgroundRect.sizeDelta = Vector2.Lerp(_backgroundRect.sizeDelta, Vector2.zero, Time.unscaledDeltaTime * HideSpeed);
			timer += Time.unscaledDeltaTime * HideSpeed;
			yield return new WaitForEndOfFrame();
		}

		_backgroundRect.sizeDelta =Vector2.zero;
		Background.gameObject.SetActive(false);

		_state = ScreenStatus.Hide;
		// Close is raised only after the background is hidden and the state is back to Hide.
		Close();
	}

	private void Close()
	{
		if (EvnCloseMenu != null)
		{
			EvnCloseMenu();
		}
	}

	private void SetAlpha(Graphic[] GraphicList, float Value)
	{
		// Only alpha is replaced, and each graphic keeps its RGB. The value is clamped to 0..1
		// because the timers overshoot.
		Color color = Color.white;
		if(Value<0)
		{
			Value = 0;
		}
		else if(Value>1)
		{
			Value = 1;
		}

		for(int i=0;i<GraphicList.Length;i++)
		{
			color = GraphicList[i].color;
			color.a = Value;
			GraphicList[i].color = color;
		}
	}

}
