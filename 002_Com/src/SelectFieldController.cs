/*
 * Drives one drop slot for powerup selection. It shows an item sprite and amount, enlarges its
 * panel while the pointer is over it, and forwards pointer and drag events to a callback with the
 * slot id and the current item index. An item index of -1 marks an empty slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectFieldController : MonoBehaviour
{
    public Transform ImagePanel;
    public Image ImageField;
    public Text AmountField;

    private int _id;
    private Delegates.EventTriggerValues _delCallBack;
    private bool _pointerInArea;
    private int _itemIndex = -1; //clear

    /// <summary>
    /// One of the Setup overloads must run before any event method, since each event method invokes
    /// the stored callback.
    /// </summary>
    public void Setup(int Index, int ItemIndex, Sprite PowerupImage, int Amount, Delegates.EventTriggerValues CallBack)
    {
        _id = Index;
        _delCallBack = CallBack;

        SetItem(ItemIndex, PowerupImage, Amount);
    }

    public void Setup(int Index, Delegates.EventTriggerValues CallBack)
    {
        _id = Index;
        _delCallBack = CallBack;
        Clear();
    }

    public void SetItem(int ItemIndex, Sprite PowerupImage, int Amount)
    {
        _itemIndex = ItemIndex;

        // Adds group separators and shows 0 for zero.
        AmountField.text = Amount.ToString("###,###,###,##0");
        ImageField.sprite = PowerupImage;
        ImageField.enabled = true;
    }
    public void SetItem(int ItemIndex, Sprite PowerupImage, string Amount)
    {
        _itemIndex = ItemIndex;

        AmountField.text = Amount;
        ImageField.sprite = PowerupImage;
        ImageField.enabled = true;
    }

    public void Clear()
    {
        _itemIndex = -1;

        AmountField.text = string.Empty;
        ImageField.enabled = false;
    }

    /// <summary>
    /// Undoes the enlarged scale from Enter, then reports the drop with this slot's current item
    /// index.
    /// </summary>
    public void Drop()
    {
        ImagePanel.localScale = Vector2.one;
        _delCallBack(EventTriggerTypes.Drop, _id, _itemIndex);
    }
    public void Enter()
    {
        _pointerInArea = true;
        ImagePanel.localScale = new Vector2(1.2f, 1.2f);
    }
    public void Exit()
    {
        _pointerInArea = false;
        ImagePanel.localScale = Vector2.one;
    }
    public void BeginDrag()
    {
        _delCallBack(EventTriggerTypes.BeginDrag, _id, _itemIndex);
    }
    public void EndDrag()
    {
        _delCallBack(EventTriggerTypes.EndDrag, _id, _itemIndex);
    }
    public void OnPointerDown()
    {
        _delCallBack(EventTriggerTypes.PointerDown, _id, _itemIndex);
    }


    /// <summary>
    /// Only Enter and Exit change this flag; Drop leaves it as it was.
    /// </summary>
    public bool GetPointerInArea()
    {
        return _pointerInArea;
    }

    public int GetItemIndex()
    {
        return _itemIndex;
    }
}
