/*
 * Holds one leaderboard row's UI parts: avatar, name, rank and best score. SetInfo and SetRank
 * enable their fields and fill them, and HideFields hides all of them. OnLoad hides the avatar
 * while loading is true. The fields are references, so a copy of this struct changes the same UI
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct LeaderboardProperty
{
	public Image AvatarField;
	public Text NameField;
	public Text RankField;
	public Text BestField;

	public void OnLoad(bool Value)
	{
		AvatarField.enabled = !Value;
	}

	public void SetInfo(string Name, Sprite AvaterImage)
	{
		NameField.enabled = true;
		// The name goes through Fa.faConvert before display.
		NameField.text = Fa.faConvert(Name);

		AvatarField.transform.parent.gameObject.SetActive(true);
		AvatarField.sprite = AvaterImage;
	}

	public void SetRank(int Rank, int Highscore)
	{
		RankField.enabled = true;
		// The format groups digits with the current culture's separator, so 1234567 shows as
		// "1,234,567". The final 0 placeholder makes zero show as "0".
		RankField.text = Rank.ToString("###,###,###,##0");

		BestField.enabled = true;
		BestField.text = Highscore.ToString("###,###,###,##0");
	}

	public void HideFields()
	{
		AvatarField.transform.parent.gameObject.SetActive(false);
		NameField.enabled = false;
		RankField.enabled = false;
		BestField.enabled = false;
	}
}
