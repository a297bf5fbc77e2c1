/*
 * Serializable data for one upgrade: images, dialogs, English and Persian text, the per-level
 * Properties and a LastProperties entry. Text getters return Persian only for LanguageType.Persian
 * and English for any other language. GetDescription indexes the level directly, and LevelCap is
 * the Properties count.
 */
using UnityEngine;

[System.Serializable]
public class UpgradePackage
{
    public Sprite ItemImage;

    public Sprite DeactiveImage;

    public Sprite LargImage;

    public DialogPackage Dialogs;

    public UpgradePackageInfo English;
    public UpgradePackageInfo Persian;

    public PowerupProperty[] Properties;
    public PowerupProperty LastProperties;


    public string GetName(LanguageType Language)
    {
        switch (Language)
        {
            default:
                return English.Name;
            case LanguageType.Persian:
                return Persian.Name;
        }
    }

    public string GetDescription(LanguageType Language, int Level)
    {
        switch (Language)
        {
            default:
                return English.Descriptions[Level];
            case LanguageType.Persian:
                return Persian.Descriptions[Level];
        }
    }

    public string GetPreview(LanguageType Language)
    {
        switch (Language)
        {
            default:
                return English.PreviewDescription;
            case LanguageType.Persian:
                return Persian.PreviewDescription;
        }
    }

    public int LevelCap()
    {
        return Properties.Length;
    }
}
