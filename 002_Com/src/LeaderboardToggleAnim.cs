using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slides a leaderboard tab 10 units down when selected and back when deselected; one shared cover
/// image serves every tab.
/// </summary>
public class LeaderboardToggleAnim : MonoBehaviour
{
	public static Image CoverImage;
	public static int CurrentToggle = -1;

	private float from;
	private float to;
	
	private bool isOn;

	private void Start()
	{
		// The cover is static, so the first tab to start finds it as the last child of its
		// grandparent and the rest reuse it.
		if (CoverImage == null)
		{
			CoverImage = transform.parent.parent.GetChild(transform.parent.parent.childCount - 1).GetComponent<Image>();
		}

		from = transform.localPosition.y;
		to = from - 10;
	}

	public void OnValueChange(bool on)
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		if (on)
		{
			// Guards against replaying the slide when an already selected toggle is set on again;
			// a slide still running stops first, so only one moves the tab.
			if (!isOn)
			{
				StopAllCoroutines();
				StartCoroutine(Select());
			}

			isOn = true;
		}
		else
		{
			// Likewise a toggle already off does not slide back again.
			if (isOn)
			{
				StopAllCoroutines();
				StartCoroutine(Deselect());
			}

			isOn = false;
		}
	}

	private IEnumerator Select()
	{
		CoverImage.enabled = true;

		Vector2 pos = transform.localPosition;
		// Rate 4 gives about a quarter second; running i to 1.1 lets the last frame pass 1, and
		// the next line snaps to the exact end.
		for (float i = 0; i <= 1.1f; i += Time.deltaTime * 4)
		{
			pos.y = Mathf.SmoothStep(from, to, i);
			transform.localPosition = pos;
			yield return null;
		}

		pos.y = to;
		transform.localPosition = pos;
	}

	private IEnumerator Deselect()
	{
		Vector2 pos = transform.localPosition;
		for (float i = 0; i <= 1.1f; i += Time.deltaTime * 4)
		{
			pos.y = Mathf.SmoothStep(to, from, i);
			transform.localPosition = pos;
			yield return null;
		}

		pos.y = from;
		transform.localPosition = pos;
	}

	public void Reset()
	{
		isOn = false;

		Vector2 pos = transform.localPosition;
		pos.y = from;
		transform.localPosition = pos;

		transform.GetChild(2).GetComponent<Image>().color = Color.white;
	}

	public void SetGreenText()
	{
		transform.GetChild(2).GetComponent<Image>().color = new Color(1f, 0.62f, 0f, 1f);
	}
}
