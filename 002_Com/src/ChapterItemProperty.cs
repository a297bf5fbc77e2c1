using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the chapter list: name, high score and preview, with a play button and a
/// leaderboard button. The animator bool "Show" plays the show and hide clips; the hide clip ends
/// by calling HideCompleted.
/// </summary>
public class ChapterItemProperty : MonoBehaviour
{
    public Animator MainAnimator;
    public Text NameField;
    public Text HighScoreField;
    public Image PreviewField;

    public event Delegates.IntValue PlayItem;
    public event Delegates.IntValue LeaderboardRequest;
    public event Delegates.NoneValue ItemDeactive;

    /// <summary>
    /// Below 0 until the chapter panel assigns a chapter to this item.
    /// </summary>
    private int _id = -1;

    public void SetId(int Index)
    {
        _id = Index;
    }

    public int GetId()
    {
        return _id;
    }

    public void SetInfo(string Name, int HighScore)
    {
        NameField.text = Name;
        SetHighScore(HighScore);
    }

    public void SetPreview(Sprite Preview)
    {
        PreviewField.sprite = Preview;
    }

    public void SetHighScore(int HighScore)
    {
        // The format groups thousands and keeps a single 0 for zero.
        HighScoreField.text = HighScore.ToString("###,###,###,##0");
    }

    public void Show()
    {
        MainAnimator.SetBool("Show", true);
    }

    public void Hide()
    {
        MainAnimator.SetBool("Show", false);
    }

    public void Play()
    {
        if (PlayItem != null)
        {
            PlayItem(_id);
        }
    }

    public void Leaderboard()
    {
        if (LeaderboardRequest != null)
        {
            LeaderboardRequest(_id);
        }
    }

    public void HideCompleted()
    {
        if (ItemDeactive != null)
        {
            ItemDeactive();
        }
    }
}
