/*
 * A tutorial hub reached through the static Instance set in Awake. Awake sets up the steps only
 * when EnableTutorial is on. ShowStep shows every step with the given name and keeps the last
 * match as curStep for Pass. The touch icon shows or hides only after SetupTouchIcon has placed it
 * and armed showTouchIcon.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManagerUI : MonoBehaviour {
	public Image TransparentLayer = null;
	public GameObject TouchIcon = null;

	bool showTouchIcon = false;

	[Space(5)]
	public TutorialStepUI[] Steps = null;

	TutorialStepUI curStep = null;

	[Space(5), Header ("Message boxes")]
	public Sprite[] IconList = null;
	public TutorialMessageBox MessageBoxDown = null;

	[Header ("Check this box to enable tutorial system")]
	public bool EnableTutorial = false;

	public static TutorialManagerUI Instance = null;


	public void SetupTouchIcon (Transform touchObject) {
		showTouchIcon = true;
		TouchIcon.transform.position = touchObject.position;
	}

	public void ShowTouchIcon () {
		if (showTouchIcon) {
			TouchIcon.gameObject.SetActive (true);
		}
	}

	public void HideTouchIcon () {
		if (showTouchIcon) {
			// Hiding disarms the icon, so ShowTouchIcon does nothing until SetupTouchIcon runs
			// again.
			showTouchIcon = false;
			TouchIcon.gameObject.SetActive (false);
		}
	}

	public void ShowStep (string name) {
		for (int i = 0; i < Steps.Length; i++) {
			if (Steps [i].Name == name) {
				curStep = Steps [i];
				curStep.Show ();
			}
		}
	}

	public void Pass () {
		if (curStep != null) {
			curStep.Pass ();
		}
	}

	void Awake() {
		Instance = this;

		if (EnableTutorial) {
			for (int i = 0; i < Steps.Length; i++) {
				Steps [i].Init ();
			}
		}
	}
}
