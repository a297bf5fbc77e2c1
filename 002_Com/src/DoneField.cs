/*
 * Fills one achievement entry with its name, description, icon and level image, and renames its
 * GameObject to the achievement name.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoneField : MonoBehaviour
{
    public Text NameField;
    public Text DescriptionField;
    public Image ImageField;
    public Image SubImage;

    public void SetInfo(AchievementValuesPackage Values, Sprite AchievementImage, Sprite LevelImage)
    {
        name = Values.Name;
        NameField.text = Values.Name;
        DescriptionField.text = Values.Description;
        ImageField.sprite = AchievementImage;
        SubImage.sprite = LevelImage;
    }
}
