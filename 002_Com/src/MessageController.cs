/*
 * Drives one modal panel that shows one of several layouts: a message with OK, a message with
 * Again and Cancel, a yes/no question, or a loading view with or without Cancel. Each public Show
 * method calls MakeMassage to open the panel, tint the title outline and fill the texts. It then
 * sets the animator's integer State, rebinds only the buttons it will show and sets which buttons
 * are visible. Reset and ClearAll close the panel and set State back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageController : MonoBehaviour {

	public GameObject MainPanel;
	public Animator MainAnimator;

	[Header("Options")]
	public Button OkButton;
	public Button CancelButton;
	public Button AgainButton;
	[Header("Fields")]
	public Text LoadingTitleField;
	public Text TitleField;
	public Text DescriptionField;
	public Graphic TitleOutline;
	[Header("Color Mode")]
	public Color OkMode;
	public Color AgainMode;
	public Color CancelMode;

	/// <summary>
	/// Hides all three buttons and blanks every text before closing, so the next dialog starts
	/// empty; ClearAll leaves the texts in place.
	/// </summary>
	public void Reset(){
		AgainButton.gameObject.SetActive(false);
		CancelButton.gameObject.SetActive(false);
		OkButton.gameObject.SetActive(false);
		TitleField.text = string.Empty;
		DescriptionField.text = string.Empty;
		LoadingTitleField.text = string.Empty;
		MainPanel.SetActive(false);
		MainAnimator.SetInteger("State", 1);
	}

	public void ShowMessage (string Title, string Message, UnityEngine.Events.UnityAction OkCallback) {
		MakeMassage(Title, Message, OkMode);
		MainAnimator.SetInteger("State", 1);
		// Removing listeners before adding means a button reused across dialogs fires only the
		// latest callback, not every callback bound earlier.
		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener(OkCallback);
		AgainButton.gameObject.SetActive(false);
		CancelButton.gameObject.SetActive(false);
		OkButton.gameObject.SetActive(true);
	}

	public void ShowMessage (string Title, string Message, UnityEngine.Events.UnityAction AgainCallback, UnityEngine.Events.UnityAction CancelCallback) {
		MakeMassage(Title, Message, AgainMode);
		MainAnimator.SetInteger("State", 1);
		AgainButton.onClick.RemoveAllListeners();
		CancelButton.onClick.RemoveAllListeners();
		AgainButton.onClick.AddListener(AgainCallback);
		CancelButton.onClick.AddListener(CancelCallback);
		OkButton.gameObject.SetActive(false);
		AgainButton.gameObject.SetActive(true);
		CancelButton.gameObject.SetActive(true);
	}

	public void ShowQuestion (string Title, string Message, UnityEngine.Events.UnityAction YesCallback, UnityEngine.Events.UnityAction NoCallback) {
		MakeMassage(Title, Message, OkMode);
		MainAnimator.SetInteger("State", 1);
		OkButton.onClick.RemoveAllListeners();
		CancelButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener(YesCallback);
		CancelButton.onClick.AddListener(NoCallback);
		AgainButton.gameObject.SetActive(false);
		OkButton.gameObject.SetActive(true);
		CancelButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Sets State 0, while the overload without a callback sets 2; the title goes into both the
	/// title field and the loading title field.
	/// </summary>
	public void ShowLoading (string Title, UnityEngine.Events.UnityAction CancleCallback) {
		MakeMassage(Title, string.Empty, CancelMode);
		LoadingTitleField.text = Title;
		MainAnimator.SetInteger("State", 0);
		CancelButton.onClick.RemoveAllListeners();
		CancelButton.onClick.AddListener(CancleCallback);
		OkButton.gameObject.SetActive(false);
		AgainButton.gameObject.SetActive(false);
		CancelButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Blanks the title and description and hides every button, so the view has no button to
	/// dismiss it; another Show call, ClearAll or Reset replaces it.
	/// </summary>
	public void ShowLoading (string Title) {
		MakeMassage(string.Empty, string.Empty, CancelMode);
		LoadingTitleField.text = Title;
		MainAnimator.SetInteger("State", 2);
		CancelButton.gameObject.SetActive(false);
		OkButton.gameObject.SetActive(false);
		AgainButton.gameObject.SetActive(false);
	}

	public void ClearAll(){
		MainAnimator.SetInteger("State", 1);
		MainPanel.SetActive(false);
	}

	/// <summary>
	/// Only opens the panel and writes its contents; the caller sets button bindings and
	/// visibility.
	/// </summary>
	private void MakeMassage (string Title, string Message, Color TitleColor) {
		MainPanel.SetActive(true);
		TitleOutline.color = TitleColor;
		TitleField.text = Title;
		DescriptionField.text = Message;
	}
	
}
