/*
 * Backs one powerup slot in a list. Setup fills its images and amount and stores its index and a
 * callback; the pointer and drag handlers then report to that callback with the stored index.
 * Locking shows the empty image instead of the powerup image and blocks drag reports, but
 * pointer-down still reports.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;


public class PowerupFieldController : MonoBehaviour {

	public Image ImageField;
	public Text AmountField;
	public Image EmptyField;

	private int _id;
	private Delegates.EventTriggerValue _delCallBack;
	private bool _isLock;

	/// <summary>
	/// When the slot with index 1 becomes enabled, it reports a pointer-down for item 2, which
	/// selects that item's preview; before Setup runs, _id is 0 and nothing happens.
	/// </summary>
	void OnEnable () {
		if (_id == 1){
			_delCallBack(EventTriggerTypes.PointerDown, 2);
		}
	}

	public void Setup(int Index, Sprite PowerImage, Sprite DeactiveImage, int Amount, Delegates.EventTriggerValue CallBack){
		ImageField.sprite = PowerImage;
		EmptyField.sprite = DeactiveImage;
		AmountField.text = Amount.ToString("###,###,###,##0");
		_id = Index;
		_delCallBack = CallBack;
	}

	public void ImageState(bool Show) {
		if (Show){
			EmptyField.enabled = false;
			ImageField.enabled = true;
		}else{
			EmptyField.enabled = true;
			ImageField.enabled = false;
		}
	}

	public void SetLock(bool IsLock){
		_isLock = IsLock;
		ImageState( ! _isLock );
	}

	public bool GetLock(){
		return _isLock;
	}

	public void OnPointerDown() {
		_delCallBack(EventTriggerTypes.PointerDown, _id);
	}

	public void OnDragBegin() {
		if (! _isLock) {
			ImageState(false);
			_delCallBack(EventTriggerTypes.BeginDrag, _id);
		}
	}

	public void OnDragEnd() {
		if (!_isLock) {
			ImageState(true);
			_delCallBack(EventTriggerTypes.EndDrag, _id);
		}
	}

}
