/*
 * One row of the upgrade list. It shows the large image, price and level ticks, and keeps its
 * index, type, name, description and small icon for the popup. Selecting raises ItemSelected with
 * the index and icon. UpgradeController fills it through Setup, SetPrice and SetupLevelPoint, then
 * reads the values back.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeField : MonoBehaviour
{
    public Image ImageField;

    public Text PriceField;

    public Button ButtonField;

    public Image CompletedField;

    public GameObject[] LevelField;

    public Image[] CheckField;

    public event Delegates.UpgradeValue ItemSelected;

    private int _id;
    private int _price;
    private int _levelCap;

    private string _itemDescription;
    private string _itemName;

    private PowerupType _itemType;

    private Sprite _iconImage;

    /// <summary>
    /// Shows slots 0 through Cap and ticks 0 through Level: Cap 3 and Level 1 show four slots with
    /// two ticked. Both loops run over CheckField's length, so LevelField needs at least as many
    /// entries.
    /// </summary>
    public void SetupLevelPoint(int Cap, int Level)
    {
        _levelCap = Cap;

        for (var i = 0; i < CheckField.Length; i++)
            if (i <= Cap)
            {
                LevelField[i].SetActive(true);
            }
            else
            {
                LevelField[i].SetActive(false);
            }

        for (var i = 0; i < CheckField.Length; i++)
            if (i <= Level)
                CheckField[i].enabled = true;
            else
                CheckField[i].enabled = false;
    }

    public void Setup(int Index, PowerupType Type, string Name, string Description, Sprite DisplayImage, Sprite IconImage)
    {
        ImageField.sprite = DisplayImage;
        _iconImage = IconImage;
        _itemName = Name;
        _itemDescription = Description;
        _itemType = Type;
        _id = Index;
    }

    /// <summary>
    /// Redraws the ticks and returns true once the level reaches the cap stored by SetupLevelPoint.
    /// </summary>
    public bool ChangeLevel(int Level)
    {
        for (var i = 0; i < CheckField.Length; i++)
            if (i <= Level)
                CheckField[i].enabled = true;
            else
                CheckField[i].enabled = false;

        return _levelCap <= Level;
    }

    public void Selecting()
    {
        if (ItemSelected != null)
            ItemSelected(_id, _iconImage);
    }

    /// <summary>
    /// A negative amount swaps the price for the completed mark and keeps the stored price. Any
    /// other amount is stored and formatted, e.g. 150000 as 150,000.
    /// </summary>
    public void SetPrice(int Amount)
    {
        if (Amount < 0)
        {
            CompletedField.enabled = true;
            PriceField.enabled = false;
        }
        else
        {
            CompletedField.enabled = false;
            PriceField.enabled = true;
            _price = Amount;
            PriceField.text = Amount.ToString("###,###,###,##0");
        }
    }

    public int GetPrice()
    {
        return _price;
    }

    public void SetDescription(string Value)
    {
        _itemDescription = Value;
    }

    public string GetDescription()
    {
        return _itemDescription;
    }

    public string GetName()
    {
        return _itemName;
    }

    public PowerupType GetPowerupType()
    {
        return _itemType;
    }

    public void SetCanBuy(bool Value)
    {
        if (Value)
            PriceField.color = Color.yellow;
        else
            PriceField.color = Color.red;
    }
}
