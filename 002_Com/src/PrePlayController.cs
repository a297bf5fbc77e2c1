/*
 * Runs the pre-play screen, where the player drags powerups into a few selection slots, previews
 * one, buys more with coins and buys sticks in a side panel. Setup must run first: it stores the
 * config and audio, gives each powerup slot i the type (PowerupType)i, binds PowerupFieldEvent,
 * and places already taken powerups. Slot widgets report pointer and drag events to
 * PowerupFieldEvent and SelectFieldEvent. These share _selectedItem, the powerup held under the
 * cursor, and _showItem, the one in the preview. Purchases go through _config and raise EvnBuy.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DataBeenLibrary;

public class PrePlayController : UiPanel {

	public event Delegates.NoneValue EvnBuy;
	public event Delegates.NoneValue EvnUpgradeRequest;
	public event Delegates.NoneValue EvnClosed;

	[Header("Preview Property")]
	public Animator PreviewAnimator;
	public Image ImageField;
	public Text TitleField;
	public Text DescriptionField;
	[Header("Mini Shop Property")]
	public Text PriceField;
	public Text AmountField;
	public Button BuyButton;
	public Slider SliderField;
	[Header("Cursor Image")]
	public Image LocalCursor;
	[Header("Stick Panel")]
	public UiPanel StickPanel;
	public Text PriceCoinField;
	public Text StickAmountField;
	public Text StickFactorField;
	public Button BuyWithCoinButton;
	public Slider StickSliderField;
	/// <summary>
	/// Upper bound for the stick slider's maximum, whatever the coin balance allows.
	/// </summary>
	public int SliderLimit = 50;

	[Header("Powerup Panel")]
	public PowerupFieldProperty[] PowerupFields;
	public SelectFieldController[] SelectFields;

	private Configurables _config;
	private Animator _animator;
	private DialogPackage[] _dialogPackage;
	private AudioController _refAudioController;

	/// <summary>
	/// -1 means nothing is held; SetCursor writes it when a drag starts and ends.
	/// </summary>
	private int _selectedItem = -1;
	/// <summary>
	/// Index of the previewed powerup, -1 until one is selected; SelectPowerupField sets it and the
	/// purchase methods read it.
	/// </summary>
	private int _showItem = -1;
	/// <summary>
	/// Whole-number copies of the slider values, used as purchase quantities.
	/// </summary>
	private int _itemFactor = 1;
	private int _stickFactor = 1;

	public void Setup (Configurables Config, AudioController AudioRef) {

		// Gives the names, previews, images and dialogs of each powerup type in the configured
		// language.
		UpgradeProperty Upgrade = Resources.Load<UpgradeProperty>("UpgradeProperty").Instance( Config.GetLanguage() );
		_animator = GetComponent<Animator>();
		_refAudioController = AudioRef;
		_config = Config;

		// Holds one dialog package per powerup slot, indexed like PowerupFields.
		_dialogPackage = new DialogPackage[PowerupFields.Length];
		
		for (int i=0; i < PowerupFields.Length; i++){
			
			PowerupType Type = (PowerupType)i;
			_dialogPackage[i] = Upgrade.GetPowerupDialogs(Type);
			PowerupFields[i].SetupItemInfo(Type, Upgrade.GetPowerupImage(Type), Upgrade.GetPowerupDeactive(Type));
			PowerupFields[i].SetupItemPreview(Upgrade.GetPowerupName(Type), Upgrade.GetPowerupPreview(Type));
			// Each slot reports back with its own index i, which also maps to its PowerupType.
			PowerupFields[i].SetupItemContorller(i, _config.GetPowerup(Type).Amount, PowerupFieldEvent);

		}

		SetupTakenItems(_config.GetTakenPowerup());
		LocalCursor.enabled = false;

		BuyButton.interactable = false; 
		SliderField.value = SliderField.minValue;
		PriceField.text = string.Empty;
		TitleField.text = string.Empty;
		DescriptionField.text = string.Empty;
	}

	/// <summary>
	/// Repeats the per-slot part of Setup using the stored config. It reloads texts, images and
	/// dialogs and refreshes amounts, but leaves the selection slots and shop fields unchanged.
	/// </summary>
	public void SetupAgain () {
		UpgradeProperty Upgrade = Resources.Load<UpgradeProperty>("UpgradeProperty").Instance( _config.GetLanguage() );

		_dialogPackage = new DialogPackage[PowerupFields.Length];
		
		for (int i=0; i < PowerupFields.Length; i++){
			
			PowerupType Type = (PowerupType)i;
			_dialogPackage[i] = Upgrade.GetPowerupDialogs(Type);
			PowerupFields[i].SetupItemInfo(Type, Upgrade.GetPowerupImage(Type), Upgrade.GetPowerupDeactive(Type));
			PowerupFields[i].SetupItemPreview(Upgrade.GetPowerupName(Type), Upgrade.GetPowerupPreview(Type));
			PowerupFields[i].SetupItemContorller(i, _config.GetPowerup(Type).Amount, PowerupFieldEvent);

		}

	}

	/// <summary>
	/// Selection slot i gets TakenItem[i] if a powerup slot has that type, and that powerup slot is
	/// locked. Slots past the array's end, or with a type no slot has, are set up empty; taken
	/// items beyond the slot count are ignored.
	/// </summary>
	public void SetupTakenItems (PowerupType[] TakenItem) {
		if (TakenItem != null && TakenItem.Length > 0){
			for (int i=0; i<SelectFields.Length; i++){
				if (i < TakenItem.Length){
					int ItemIndex = FindIdPowerupWithType(TakenItem[i]);
					if (ItemIndex > -1){
						SelectFields[i].Setup(i, ItemIndex, PowerupFields[ItemIndex].PowerupImage, _config.GetPowerup(TakenItem[i]).Amount, SelectFieldEvent);
						PowerupFields[ItemIndex].Controller.SetLock(true);
					}else{
						SelectFields[i].Setup(i, SelectFieldEvent);
					}
				}else{
					SelectFields[i].Setup(i, SelectFieldEvent);
				}
			}
		} else {
			for (int i=0; i<SelectFields.Length; i++){
				SelectFields[i].Setup(i, SelectFieldEvent);
			}
		}
	}

	public void StickPanelSetup () {
		// Price of one stick; the coin balance divided by it is how many the player can afford.
		// Example: price 10 and 125 coins give 12.5, which becomes the maximum unless the slider
		// minimum is higher, capped at SliderLimit.
		float Packages = _config.StickInCoin(1);
		Packages = _config.GetCoin() / Packages;
		float SliderMaximum = Mathf.Max(StickSliderField.minValue, Packages);
		StickSliderField.maxValue = Mathf.Min(SliderLimit, SliderMaximum);

		// Assigning a Slider its current value raises no change event, so in that case the handler
		// is called directly to refresh the price.
		if (StickSliderField.value == StickSliderField.minValue) {
			StickSliderChange (StickSliderField.minValue);
		}else{
			StickSliderField.value = StickSliderField.minValue;
		}

		// The format groups digits, so 1234567 shows as 1,234,567 and 0 shows as 0.
		StickAmountField.text = _config.GetStick().ToString("###,###,###,##0");

	}

	void Update () {
		if (LocalCursor.enabled)
		{
			// The cursor image follows the mouse while a powerup is held.
			LocalCursor.transform.position = Input.mousePosition;
		}
	}

	/// <summary>
	/// Collects the types in the filled selection slots in slot order and skips empty ones; returns
	/// null, not an empty array, when none is filled. Example: slots holding items 2, empty, 0 give
	/// the types of items 2 and 0.
	/// </summary>
	public PowerupType[] GetPowerupsOnFields () {
		PowerupType[] Powerups = new PowerupType[SelectFields.Length];
		int ItemCount = 0;
		int ItemIndex = 0;

		for (int i=0; i < SelectFields.Length; i++){

			ItemIndex = SelectFields[i].GetItemIndex();
			if (ItemIndex >= 0) {
				Powerups[ItemCount] = PowerupFields[ItemIndex].Type;
				ItemCount++;
			}

		}

		if (ItemCount <= 0){
			return null;
		}

		PowerupType[] Arrange = new PowerupType[ItemCount];

		for (int i=0; i<Arrange.Length; i++) {
			Arrange[i] = Powerups[i];
		}

		return Arrange;
	}

	#region Event Function

	/// <summary>
	/// An index picks up that powerup, shows its image on the cursor and plays the take sound; -1
	/// hides the cursor and plays the put sound.
	/// </summary>
	private void SetCursor(int ItemId = -1){
		_selectedItem = ItemId;
		if (ItemId >= 0){
			LocalCursor.sprite = PowerupFields[ItemId].PowerupImage;
			LocalCursor.enabled = true;
			_refAudioController.EffectList.Take.Play();
		}else{
			LocalCursor.enabled = false;
			_refAudioController.EffectList.Put.Play();
		}
	}

	private void DropPowerup(int Index, int LastItemIndex){
		// Acts only while an item is held and it differs from the slot's current item; dropping
		// the same item back changes nothing here.
		if (_selectedItem > -1 && LastItemIndex != _selectedItem) {
			// selected item is new then swap value
			SelectFields[Index].SetItem(_selectedItem, PowerupFields[_selectedItem].PowerupImage, PowerupFields[_selectedItem].Controller.AmountField.text);
			// sellect item is locked
			PowerupFields[_selectedItem].Controller.SetLock(true);
			// The replaced item is unlocked so it can be dragged in again from the list.
			if (LastItemIndex >= 0){
				// take last item to free
				PowerupFields[LastItemIndex].Controller.SetLock(false);
			}
			SetCursor(-1);
		}
	}

	private void SelectPowerupField (int ItemIndex ) {
		if (ItemIndex > -1) {

			ImageField.sprite = PowerupFields[ItemIndex].PowerupImage;
			TitleField.text = PowerupFields[ItemIndex].Title;
			DescriptionField.text = PowerupFields[ItemIndex].Description;
			PreviewAnimator.SetBool("Show", true);
			// The dialog voice plays only when switching to a different powerup, not on repeated
			// taps of the same one.
			if (_showItem != ItemIndex){
				_refAudioController.PlayDialog( _dialogPackage[ItemIndex].GetDialog() );
			}
			_showItem = ItemIndex;

			PriceField.text = _config.GetPowerup(PowerupFields[ItemIndex].Type).Package.AmountPrice.ToString("###,###,###,##0");
			// Resets the quantity to 1 to recalculate the price; assigning the same value raises
			// no change event, so SliderChange is called directly when it is already 1.
			if (SliderField.value != 1) {
				SliderField.value = 1;
			}else{
				SliderChange(1);
			}

		}
	}

	/// <summary>
	/// Dragging out of a selection slot empties it and holds its item on the cursor; the powerup
	/// stays locked until EndDragSelectField decides where it goes.
	/// </summary>
	private void DragSelectField(int Index, int ItemId) {
		if (ItemId > -1){
			SetCursor(ItemId);
			SelectFields[Index].Clear();
		}
	}

	/// <summary>
	/// Return is true when the pointer ends inside the slot, which puts the held item back.
	/// Otherwise the slot stays empty and the powerup is unlocked in the list. Either way the
	/// cursor is released.
	/// </summary>
	private void EndDragSelectField(bool Return, int Index, int LastItemIndex) {
		if (Return){
			if (_selectedItem > -1){
				SelectFields[Index].SetItem(_selectedItem, PowerupFields[_selectedItem].PowerupImage, PowerupFields[_selectedItem].Controller.AmountField.text);
			}
		}else{
			SelectFields[Index].Clear();
			if (_selectedItem > -1){
				PowerupFields[_selectedItem].Controller.SetLock(false);
			}
		}
		SetCursor(-1);
	}

	/// <summary>
	/// Linear search that returns the first slot index with that type, or -1.
	/// </summary>
	public int FindIdPowerupWithType(PowerupType Type){
		for (int i=0; i<PowerupFields.Length; i++){
			if (PowerupFields[i].Type == Type){
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Refreshes the previewed powerup's amount text in its list slot and in every selection slot
	/// that holds it.
	/// </summary>
	private void ChackAmountFields () {
		
		Text TargetField = PowerupFields[_showItem].Controller.AmountField;
		TargetField.text = _config.GetPowerup(PowerupFields[_showItem].Type).Amount.ToString("###,###,###,##0");
		for (int i=0; i < SelectFields.Length; i++){
			if (SelectFields[i].GetItemIndex() == _showItem){
				SelectFields[i].AmountField.text = TargetField.text;
			}
		}

	}

	private void CheckAllAmount () {
		for (int i=0; i < PowerupFields.Length; i++){
			Text TargetField = PowerupFields[i].Controller.AmountField;
			PowerupPackage Target = _config.GetPowerup(PowerupFields[i].Type);
			TargetField.text = Target.Amount.ToString("###,###,###,##0");
		}
		for (int i=0; i < SelectFields.Length; i++){
			if (SelectFields[i].GetItemIndex() >= 0){
				Text TargetField = SelectFields[i].AmountField;
				// Casting the item index to a type works because Setup gives slot i the type
				// (PowerupType)i.
				PowerupPackage Target = _config.GetPowerup((PowerupType)SelectFields[i].GetItemIndex());
				TargetField.text = Target.Amount.ToString("###,###,###,##0");
			}
		}
	}

	/// <summary>
	/// Refreshes the stick panel first, then enables Buy only if the coins cover the package price
	/// times the quantity; with no preview it stops after the stick panel.
	/// </summary>
	public void CheckPrice () {

		StickPanelSetup();

		if (_showItem < 0) { return; }

		int NeedCoin;

		PowerupPackage Target  = _config.GetPowerup( PowerupFields[_showItem].Type );
		NeedCoin = Target.Package.AmountPrice * _itemFactor;

		if (_config.GetCoin() < NeedCoin){
			
			BuyButton.interactable = false;
			PriceField.color = Color.red;

		}else{

			BuyButton.interactable = true;
			PriceField.color = Color.yellow;
		}
	}

	public void SelectFieldEvent(EventTriggerTypes EventType, int Index, int ItemId) {
		switch (EventType) {

		case EventTriggerTypes.Drop:
			DropPowerup(Index, ItemId);
			break;
		case EventTriggerTypes.BeginDrag:
			DragSelectField(Index, ItemId);
			break;
		case EventTriggerTypes.EndDrag:
			EndDragSelectField(SelectFields[Index].GetPointerInArea(), Index, ItemId);
			break;
		case EventTriggerTypes.PointerDown:
			SelectPowerupField(ItemId);
			break;

		}
	}

	public void PowerupFieldEvent(EventTriggerTypes EventType, int ItemId) {
		switch (EventType) {

		case EventTriggerTypes.PointerDown:
			SelectPowerupField(ItemId);
			break;
		case EventTriggerTypes.BeginDrag:
			SetCursor(ItemId);
			break;
		case EventTriggerTypes.EndDrag:
			SetCursor(-1);
			break;

		}
	}

	public void SliderChange(float Value) {

		AmountField.text = string.Format("x{0}", Value);
		// The cast truncates, so 2.7 becomes 2. Example: price 150 at x3 needs 450 coins; with 400
		// coins Buy is disabled and the price turns red.
		_itemFactor = (int)Value;

		int NeedCoin;

		PowerupPackage Target  = _config.GetPowerup( PowerupFields[_showItem].Type );
		NeedCoin = Target.Package.AmountPrice * _itemFactor;

		PriceField.text = NeedCoin.ToString("###,###,###,##0");

		if (_config.GetCoin() < NeedCoin){
			
			BuyButton.interactable = false;
			PriceField.color = Color.red;
			
		}else{
			
			BuyButton.interactable = true;
			PriceField.color = Color.yellow;
		}

	}

	public void StickSliderChange (float Value) {

		StickFactorField.text = string.Format("+{0}", Value);
		_stickFactor = (int)Value;

		int NeedCoin = _config.StickInCoin(Value);

		PriceCoinField.text = NeedCoin.ToString("###,###,###,##0");

		// A price of 0 or less also disables the button.
		if (_config.GetCoin() < NeedCoin || NeedCoin < 1){
			
			BuyWithCoinButton.interactable = false;
			PriceCoinField.color = Color.red;
			
		}else{
			
			BuyWithCoinButton.interactable = true;
			PriceCoinField.color = Color.yellow;
		}

	}

	/// <summary>
	/// Charges the coin price for the current stick quantity and adds the sticks. It then updates a
	/// running total under the PlayerPrefs key Stick and sends it as a custom event named Stick
	/// through DataBeen. Finally it refreshes the panel and raises EvnBuy.
	/// </summary>
	public void BuyStickWithCoin () {
		int NeedCoin = _config.StickInCoin(_stickFactor);
		_config.TakeCoin(NeedCoin);
		_config.AddStick( (uint)_stickFactor );
		
		PlayerPrefs.SetInt("Stick", PlayerPrefs.GetInt("Stick") + _stickFactor);

		print("Databeen");

		DataBeen.SendCustomEventData("Stick", new DaldaTra.CustomEventInfo[] {
			new DaldaTra.CustomEventInfo {key = "Stick", value = PlayerPrefs.GetInt("Stick").ToString()}
		} );

		StickPanelSetup ();
		EvnBuy ();
	}

	/// <summary>
	/// Charges price times quantity for the previewed powerup and adds that many to its stock. It
	/// then refreshes its amount texts and reruns SliderChange so Buy reflects the new balance.
	/// </summary>
	public void ItemBuy () {
		int NeedCoin;
		
		PowerupPackage Target  = _config.GetPowerup( PowerupFields[_showItem].Type );
		NeedCoin = Target.Package.AmountPrice * _itemFactor;
		_config.TakeCoin(NeedCoin);
		_config.AddPowerup(PowerupFields[_showItem].Type, _itemFactor);
		ChackAmountFields();
		
		SliderChange(SliderField.value);

		EvnBuy ();
	}

	#endregion

	/// <summary>
	/// Activates the object before animating in, and refreshes every amount text so it matches the
	/// config each time the panel opens.
	/// </summary>
	public override void Show () {
		gameObject.SetActive(true);
		_animator.SetBool("Show", true);
		CheckAllAmount();
	}

	/// <summary>
	/// Only animates out; the game object stays active.
	/// </summary>
	public override void Hide () {
		_animator.SetBool("Show", false);
	}

	/// <summary>
	/// EvnClosed listeners run before the hide animation starts.
	/// </summary>
	public void Closed () {
		if (EvnClosed != null) {
			EvnClosed ();
		}
		Hide ();
	}

	/// <summary>
	/// Swaps between this panel and the stick panel; the stick panel's price and limits are
	/// refreshed before it is shown.
	/// </summary>
	public void ShowStickPanel(bool Value) {
		if (Value) {
			StickPanelSetup ();
			StickPanel.Show ();
			Hide ();
		} else {
			Show();
			StickPanel.Hide();
		}
	}

	/// <summary>
	/// Hides this panel, then raises EvnUpgradeRequest.
	/// </summary>
	public void ShowUpgradeMenu () {
		Hide ();
		EvnUpgradeRequest ();
	}

}
