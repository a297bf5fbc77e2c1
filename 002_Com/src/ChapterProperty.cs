/*
 * A chapter data asset with a scene name, English and Persian names and an icon for each chapter.
 * RecoveryChapters makes one ChpaterRecoveryUtility per chapter, holding its scene name. Each one
 * later gets either a score or a GameCenterCallBack status.
 */
using UnityEngine;

public class ChapterProperty : ScriptableObject
{
    public const string ResourcePath = "ChapterProperty";
    public Chapter[] Chapters;

    public string GetChapterName(int Index)
    {
        // An out-of-range index falls back to chapter 0: both -1 and Chapters.Length give the
        // first scene.
        if (Index < 0 || Index >= Chapters.Length) Index = 0;
        return Chapters[Index].SceneName;
    }

    public ChpaterRecoveryUtility[] RecoveryChapters()
    {
        ChpaterRecoveryUtility[] chapters = new ChpaterRecoveryUtility[Chapters.Length];

        for (int i = 0; i < Chapters.Length; i++)
        {
            chapters[i] = new ChpaterRecoveryUtility();
            chapters[i].ChpterName = Chapters[i].SceneName;
        }
        return chapters;
    }
}

[System.Serializable]
public struct Chapter
{
    public string SceneName;
    public string EnglishName;
    public string PersianName;

    public Sprite IconImage;

    public string GetName(LanguageType Language)
    {
        switch (Language)
        {
            case LanguageType.Persian: return PersianName;
            default: return EnglishName;
        }
    }
}

public class ChpaterRecoveryUtility
{
    public string ChpterName = string.Empty;
    public bool IsScoreReceived;
    public int Score;
    public GameCenterCallBack ScoreStatus;

    public void SetChpaterScore(int Value)
    {
        Score = Value;
        IsScoreReceived = true;
    }

    /// <summary>
    /// IsScoreReceived is set on failure too, so it means a reply came, not that Score holds a
    /// value.
    /// </summary>
    public void ExceptionHeandler(GameCenterCallBack Type)
    {
        ScoreStatus = Type;
        IsScoreReceived = true;
    }
}
