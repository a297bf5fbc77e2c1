/*
 * Debug panel that grants currency or player-status amounts while the game runs. Awake locates
 * both menus and shows the dropdown that matches OptionList. The dropdown handlers record the
 * chosen category and item. Submit parses AmountField, sends the amount to the matching
 * Configurables call, refreshes the affected menu and then calls SetSyncData(false).
 */
using UnityEngine;
using UnityEngine.UI;

public class DebuggerLog : MonoBehaviour
{
	public MainMenuDynamic DynumicMenu;
	public MainMenuStatic StaticMenu;

	[Header("Tool")]
	public Text LogField;
	public Text AmountField;
	public Dropdown OptionList;

	public Dropdown CurrencyList;
	public Dropdown StatusList;

	private Configurables _config;
	/// <summary>
	/// OptionList indices cast straight to this enum, so option 0 must be Currency and option 1
	/// must be Status.
	/// </summary>
	private enum ValueRefrence { Currency, Status }

	private ValueRefrence _refrence;
	private CurrencyType _currency;
	private PlayerStatusModel _status;

	private void Awake()
	{
		_config = Configurables.Instance;

		// Any inspector assignment is replaced by the first instance found in the scene.
		DynumicMenu = FindObjectOfType<MainMenuDynamic>();
		StaticMenu = FindObjectOfType<MainMenuStatic>();

		SetOption(OptionList.value);
	}

	public void AddLog(string log)
	{
		// Each entry gets a leading newline and a dashed separator line, and the text keeps
		// growing until Reset clears it.
		LogField.text += string.Format("\n{0}\n------", log);
	}

	public void Reset()
	{
		LogField.text = string.Empty;
	}

	public void SetOption(int Index)
	{
		// An index other than 0 or 1 matches no case, so both lists keep their current visibility.
		_refrence = (ValueRefrence) Index;

		switch (_refrence)
		{
			case ValueRefrence.Currency:
				CurrencyList.gameObject.SetActive(true);
				StatusList.gameObject.SetActive(false);
				break;

			case ValueRefrence.Status:
				CurrencyList.gameObject.SetActive(false);
				StatusList.gameObject.SetActive(true);
				break;
		}
	}

	public void SetCurrencyItem(int Index)
	{
		// Assumes CurrencyList option order matches the CurrencyType values.
		_currency = (CurrencyType)Index;
	}

	public void SetStatusItem(int Index)
	{
		_status = (PlayerStatusModel)Index;
	}

	public void Submit()
	{
		// Coin and Heart parse as int, which accepts a leading minus; Key and status use
		// uint.Parse, which throws on negative or non-numeric text.
		if(AmountField.text==string.Empty)
		{
			return;
		}

		switch(_refrence)
		{
			case ValueRefrence.Currency:

				switch(_currency)
				{
					case CurrencyType.Coin:
						_config.GiveCoin(int.Parse(AmountField.text));
						break;

					case CurrencyType.Heart:
						_config.GiveHeart(int.Parse(AmountField.text));
						break;

					case CurrencyType.Key:
						_config.GiveKey(uint.Parse(AmountField.text));
						break;
				}

				StaticMenu.CheckCurrency();

				break;

			case ValueRefrence.Status:

				_config.AddToPlayerStatus(_status, uint.Parse(AmountField.text));
				DynumicMenu.SetupProfile();
				break;
		}

		// Reached only when parsing succeeded, in either branch.
		_config.SetSyncData(false);
	}

	
}
