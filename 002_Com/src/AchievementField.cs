/*
 * Fills one achievement row. SetInfo copies the name, description, images and reward from an
 * AchievementValuesPackage, then compares the stored progress with the target. A finished row
 * shows a full bar and a fixed label, and its reward button is enabled. An unfinished row shows
 * current/max in the bar and in both amount texts. Pressing the button passes the row's index and
 * package to the callback given to SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementField : MonoBehaviour
{
    public Text NameField, DescriptionField, AmountBlackField, AmountWhiteField, RewardField;
    public Image ImageField, SubImage, RewardImageField;
    public Slider AmountBar;
    public Button RewardButton;
    public Color DisableColor;
    public Graphic[] RewardButtonChild = null;
    public Delegates.RewardValue SelectedItemNumber;

    private int _index;
    private AchievementValuesPackage _value;

    public void SetInfo(int Index, AchievementValuesPackage Values, uint Amount, Sprite AchievementImage, Sprite RewardImage, Sprite LevelImage, Delegates.RewardValue SelectCallback)
    {
        // The button is disabled on every call, so a reused row that was finished before stays
        // locked unless SetAmount reaches TakeCompleted again.
        SetRewardButton(false);
        _value = Values;
        _index = Index;
        name = string.Format("{0}. {1}", Index, Values.Name);
        NameField.text = Values.Name;
        DescriptionField.text = Values.Description;
        ImageField.sprite = AchievementImage;
        SubImage.sprite = LevelImage;

        SelectedItemNumber = SelectCallback;
        SetReward(Values.RewardAmount, RewardImage);
        SetAmount(Values.MaxAmount, Amount);
    }

    private void SetReward(int Amount, Sprite TypeImage)
    {
        RewardImageField.sprite = TypeImage;
        RewardField.text = Amount.ToString("###,###,###,##0");
    }

    private void SetAmount(uint MaxAmount, uint Amount)
    {
        // Reaching or passing the target counts as done. For example, MaxAmount 10 with Amount 12
        // shows a full bar, not 12/10.
        if (MaxAmount <= Amount)
        {
            TakeCompleted();
        }
        else
        {
            AmountBar.maxValue = MaxAmount;
            AmountBar.value = Amount;
            string value = string.Format("{0}/{1}", Amount.ToString("###,###,###,##0"), MaxAmount.ToString("###,###,###,##0"));
            AmountBlackField.text = value;
            AmountWhiteField.text = value;
        }
    }

    private void TakeCompleted()
    {
        // maxValue is not set on this path, so the bar fills to whatever maximum it already had.
        AmountBar.value = AmountBar.maxValue;
        string value = "ﺪﺷ ﻞﯿﻤﮑﺗ";
        AmountBlackField.text = value;
        AmountWhiteField.text = value;

        SetRewardButton(true);
    }

    private void SetRewardButton(bool Value)
    {
        RewardButton.interactable = Value;
        Color childColor;
        if (Value) childColor = Color.white;
        else childColor = DisableColor;

        for (int i = 0; i < RewardButtonChild.Length; i++)
        {
            RewardButtonChild[i].color = childColor;
        }
    }

    public int GetIndex()
    {
        return _index;
    }

    public void PressRewardButton()
    {
        SelectedItemNumber(_index, _value);
    }
}
