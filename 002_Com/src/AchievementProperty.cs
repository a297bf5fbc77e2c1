/*
 * Achievement data kept in a ScriptableObject asset with a resource path. Each Achievement has a
 * list of tiers (Value) and a private Level that counts the tiers already finished. GetPreValue
 * builds packages for the passed tiers and GetCurValue builds one for the current tier, and
 * SetProperty turns each into a package for one language. Achievement is a struct, so AddLevel and
 * Reset change only the copy they are called on; callers must work on the array element itself.
 */
using UnityEngine;

public class AchievementProperty : ScriptableObject
{
    public const string ResourcePath = "AchievementProperty";

    public Sprite[] LevelImage;
    public Achievement[] AchievementList;
}

[System.Serializable]
public struct Achievement
{
    public string Label;
    public PlayerStatusModel Type;
    public Sprite Image;
    public AchievementValues[] Value;
    /// <summary>
    /// Level is private and has no SerializeField, so Unity does not save it with the asset. It
    /// changes only through AddLevel and Reset.
    /// </summary>
    private uint Level;

    public uint GetLevel()
    {
        return Level;
    }

    public void AddLevel()
    {
        Level++;
    }

    public bool Finish()
    {
        // True once Level reaches the tier count, for example Level 3 with three tiers.
        if (Level >= Value.Length) return true;
        else return false;
    }

    public bool HaveDone()
    {
        if (Level < 1) return false;
        else return true;
    }

    public AchievementValuesPackage[] GetPreValue(LanguageType Language)
    {
        // One package per passed tier; Level 0 gives an empty array.
        AchievementValuesPackage[] preAchievement = new AchievementValuesPackage[Level];
        for (int i = 0; i < preAchievement.Length; i++)
        {
            preAchievement[i] = new AchievementValuesPackage();
            preAchievement[i].SetProperty(Value[i], Language);
        }
        return preAchievement;
    }

    public AchievementValuesPackage GetCurValue(LanguageType Language)
    {
        AchievementValuesPackage achievementValue = new AchievementValuesPackage();
        int index = 0;
        // After the last tier, the last tier is shown again: with three tiers and Level 3 or more,
        // index is 2.
        if (Level >= Value.Length) index = Value.Length - 1;
        else index = (int)Level;
        achievementValue.SetProperty(Value[index], Language);
        return achievementValue;
    }

    public void Reset()
    {
        Level = 0;
    }
}

[System.Serializable]
public class AchievementValuesPackage
{
    public string Name;
    public string Description;
    public uint MaxAmount;
    public CurrencyType RewardType;
    public int RewardAmount;

    public void SetProperty(AchievementValues Values, LanguageType Language)
    {
        Name = Values.GetName(Language);
        Description = Values.GetDescription(Language);
        MaxAmount = Values.MaxAmount;
        RewardType = Values.RewardType;
        RewardAmount = Values.RewardAmount;
    }
}

[System.Serializable]
public struct AchievementValues
{
    public string Lable;
    public AchievementInfo English;
    public AchievementInfo Persian;

    public uint MaxAmount;
    public CurrencyType RewardType;
    public int RewardAmount;

    public string GetName(LanguageType Language)
    {
        // Any language other than Persian falls back to English.
        switch (Language)
        {
            case LanguageType.Persian: return Persian.Name;
            default: return English.Name;
        }
    }

    public string GetDescription(LanguageType Language)
    {
        switch (Language)
        {
            case LanguageType.Persian: return Persian.Description;
            default: return English.Description;
        }
    }
}
