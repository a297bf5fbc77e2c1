/*
 * Runs the upgrade shop panel. Setup reads each slot's level, cap, price, art and text from the
 * UpgradeProperty resource and the Configurables data and pushes them into the UpgradeField rows;
 * SetupAgain repeats this with the cached config, so Setup must run first. Selecting a row opens a
 * popup through ItemSelect, and UpgradeItem spends coins, raises the level, then refreshes the row
 * or marks it complete. Show and Hide ease the Animator's Blend through SetupMenu, with
 * _inProgress blocking overlapping transitions, and Scrolling ties Blend to the scroll position.
 */
using System.Collections;
using DataBeenLibrary;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeController : UiPanel
{
    public Button CloseButton;
    public ScrollRect ItemsScroll;
    /// <summary>
    /// Indexed by slot: 0 to 3 are the first four PowerupType values cast from the index, and 4 is
    /// the heart. Rows past UpgradeProperty.NumberOfPowerups are deactivated in SetupAllItems.
    /// </summary>
    public UpgradeField[] PowerupFieldList;

    [Header("Upgrade Popup")]
    public Animator DisplayTarget;
    public Image ImageField;
    public Text NameField;
    public Text DescriptionField;
    public Text PriceField;
    public Button BuyButton;

    private Configurables _config;
    private Animator _animator;
    /// <summary>
    /// Set while SetupMenu runs; Show and Hide return at once while it is true.
    /// </summary>
    private bool _inProgress;

    /// <summary>
    /// Blend value for the fully hidden panel. Scrolling keeps Blend between 0 and 1 through 1 - x,
    /// so -2 lies outside that range.
    /// </summary>
    private const int _hiddenBlend = -2;

    /// <summary>
    /// Raised after coins are spent and the new level is stored. It is invoked directly, so a
    /// subscriber must be attached before UpgradeItem runs.
    /// </summary>
    public event Delegates.NoneValue EvnBuy;

    [Header("Upgrade Setup")]
    public float ShowSpeed = 2;

    /// <summary>
    /// Index of the row shown in the popup, or -1 when no popup is open. UpgradeItem and ClosePopup
    /// index PowerupFieldList with it, so they need it set.
    /// </summary>
    private int _displayItemId = -1;

    public void Setup(Configurables Config)
    {
        _animator = GetComponent<Animator>();
        _config = Config;
        // Instance stores the language on the loaded asset and returns that same object, so the
        // name and description getters below answer in that language.
        var properties = Resources.Load<UpgradeProperty>("UpgradeProperty").Instance(Config.GetLanguage());

        var priceList = new int[UpgradeProperty.NumberOfPowerups];
        var maxLevel = new int[UpgradeProperty.NumberOfPowerups];
        var currentLevel = new int[UpgradeProperty.NumberOfPowerups];
        var smallSpriteList = new Sprite[UpgradeProperty.NumberOfPowerups];
        var largeSpriteList = new Sprite[UpgradeProperty.NumberOfPowerups];
        var nameList = new string[UpgradeProperty.NumberOfPowerups];
        var descriptionList = new string[UpgradeProperty.NumberOfPowerups];

        var powerupType = new PowerupType[UpgradeProperty.NumberOfPowerups];

        // Builds parallel arrays slot by slot. A slot whose level has reached its cap gets an
        // empty description and price -1; the row then shows a completed mark and cannot be
        // selected.
        for (var i = 0; i < UpgradeProperty.NumberOfPowerups; i++)
        {
            if (i < 4)
            {
                powerupType[i] = (PowerupType) i;
                currentLevel[i] = _config.GetPowerup(powerupType[i]).Level;
                priceList[i] = _config.GetPowerup(powerupType[i]).Package.UpgradePrice;

                smallSpriteList[i] = properties.GetPowerupImage(powerupType[i]);
                largeSpriteList[i] = properties.GetPowerupLarg(powerupType[i]);
                nameList[i] = properties.GetPowerupName(powerupType[i]);
                maxLevel[i] = properties.GetPowerupCap(powerupType[i]);

                // The cap is the count of the package's Properties. With a cap of 3, levels 0 to 2
                // show the next upgrade's description, and level 3 is complete.
                if (currentLevel[i] < maxLevel[i])
                    descriptionList[i] = properties.GetPowerupDescription(powerupType[i],
                        currentLevel[i]);
                else
                {
                    descriptionList[i] = string.Empty;
                    priceList[i] = -1;
                }
            }
            else
            {
                // The heart slot's level is the stored max heart count minus one, so 3 hearts give
                // level 2. Its price comes from the heart package at that level, or -1 once the
                // level runs past its Properties.
                powerupType[i] = PowerupType.Heart;
                currentLevel[i] = (int) _config.GetMaxHeart();
                currentLevel[i]--;
                priceList[i] = properties.GetHeartPrice(currentLevel[i]);

                smallSpriteList[i] = properties.GetPowerupImage(powerupType[i]);
                largeSpriteList[i] = properties.GetPowerupLarg(powerupType[i]);
                nameList[i] = properties.GetPowerupName(powerupType[i]);
                maxLevel[i] = properties.GetPowerupCap(powerupType[i]);

                if (currentLevel[i] < maxLevel[i])
                    descriptionList[i] = properties.GetPowerupDescription(powerupType[i],
                        currentLevel[i]);
                else
                {
                    descriptionList[i] = string.Empty;
                    priceList[i] = -1;
                }
            }
        }

        // Items go first, then prices, then levels, because SetItemPrice skips rows that
        // SetupAllItems deactivated.
        SetupAllItems(powerupType, nameList, descriptionList, largeSpriteList, smallSpriteList);
        SetItemPrice(priceList);
        SetupAllLevel(maxLevel, currentLevel);

        ItemsScroll.enabled = false; // Enabled under opening animation ends.
    }

    public void SetupAgain()
    {
        var properties = Resources.Load<UpgradeProperty>("UpgradeProperty").Instance(_config.GetLanguage());

        var priceList = new int[UpgradeProperty.NumberOfPowerups];
        var maxLevel = new int[UpgradeProperty.NumberOfPowerups];
        var currentLevel = new int[UpgradeProperty.NumberOfPowerups];
        var smallSpriteList = new Sprite[UpgradeProperty.NumberOfPowerups];
        var largeSpriteList = new Sprite[UpgradeProperty.NumberOfPowerups];
        var nameList = new string[UpgradeProperty.NumberOfPowerups];
        var descriptionList = new string[UpgradeProperty.NumberOfPowerups];

        var powerupType = new PowerupType[UpgradeProperty.NumberOfPowerups];

        for (var i = 0; i < UpgradeProperty.NumberOfPowerups; i++)
        {
            if (i < 4)
            {
                powerupType[i] = (PowerupType) i;
                currentLevel[i] = _config.GetPowerup(powerupType[i]).Level;
                priceList[i] = _config.GetPowerup(powerupType[i]).Package.UpgradePrice;

                smallSpriteList[i] = properties.GetPowerupImage(powerupType[i]);
                largeSpriteList[i] = properties.GetPowerupLarg(powerupType[i]);
                nameList[i] = properties.GetPowerupName(powerupType[i]);
                maxLevel[i] = properties.GetPowerupCap(powerupType[i]);

                if (currentLevel[i] < maxLevel[i])
                    descriptionList[i] = properties.GetPowerupDescription(powerupType[i],
                        currentLevel[i]);
                else
                {
                    descriptionList[i] = string.Empty;
                    priceList[i] = -1;
                }
            }
            else
            {
                powerupType[i] = PowerupType.Heart;
                currentLevel[i] = (int) _config.GetMaxHeart();
                currentLevel[i]--;
                priceList[i] = properties.GetHeartPrice(currentLevel[i]);

                smallSpriteList[i] = properties.GetPowerupImage(powerupType[i]);
                largeSpriteList[i] = properties.GetPowerupLarg(powerupType[i]);
                nameList[i] = properties.GetPowerupName(powerupType[i]);
                maxLevel[i] = properties.GetPowerupCap(powerupType[i]);

                if (currentLevel[i] < maxLevel[i])
                    descriptionList[i] = properties.GetPowerupDescription(powerupType[i],
                        currentLevel[i]);
                else
                {
                    descriptionList[i] = string.Empty;
                    priceList[i] = -1;
                }
            }
        }

        SetupAllItems(powerupType, nameList, descriptionList, largeSpriteList, smallSpriteList);
        SetItemPrice(priceList);
        SetupAllLevel(maxLevel, currentLevel);
    }

    /// <summary>
    /// Copies text and art into each row and subscribes its selection event; rows beyond the
    /// supplied arrays are deactivated.
    /// </summary>
    private void SetupAllItems(PowerupType[] ItemTypeList, string[] ItemTitleList, string[] ItemDescriptionList,
        Sprite[] LargSpriteList, Sprite[] ItemSpriteList)
    {
        for (var i = 0; i < PowerupFieldList.Length; i++)
        {
            if (i < ItemTitleList.Length)
            {
                PowerupFieldList[i].Setup(i, ItemTypeList[i], ItemTitleList[i], ItemDescriptionList[i],
                    LargSpriteList[i], ItemSpriteList[i]);

                // The row's earlier subscription is dropped first, so SetupAgain leaves at most one
                // handler and none on a maxed row.
                PowerupFieldList[i].ItemSelected -= ItemSelect;
                if (ItemDescriptionList[i] != string.Empty)
                    PowerupFieldList[i].ItemSelected += ItemSelect;
            }
            else
                PowerupFieldList[i].gameObject.SetActive(false);
        }
    }

    private void SetupAllLevel(int[] CapLevel, int[] CurLevel)
    {
        for (var i = 0; i < PowerupFieldList.Length; i++)
        {
            if (i < CurLevel.Length)
                PowerupFieldList[i].SetupLevelPoint(CapLevel[i], CurLevel[i]);
        }
    }

    /// <summary>
    /// Buys one level for the row in the popup, so _displayItemId must be a valid row. A stored
    /// price of zero or less stops here. An unaffordable price also stops here and greys the
    /// popup's buy button. Coins are taken before the level changes.
    /// </summary>
    public void UpgradeItem()
    {
        var curItem = PowerupFieldList[_displayItemId];
        if (curItem.GetPrice() <= 0) return;
        if (!CheckPriceInPopup(curItem.GetPrice())) return;

        _config.TakeCoin(curItem.GetPrice());

        int curLevel;

        // For the heart the upgrade adds one max heart and recomputes the level as max hearts
        // minus one: 3 hearts become 4, so the level becomes 3.
        if (curItem.GetPowerupType() == PowerupType.Heart)
        {
            _config.SetMaxHeart(_config.GetMaxHeart() + 1);
            curLevel = (int) _config.GetMaxHeart();
            curLevel--;
        }
        else
        {
            _config.TakeLevelupPowerup(curItem.GetPowerupType());
            curLevel = _config.GetPowerup(curItem.GetPowerupType()).Level;
        }

        EvnBuy();

        // ChangeLevel redraws the ticks and reports whether the level reached the row's cap. For
        // example, 3 Properties and a new level of 3 return true.
        if (curItem.ChangeLevel(curLevel))
        {
            // Once the row is maxed, it drops its handler, and the popup closes while
            // _displayItemId is still valid. SetPrice(-1) then shows the completed mark instead of
            // the price.
            curItem.ItemSelected -= ItemSelect;
            ClosePopup();
            curItem.SetPrice(-1);
            curItem.SetCanBuy(true);
        }
        else
        {
            // Otherwise the row gets the description and price for its new level: the heart price
            // comes from the heart package, and any other price from the saved powerup's package.
            var properties = Resources.Load<UpgradeProperty>("UpgradeProperty");
            curItem.SetDescription(properties.GetPowerupDescription(curItem.GetPowerupType(), curLevel));

            if (curItem.GetPowerupType() == PowerupType.Heart)
                curItem.SetPrice(properties.GetHeartPrice(curLevel));
            else
                curItem.SetPrice(_config.GetPowerup(curItem.GetPowerupType()).Package.UpgradePrice);

            // Recolours every row against the lowered coin balance. Selecting then re-raises the
            // row's event, so ItemSelect refills the popup with the new text and price.
            CheckAllPrice();
            curItem.Selecting();
        }

        _config.SetSyncData(false);
    }

    /// <summary>
    /// Requires an open popup. It re-enables the row button that ItemSelect disabled and clears
    /// _displayItemId.
    /// </summary>
    public void ClosePopup()
    {
        _animator.SetBool("Show", false);

        PowerupFieldList[_displayItemId].ButtonField.interactable = true;
        _displayItemId = -1;
    }

    /// <summary>
    /// Scroll handler: maps horizontal normalized position x to Blend = 1 - x, so x = 0.25 gives
    /// 0.75.
    /// </summary>
    public void Scrolling(Vector2 Position)
    {
        _animator.SetFloat("Blend", 1 - Position.x);
    }

    /// <summary>
    /// After the base raises EvnHidePanel, stops running coroutines and deactivates the object,
    /// which is why Show reactivates it first.
    /// </summary>
    public override void HidePanelCompleted()
    {
        base.HidePanelCompleted();

        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets the content to the start, refreshes row colours, and eases Blend from the hidden
    /// value to 1 minus the current scroll x.
    /// </summary>
    public override void Show()
    {
        if (_inProgress) return;

        gameObject.SetActive(true);
        ItemsScroll.content.anchoredPosition = Vector2.zero;

        CloseButton.interactable = true;

        CheckAllPrice();
        var from = 1 - ItemsScroll.normalizedPosition.x;

        StartCoroutine(SetupMenu(_hiddenBlend, from));
    }

        /// <summary>
        /// Locks scrolling and the close button, then eases from the current Blend to _hiddenBlend
        /// with a looser 0.1 tolerance. SetupMenu calls HidePanelCompleted on arrival.
        /// </summary>
        public override void Hide()
    {
        if (_inProgress) return;

        ItemsScroll.enabled = false;
        CloseButton.interactable = false;

        StartCoroutine(SetupMenu(_animator.GetFloat("Blend"), _hiddenBlend, 0.1f));
    }

        /// <summary>
        /// Handler for a row's ItemSelected. It remembers the row, disables the row's button until
        /// ClosePopup, fills the popup and sets the Animator's Show flag.
        /// </summary>
        private void ItemSelect(int Index, Sprite ItemImage)
    {
        var curItem = PowerupFieldList[Index];
        _displayItemId = Index;
        curItem.ButtonField.interactable = false;
        ShowPopup(curItem.GetName(), curItem.GetDescription(), ItemImage, curItem.GetPrice());
        _animator.SetBool("Show", true);
    }

    private void ShowPopup(string ItemName, string Description, Sprite ItemImage, int Price)
    {
        DisplayTarget.SetTrigger("Play");

        ImageField.sprite = ItemImage;
        DescriptionField.text = Description;
        NameField.text = ItemName;
        // Groups digits with the current culture's separator, e.g. 45000 becomes 45,000; 0 prints
        // as 0.
        PriceField.text = Price.ToString("###,###,###,##0");

        CheckPriceInPopup(Price);
    }

    /// <summary>
    /// A price equal to the coin balance passes and shows yellow with the buy button enabled. Fewer
    /// coins than the price give red and a disabled button.
    /// </summary>
    private bool CheckPriceInPopup(int Price)
    {
        if (_config.GetCoin() < Price)
        {
            BuyButton.interactable = false;
            PriceField.color = Color.red;
            return false;
        }

        BuyButton.interactable = true;
        PriceField.color = Color.yellow;
        return true;
    }

    /// <summary>
    /// Marks a row red only when its stored price is above the coin balance, so a price equal to
    /// the balance shows as affordable.
    /// </summary>
    private void CheckAllPrice()
    {
        for (var i = 0; i < PowerupFieldList.Length; i++)
            if (PowerupFieldList[i].GetPrice() > _config.GetCoin())
                PowerupFieldList[i].SetCanBuy(false);
            else
                PowerupFieldList[i].SetCanBuy(true);
    }

    /// <summary>
    /// Refreshes row colours and, when a popup is open, re-selects its row so the popup's price
    /// colour and buy button follow the current coins.
    /// </summary>
    public void CheckAllPriceField()
    {
        CheckAllPrice();

        if (_displayItemId < 0) return;

        var curItem = PowerupFieldList[_displayItemId];
        curItem.Selecting();
    }

    /// <summary>
    /// Eases the blend from From towards To by Lerp each frame until they are within Sensitive,
    /// then snaps to To. Reaching _hiddenBlend counts as a finished hide; any other target counts as
    /// a finished show.
    /// </summary>
    private IEnumerator SetupMenu(float From, float To, float Sensitive = 0.01f)
    {
        _inProgress = true;

        while (Mathf.Abs(To - From) > Sensitive)
        {
            // Lerp closes a fraction deltaTime*ShowSpeed of the remaining gap each frame: at 0.02
            // s and speed 2 that is 4%. The motion slows near the target until the tolerance ends
            // the loop.
            From = Mathf.Lerp(From, To, Time.deltaTime*ShowSpeed);
            _animator.SetFloat("Blend", From);
            yield return new WaitForEndOfFrame();
        }
        _animator.SetFloat("Blend", To);
        _inProgress = false;

        // Snapping Blend to To lets this exact comparison hold on a hide. A show also re-enables
        // the scroll that Setup and Hide switched off.
        if (To == _hiddenBlend)
            HidePanelCompleted();
        else
        {
            ItemsScroll.enabled = true;
            ShowPanelCompleted();
        }
    }

    /// <summary>
    /// Pushes each price into its active row and skips inactive ones. A negative price counts as
    /// buyable, so maxed rows show yellow.
    /// </summary>
    private void SetItemPrice(int[] ItemPriceList)
    {
        for (var i = 0; i < PowerupFieldList.Length; i++)
        {
            if (!PowerupFieldList[i].gameObject.activeSelf) continue;

            PowerupFieldList[i].SetPrice(ItemPriceList[i]);
            // This affordability test compares the price with the coin balance.
            if (ItemPriceList[i] < 0 || ItemPriceList[i] < _config.GetCoin())
                PowerupFieldList[i].SetCanBuy(true);
            else
                PowerupFieldList[i].SetCanBuy(false);
        }
    }

    /// <summary>
    /// Builds a level label for the configured language: Persian puts the number before a fixed
    /// word, and any other language gives e.g. "Level 3".
    /// </summary>
    private string GetLevelWord(int CurLevel)
    {
        var result = string.Empty;

        switch (_config.GetLanguage())
        {
            case LanguageType.Persian:
                result = string.Format("{0} {1}", CurLevel.ToString(), "ﺢﻄﺳ");
                break;
            default:
                result = string.Format("{0} {1}", "Level", CurLevel.ToString());
                break;
        }

        return result;
    }
}
