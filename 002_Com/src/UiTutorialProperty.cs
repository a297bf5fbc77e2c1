/*
 * Describes one tutorial: its button, its content object and an optional panel whose showing can
 * open it. SetId stores the index and registers the button click. SetOpenEvent and
 * DismissOpenEvent add and remove the panel hook. Both routes raise ShowItem with the stored
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class UiTutorialProperty
{
	public RectTransform TutorialButton;
	public GameObject TutorialField;
	public UiPanel Panel;

	public event Delegates.IntValue ShowItem;

	private int _id;

	public Vector2 GetPostion()
	{
		return TutorialButton.position;
	}

	public Button GetButton()
	{
		return TutorialButton.GetComponent<Button>();
	}

	public Graphic[] GetGraphics()
	{
		// Fetched on every call, so graphics added later are included.
		return TutorialField.GetComponentsInChildren<Graphic>();
	}

	public void SetId(int Index)
	{
		_id = Index;
		GetButton().onClick.AddListener(SelectItem);
	}

	public void SetOpenEvent()
	{
		if (Panel != null)
		{
			Panel.EvnShowPanel += SelectItem;
		}
	}

	public void DismissOpenEvent()
	{
		if (Panel != null)
		{
			Panel.EvnShowPanel -= SelectItem;
		}
	}

	private void SelectItem()
	{
		// ShowItem is raised with no null check, so a handler must be subscribed before any click
		// or panel show.
		ShowItem(_id);
	}

}
