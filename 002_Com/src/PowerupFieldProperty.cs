/*
 * A serializable inspector entry that pairs a powerup slot controller with its type, sprites and
 * preview texts; only Controller shows in the inspector. Because this is a struct, the setup
 * methods must be called on the array element itself, as PrePlayController does.
 * SetupItemContorller reads PowerupImage, so SetupItemInfo must run first.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public struct PowerupFieldProperty {

	[HideInInspector]
	public PowerupType Type;
	[HideInInspector]
	public Sprite PowerupImage;
	[HideInInspector]
	public Sprite EmptyImage;
	[HideInInspector]
	public string Title;
	[HideInInspector]
	public string Description;
	public PowerupFieldController Controller;

	public void SetupItemPreview(string ItemName, string ItemDescription) {
		this.Title = ItemName;
		this.Description = ItemDescription;
	}

	public void SetupItemInfo(PowerupType ItemType, Sprite ItemImage, Sprite DeactiveImage) {
		this.Type = ItemType;
		this.PowerupImage = ItemImage;
		this.EmptyImage = DeactiveImage;
	}

	public void SetupItemContorller(int Index, int Amount, Delegates.EventTriggerValue CallBack){
		Controller.Setup(Index, this.PowerupImage, EmptyImage, Amount, CallBack);
	}

}
