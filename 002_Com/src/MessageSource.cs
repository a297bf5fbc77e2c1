/*
 * Passes a message type to the handlers subscribed to MessageBox, and does nothing when none are
 * subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MessageSource : MonoBehaviour {

	public event Delegates.MessageTypeValue MessageBox;

	public void MakeMessage(MessageType2 Type){
		if (MessageBox != null){
			MessageBox.Invoke(Type);
		}
	}

}
