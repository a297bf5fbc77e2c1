/*
 * An animated tutorial message box. ShowMessage sets the text and icon, then fades the box in
 * while it slides up 20 units to its first recorded height, and shows the touch icon at the end.
 * HideMessage runs the reverse, then deactivates the box and hides the icon.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialMessageBox : MonoBehaviour {
	public Image MessageBox = null;
	public Image FrameImage = null;
	public Image MessageIcon = null;
	public Text MessageText = null;

	bool setInitY = false;
	float initY = 0f;


	public void ShowMessage (string message, TutorialMessageIconType iconType, float delay = 0f) {
		MessageText.text = message;
		MessageIcon.sprite = TutorialManagerUI.Instance.IconList [(int)iconType];

		// The resting height is taken only on the first show, so a later show that finds the box
		// mid-slide does not shift its position.
		if (!setInitY) {
			setInitY = true;
			initY = transform.localPosition.y;
		}

		// A hide still running would close the box after this show: it stops here, and its touch
		// icon goes at once.
		StopAllCoroutines ();
		TutorialManagerUI.Instance.HideTouchIcon ();
		gameObject.SetActive (true);
		StartCoroutine (ShowMessageAnim (delay));
	}

	IEnumerator ShowMessageAnim (float delay) {
		if (delay > 0f) {
			yield return new WaitForSeconds (delay);
		}

		Vector2 pos = (Vector2)transform.localPosition;
		Color transparentColor = new Color (0f, 0f, 0f, 0f);

		float f = 0f;
		// f grows by four times the frame time, so the fade lasts about a quarter second. Looping
		// to 1.1 makes sure one frame runs at f of 1 or more, where Lerp and SmoothStep clamp to
		// their end values.
		while (f <= 1.1f) {
			Color c = Color.Lerp (transparentColor, Color.white, f);
			MessageText.color = c;
			MessageIcon.color = c;
			FrameImage.color = c;
			MessageBox.color = c;

			pos.y = Mathf.SmoothStep (initY - 20f, initY, f);
			transform.localPosition = pos;

			yield return null;
			f += Time.deltaTime * 4f;
		}

		TutorialManagerUI.Instance.ShowTouchIcon ();
	}

	public void HideMessage () {
		StartCoroutine (HideMessageAnim ());
	}

	IEnumerator HideMessageAnim () {
		Vector2 pos = (Vector2)transform.localPosition;
		Color transparentColor = new Color (0f, 0f, 0f, 0f);

		float f = 0f;
		while (f <= 1.1f) {
			Color c = Color.Lerp (Color.white, transparentColor, f);
			MessageText.color = c;
			MessageIcon.color = c;
			FrameImage.color = c;
			MessageBox.color = c;

			pos.y = Mathf.SmoothStep (initY, initY - 20f, f);
			transform.localPosition = pos;

			yield return null;
			f += Time.deltaTime * 4f;
		}

		gameObject.SetActive (false);
		TutorialManagerUI.Instance.HideTouchIcon ();
	}
}
