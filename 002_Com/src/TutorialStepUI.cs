/*
 * One tutorial step set up in the inspector and saved in PlayerPrefs under "tutorial_ui_" plus its
 * Name. Init reads whether the step was passed; if not, it attaches a TutorialActivator to
 * EnableObject and a pass handler to ClickPassObject. Show moves UsedObjectList onto the manager's
 * transparent layer and shows the message and the touch icon. Pass saves the pass, puts each
 * object back under its old parent at its old sibling index, and hides the message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[Serializable]
public class TutorialStepUI {
	public string Name;

	[Header ("Only these objects active in tutorial")]
	public Transform[] UsedObjectList = null;
	struct TransformInfo {
		public Transform Parent;
		public int Index;
	}
	TransformInfo[] activeObjInfo = null;

	[Header ("Enable this object to show tutoriual")]
	public GameObject EnableObject = null;	

	[Header ("Click this object to pass tutorial")]
	public GameObject ClickPassObject = null;

	[Header ("Touch finger icon show on this object")]
	public GameObject TouchObject = null;

	[Space(20)]
	[Multiline]
	public string Message;
	public TutorialMessageIconType MessageIconType;
	public float MessageDelay = 0f;

	bool isInit = false;
	bool isPassed = false;

	public void Init () {
		isPassed = PlayerPrefs.GetInt ("tutorial_ui_" + Name, 0) > 0;

		if (!isPassed && EnableObject != null) {
			EnableObject.AddComponent<TutorialActivator> ().Step = this;
		}

		if (!isPassed && ClickPassObject != null) {
			Button BT = ClickPassObject.GetComponent<Button> ();
			if (BT != null) {
				BT.onClick.AddListener(
					() => { Pass (); }
				);
			} else {
				// Without a Button, a PointerClick entry on an added EventTrigger catches the
				// click instead.
				EventTrigger eventTrigger = ClickPassObject.AddComponent<EventTrigger> ();
				EventTrigger.Entry entry = new EventTrigger.Entry();
				entry.eventID = EventTriggerType.PointerClick;
				entry.callback.AddListener (data => { Pass (); });
				eventTrigger.triggers.Add (entry);
			}
		}

		isInit = true;
	}

	public void Show () {
		if (isInit && !isPassed) {
			Setup ();
		}
	}

	void Setup () {
		activeObjInfo = new TransformInfo[UsedObjectList.Length];

		for (int i = 0; i < UsedObjectList.Length; i++) {
			Transform t = UsedObjectList [i];
			// The parent and sibling index are recorded before reparenting, because SetParent
			// changes both.
			activeObjInfo [i] = new TransformInfo () {
				Parent = t.parent,
				Index = t.GetSiblingIndex ()
			};
			t.SetParent (TutorialManagerUI.Instance.TransparentLayer.transform);

			// The layer is enabled only if at least one object is listed; an empty list leaves it
			// off.
			if (i == 0) {
				TutorialManagerUI.Instance.TransparentLayer.enabled = true;
			}
		}

		TutorialManagerUI.Instance.MessageBoxDown.ShowMessage (Message, MessageIconType, MessageDelay);

		if (TouchObject != null) {
			TutorialManagerUI.Instance.SetupTouchIcon (TouchObject.transform);
		}
	}

	/// <summary>
	/// A repeated click does nothing, so it cannot hide another step's message. A click before the
	/// step has shown does nothing either, since it relies on Setup having filled activeObjInfo.
	/// </summary>
	public void Pass () {
		if (!isInit || isPassed || activeObjInfo == null) {
			return;
		}

		PlayerPrefs.SetInt ("tutorial_ui_" + Name, 1);
		isPassed = true;

		// Each object is matched to its saved info by the same index i, so UsedObjectList must not
		// change between Setup and Pass.
		for (int i = 0; i < UsedObjectList.Length; i++) {
			Transform t = UsedObjectList [i];
			t.SetParent (activeObjInfo [i].Parent);
			t.SetSiblingIndex (activeObjInfo [i].Index);

			if (i == 0) {
				TutorialManagerUI.Instance.TransparentLayer.enabled = false;
			}
		}

		TutorialManagerUI.Instance.MessageBoxDown.HideMessage ();
	}
}
