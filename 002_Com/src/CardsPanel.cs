/*
 * Runs the card chest screen. Setup subscribes to each card's events. Open shows the first
 * CardAmount cards, SetItemsInChest picks which item kinds can drop and writes their range texts,
 * and SetRandomItem rolls a kind and a combo for each shown card. Once every shown card is
 * revealed, ShowCards enables taking and, once per opening, a paid reset that closes the cards and
 * rolls again. TakeCards hands the results to TakeReward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CardsPanel : MonoBehaviour
{
    public UnityEngine.UI.Text PercentChance;
    public GameObject TakeButton, ResetButton, PercentField;
    public event Delegates.CardRewardsValue TakeReward;
    public event Delegates.NoneValue EvnBuy;

    [Header("Popup")]
    public GameObject PopupPanel;
    public Text DescriptionField;

    [Header("Reset")]
    public Animator ResetPanel;
    public Text HeartField;
    public int ResetPrice;

    [Header("Cards")]
    public CardProperty[] Cards;
    public GridLayoutGroup CardsLayout;

    [Header("Items")]
    [Header("Visit The Tool Tip")]
    [Tooltip("0-Shield \n1-Bolt \n2-Dunky \n3-Magnet \n4-Stick \n5-Coin \n6-Heart \n7-Key")]
    public ChestItemProperty[] Items;
    public GridLayoutGroup ItemLayout;

    [Header("Sound")]
    public DialogTimes RollingCards;
    public DialogTimes CompletedShowCards;
    public DialogTimes SelectReset;

    /// <summary>
    /// The CardType values are used directly as indexes into Items, so each must be below
    /// Items.Length.
    /// </summary>
    private CardType[] _itemsType;
    private int _bonusePercent;
    private int _cardAmount;
    private bool _reset;

    private CardType[] _rewardType;
    private int[] _rewardCombo;

    private Configurables _config;
    private AudioController _refAudioController;

    public void Setup(Configurables Config, AudioController AudioRef)
    {
        for (int i = 0; i < Cards.Length; i++)
        {
            Cards[i].EvnSelected += SelectCard;
            Cards[i].EvnShowCompleted += ShowCards;
        }

        // Both arrays are sized to Cards.Length, so the CardAmount passed to Open must not exceed
        // it.
        _rewardType = new CardType[Cards.Length];
        _rewardCombo = new int[Cards.Length];
        _config = Config;
        _refAudioController = AudioRef;
    }

    public void SetSorters(bool Enabled)
    {
        CardsLayout.enabled = Enabled;
        ItemLayout.enabled = Enabled;
    }

    public void Open(int CardAmount, int ChancePercent)
    {
        PopupPanel.SetActive(false);
        TakeButton.SetActive(false);
        ResetButton.SetActive(false);
        _reset = false;
        for (int i = 0; i < Cards.Length; i++)
        {
            if (i < CardAmount) Cards[i].gameObject.SetActive(true);
            else Cards[i].gameObject.SetActive(false);
        }
        _cardAmount = CardAmount;
        if (ChancePercent > 0) PercentField.SetActive(true);
        else PercentField.SetActive(false);
        PercentChance.text = string.Format("%{0}", ChancePercent.ToString());
    }

    public void SetItemsInChest(CardType[] ItemList, int PercentBonus)
    {
        _itemsType = ItemList;

        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].SetDisplayInChest(false);
        }

        for (int i = 0; i < _itemsType.Length; i++)
        {
            Items[(int)_itemsType[i]].SetDisplayInChest(true);

            ComboValue[] CardCombo = Items[(int)_itemsType[i]].ComboList;
            // The first and last combo entries become the low and high ends of the range. The text
            // is a true range only if ComboList rises in Value.
            int firstValue = CardCombo[0].Value;
            int lastValue = CardCombo[CardCombo.Length - 1].Value;
            if (PercentBonus > 0)
            {
                // The bonus rounds up. For example, Value 15 with a 10% bonus gives 1.5, which
                // rounds up to 2, so the result is 17.
                float onePercent = firstValue / 100f;
                firstValue += Mathf.CeilToInt(onePercent * PercentBonus);
                onePercent = lastValue / 100f;
                lastValue += Mathf.CeilToInt(onePercent * PercentBonus);
            }

            // Format arguments: {0} is the item name, {1} the low value, {2} the high value.
            Items[(int)_itemsType[i]].Description = string.Format("{0} ﺲﻧﺎﺷ\nﻦﯿﺑ ﻕﻭﺪﻨﺻ ﻦﯾﺍ ﺭﺩ\n{2} ﺎﺗ {1}\n.ﺪﺷﺎﺑﯽﻣ",
                Items[(int)_itemsType[i]].Name,
                firstValue.ToString("###,###,###,##0"),
                lastValue.ToString("###,###,###,##0"));
        }

        _bonusePercent = PercentBonus;
    }

    public void SetRandomItem()
    {
        int randomPoint;
        for (int i = 0; i < _cardAmount; i++)
        {
            // Each card draws its kind uniformly from _itemsType, and cards may repeat a kind.
            randomPoint = Random.Range(0, _itemsType.Length);
            _rewardType[i] = _itemsType[randomPoint];
            _rewardCombo[i] = GetCombo(_rewardType[i]);
            // The same round-up bonus as the range text in SetItemsInChest.
            if (_bonusePercent > 0)
            {
                float onePercent = _rewardCombo[i] / 100f;
                _rewardCombo[i] += Mathf.CeilToInt(onePercent * _bonusePercent);
            }
            Cards[i].Setup(Items[(int)_rewardType[i]].CardImage, _rewardCombo[i]);
        }
    }

    public void SelectCard()
    {
        _refAudioController.PlayDialog(RollingCards, AudioClipType.Chest);
    }

    public void ShowCards()
    {
        _refAudioController.PlayDialog(CompletedShowCards, AudioClipType.Chest);
        // Returns while any shown card still has an interactable button, which means it is not yet
        // opened. Only the last reveal gets past this loop.
        for (int i = 0; i < _cardAmount; i++)
        {
            if (Cards[i].SelectButton.interactable)
                return;
        }
        TakeButton.SetActive(true);

        // A reset is offered only before the first reset of this opening, and only if the player
        // has enough hearts.
        if (!_reset && _config.GetHeart() >= ResetPrice)
            ResetButton.SetActive(true);
    }

    public void TakeCards()
    {
        if (TakeReward != null) TakeReward(_rewardType, _rewardCombo, _cardAmount);
    }

    public void ResetChest()
    {
        ResetPanel.SetBool("Show", false);

        // Hearts are checked again when the reset is bought. With too few, the panel just closes
        // and nothing is charged.
        if (_config.GetHeart() >= ResetPrice)
        {
            _config.TakeHeart(ResetPrice);
            HeartField.text = _config.GetHeart().ToString("###,###,###,##0");
            EvnBuy();
            StartCoroutine(ResetCords());
        }
    }

    public void ShowResetPnale()
    {
        HeartField.text = _config.GetHeart().ToString("###,###,###,##0");
        ResetPanel.SetBool("Show", true);
    }

    public void CloseResetPanel()
    {
        ResetPanel.SetBool("Show", false);
    }

    private IEnumerator ResetCords()
    {
        // Setting _reset before the cards reopen stops ShowCards from offering a second reset.
        _reset = true;
        TakeButton.SetActive(false);
        ResetButton.SetActive(false);
        for (int i = 0; i < _cardAmount; i++)
        {
            Cards[i].Close();
        }

        // New faces are set one second after Close has started each card's hide state.
        yield return new WaitForSeconds(1f);

        SetRandomItem();
    }

    /// <summary>
    /// Rolls a number in [0, 100.1] and takes the first entry whose Chance is above it, so the
    /// Chance values act as rising cumulative thresholds. For example, with Chance 60 and 100, a
    /// roll of 42 gives the first Value and a roll of 75 the second. If the roll is above every
    /// Chance, or the chosen Value is below 1, the last entry is used.
    /// </summary>
    private int GetCombo(CardType Type)
    {
        int value = -1;
        float chanst = Random.Range(0f, 100.1f);
        ComboValue[] combo = Items[(int)Type].ComboList;

        for (int i = 0; i < combo.Length; i++)
        {
            if (combo[i].Chance > chanst)
            {
                value = combo[i].Value;
                break;
            }
        }

        if(value < 1) value = combo[combo.Length - 1].Value;

        return value;
    }

    public void ShowPopup(int Index)
    {
        PopupPanel.SetActive(true);
        DescriptionField.text = Items[Index].Description;
        // The popup is placed on the item's icon in world space.
        PopupPanel.transform.position = Items[Index].ItemField.transform.position;
    }

    public void HidePopup()
    {
        PopupPanel.SetActive(false);
    }
}
