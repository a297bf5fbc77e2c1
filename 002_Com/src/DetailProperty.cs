using UnityEngine;
using System;

/// <summary>
/// Transport shape for GetDetail and SetDetail, written and read by JsonFx. Each field holds a
/// string in the same separator format used in PlayerPrefs, and a missing field stays empty.
/// </summary>
[Serializable]
public class DetailProperty
{
	/// <summary>
	/// player maxheart data
	/// </summary>
	public string MaxHeart = string.Empty;

	/// <summary>
	/// player status data
	/// </summary>
	public string PlayerStatus = string.Empty;
	
	/// <summary>
	/// player achievement data
	/// </summary>
	public string PlayerAchievement = string.Empty;

	/// <summary>
	/// player profile data
	/// </summary>
	public string ProfileStatus = string.Empty;
	
	/// <summary>
	/// player powerup data
	/// </summary>
	public string PowerupStatus = string.Empty;
}
