/*
 * Drives one powerup entry in a shop list: setters fill its image, amount and price text and tint
 * the price, while the price and PowerupType are kept so callers can read them back. Selected
 * reports the stored type to any EvnSelectItem listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PowerupMiniField : MonoBehaviour
{
    public Image ImageField;
    public Text AmountField;
    public Text PriceField;
    public Button BuyButton;

    private int _price;
    /// <summary>
    /// Heart is the type reported if SetType is never called.
    /// </summary>
    private PowerupType _type = PowerupType.Heart;

    public event Delegates.PowerupTypeValue EvnSelectItem;

    public void Show(bool Value)
    {
        if (gameObject.activeSelf != Value)
        {
            gameObject.SetActive(Value);
        }
    }

    public void SetImage(Sprite TargetImage)
    {
        ImageField.sprite = TargetImage;
    }

    public void SetAmount(int Value)
    {
        // The pattern adds group separators, and its final 0 makes zero print as "0" instead of an
        // empty string.
        AmountField.text = Value.ToString("###,###,###,##0");
    }

    public void SetPrice(int Value)
    {
        _price = Value;
        PriceField.text = Value.ToString("###,###,###,##0");
    }

    public void SetType(PowerupType Type)
    {
        _type = Type;
    }

    public void SetPriceColor(bool CanBuy)
    {
        if (CanBuy)
        {
            PriceField.color = Color.yellow;
        }
        else
        {
            PriceField.color = Color.red;
        }
    }

    public PowerupType GetPowerup()
    {
        return _type;
    }

    public int GetPrice()
    {
        return _price;
    }

    public void Selected()
    {
        if (EvnSelectItem != null)
        {
            EvnSelectItem(_type);
        }
    }
}
