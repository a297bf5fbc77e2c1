/*
 * Drives one chest card. Setup writes the image and the combo text, then closes the card. Open
 * locks the button, sets the Animator's Show state and raises EvnSelected. ShowCompleted raises
 * EvnShowCompleted.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardProperty : MonoBehaviour
{
    public event Delegates.NoneValue EvnSelected;
    public event Delegates.NoneValue EvnShowCompleted;

    public Animator MainAnimator;
    public Image ItemField;
    public Text Combo;
    public Button SelectButton;

    public void Open()
    {
        // A disabled button marks the card as revealed. CardsPanel.ShowCards reads this to tell
        // when every card is open.
        SelectButton.interactable = false;
        MainAnimator.SetBool("Show", true);
        Select();
    }

    public void ShowCompleted()
    {
        if(EvnShowCompleted != null) EvnShowCompleted();
    }

    public void Close()
    {
        SelectButton.interactable = true;
        MainAnimator.SetBool("Show", false);
    }

    public void Setup(Sprite CardImage, int ComboAmount)
    {
        Combo.text = string.Format("x{0}", ComboAmount.ToString("###,###,###,##0"));
        ItemField.sprite = CardImage;
        Close();
    }

    public void Select()
    {
        if (EvnSelected != null) EvnSelected();
    }
}
