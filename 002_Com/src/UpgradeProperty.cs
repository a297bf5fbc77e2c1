/*
 * ScriptableObject asset, loaded from Resources under the ResourcePath name, holding one upgrade
 * package for the heart and one for each of four powerups. Instance stores a language on the asset
 * and returns the same object; the name, preview and description getters then read text in that
 * language. Every getter switches on PowerupType to pick a package. For a type outside the five
 * handled, each falls back to null, an empty string, -1 or a new PowerupProperty.
 */
using UnityEngine;

public class UpgradeProperty : ScriptableObject
{
    public const string ResourcePath = "UpgradeProperty";

    [Header("Health Panel")]
    public UpgradePackage Heart;

    [Header("Powerups Level Cap")]
    public UpgradePackage Shield;
    public UpgradePackage Bolt;
    public UpgradePackage Dunky;
    public UpgradePackage Magnet;

    /// <summary>
    /// Counts four powerups plus the heart. UpgradeController sizes its slot arrays with this and
    /// treats slot 4 as the heart.
    /// </summary>
    public const int NumberOfPowerups = 5;

    /// <summary>
    /// Held on this object, so it keeps the last language passed to Instance until the next call.
    /// </summary>
    private LanguageType _language;

    public UpgradeProperty Instance(LanguageType Language)
    {
        _language = Language;
        return this;
    }

    /// <summary>
    /// Levels at or past the cap return the package's LastProperties, and lower levels index
    /// Properties. A Shield with 3 entries gives Properties[1] at level 1 and LastProperties at
    /// level 3; a negative level is out of range.
    /// </summary>
    public PowerupProperty GetPowerupProperty(PowerupType Type, int Level)
    {
        if (GetPowerupCap(Type) <= Level)
        {
            switch (Type)
            {
                case PowerupType.Shield:
                    return Shield.LastProperties;
                case PowerupType.Bolt:
                    return Bolt.LastProperties;
                case PowerupType.Dunky:
                    return Dunky.LastProperties;
                case PowerupType.Magnet:
                    return Magnet.LastProperties;
                case PowerupType.Heart:
                    return Heart.LastProperties;
            }
        }

        switch (Type)
        {
            case PowerupType.Shield:
                return Shield.Properties[Level];
            case PowerupType.Bolt:
                return Bolt.Properties[Level];
            case PowerupType.Dunky:
                return Dunky.Properties[Level];
            case PowerupType.Magnet:
                return Magnet.Properties[Level];
            case PowerupType.Heart:
                return Heart.Properties[Level];
        }

        return new PowerupProperty();
    }

    public DialogPackage GetPowerupDialogs(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Shield:
                return Shield.Dialogs;
            case PowerupType.Bolt:
                return Bolt.Dialogs;
            case PowerupType.Dunky:
                return Dunky.Dialogs;
            case PowerupType.Magnet:
                return Magnet.Dialogs;
            case PowerupType.Heart:
                return Heart.Dialogs;
        }

        return null;
    }

    /// <summary>
    /// The cap is the package's Properties count, so indexed levels run from 0 to cap - 1; an
    /// unhandled type returns -1.
    /// </summary>
    public int GetPowerupCap(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Shield:
                return Shield.LevelCap();
            case PowerupType.Bolt:
                return Bolt.LevelCap();
            case PowerupType.Dunky:
                return Dunky.LevelCap();
            case PowerupType.Magnet:
                return Magnet.LevelCap();
            case PowerupType.Heart:
                return Heart.LevelCap();
        }

        return -1;
    }

    public string GetPowerupName(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Shield:
                return Shield.GetName(_language);
            case PowerupType.Bolt:
                return Bolt.GetName(_language);
            case PowerupType.Dunky:
                return Dunky.GetName(_language);
            case PowerupType.Magnet:
                return Magnet.GetName(_language);
            case PowerupType.Heart:
                return Heart.GetName(_language);
        }

        return string.Empty;
    }

    public string GetPowerupPreview(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Shield:
                return Shield.GetPreview(_language);
            case PowerupType.Bolt:
                return Bolt.GetPreview(_language);
            case PowerupType.Dunky:
                return Dunky.GetPreview(_language);
            case PowerupType.Magnet:
                return Magnet.GetPreview(_language);
            case PowerupType.Heart:
                return Heart.GetPreview(_language);
        }

        return string.Empty;
    }

    public Sprite GetPowerupImage(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Shield:
                return Shield.ItemImage;
            case PowerupType.Bolt:
                return Bolt.ItemImage;
            case PowerupType.Dunky:
                return Dunky.ItemImage;
            case PowerupType.Magnet:
                return Magnet.ItemImage;
            case PowerupType.Heart:
                return Heart.ItemImage;
        }

        return null;
    }

    /// <summary>
    /// Level must be a valid index into the Descriptions array of the stored language.
    /// </summary>
    public string GetPowerupDescription(PowerupType Type, int Level)
    {
        switch (Type)
        {
            case PowerupType.Shield:
                return Shield.GetDescription(_language, Level);
            case PowerupType.Bolt:
                return Bolt.GetDescription(_language, Level);
            case PowerupType.Dunky:
                return Dunky.GetDescription(_language, Level);
            case PowerupType.Magnet:
                return Magnet.GetDescription(_language, Level);
            case PowerupType.Heart:
                return Heart.GetDescription(_language, Level);
        }

        return string.Empty;
    }

    public Sprite GetPowerupDeactive(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Shield:
                return Shield.DeactiveImage;
            case PowerupType.Bolt:
                return Bolt.DeactiveImage;
            case PowerupType.Dunky:
                return Dunky.DeactiveImage;
            case PowerupType.Magnet:
                return Magnet.DeactiveImage;
            case PowerupType.Heart:
                return Heart.DeactiveImage;
        }

        return null;
    }

    public Sprite GetPowerupLarg(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Shield:
                return Shield.LargImage;
            case PowerupType.Bolt:
                return Bolt.LargImage;
            case PowerupType.Dunky:
                return Dunky.LargImage;
            case PowerupType.Magnet:
                return Magnet.LargImage;
            case PowerupType.Heart:
                return Heart.LargImage;
        }
        return null;
    }

    /// <summary>
    /// Takes the heart level, which UpgradeController computes as max hearts minus one. It returns
    /// that entry's UpgradePrice, or -1 past the end: 4 entries and level 4 give -1.
    /// </summary>
    public int GetHeartPrice(int CurHeart)
    {
        return Heart.Properties.Length > CurHeart ? Heart.Properties[CurHeart].UpgradePrice : -1;
    }
}
