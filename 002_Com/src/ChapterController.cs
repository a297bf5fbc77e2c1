/*
 * The chapter selection panel. Setup loads the chapter data from Resources, gives each item its
 * name, high score and icon, and subscribes to each item's play and leaderboard requests. Show and
 * Hide run a coroutine that animates the items one at a time: in order when showing and in reverse
 * when hiding. While that coroutine runs, _inProgress makes any further Show or Hide return at
 * once.
 */
using System.Collections;

public class ChapterController : UiPanel
{
    public event Delegates.NoneValue EvnSeletedChapter;
    public event Delegates.IntValue EvnLeaderboardRequest;
    public ChapterItemProperty[] Items;
    public UnityEngine.UI.Button[] Buttons;

    private Configurables _config;
    private bool _inProgress;
    public float ShowDelay = 0.1f;


    public void Setup(Configurables Config)
    {
        _config = Config;
        ChapterProperty chapters = UnityEngine.Resources.Load<ChapterProperty>(ChapterProperty.ResourcePath);
        Chapter[] chapterValues = chapters.Chapters;

        // Stops at the shorter of the two arrays, so extra items get no SetId call and no
        // handlers.
        for (int i = 0; i < Items.Length && i < chapterValues.Length; i++)
        {
            Items[i].SetId(i);
            Items[i].SetInfo(
                chapterValues[i].GetName(Config.GetLanguage()),
                _config.GetHighScore(i)
                );
            Items[i].SetPreview(
            chapterValues[i].IconImage);
            Items[i].PlayItem += ShowPrePlay;
            Items[i].LeaderboardRequest += ShowLeaderboard;
        }

        // Hiding runs from the last item to the first, so item 0 goes last, and its ItemDeactive
        // event is what calls HidePanelCompleted.
        if (Items != null && Items.Length > 0) Items[0].ItemDeactive += FirstItemReceiver;

        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].interactable = false;
        }
    }

    public void SetupAgain()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            // Only items with a non-negative id get a new score, and the score index is the item's
            // position i.
            if (Items[i].GetId() >= 0)
                Items[i].SetHighScore(_config.GetHighScore(i));
        }
    }

    public override void Show()
    {
        if (_inProgress) return;
        gameObject.SetActive(true);
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].interactable = true;
        }
        StartCoroutine(MakeItemsVisible(true));
    }

    public override void Hide()
    {
        if (_inProgress) return;
        else if (!gameObject.activeSelf)
        {
            HidePanelCompleted();
            return;
        }

        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].interactable = false;
        }

        StartCoroutine(MakeItemsVisible(false));
    }

    private IEnumerator MakeItemsVisible(bool Visible)
    {
        _inProgress = true;
        var Delay = new UnityEngine.WaitForSeconds(ShowDelay);
        if (Visible)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                Items[i].Show();
                yield return Delay;
            }
            yield return new UnityEngine.WaitForSeconds(0.9f);
            ShowPanelCompleted();
        }
        else
        {
           for (int i = Items.Length - 1; i >= 0; i--)
            {
            Items[i].Hide();
            yield return Delay;
            }
        }
        // On hide, completion is reported through FirstItemReceiver, not by this coroutine.
        _inProgress = false;
    }

    private void FirstItemReceiver()
    {
        HidePanelCompleted();
    }

    private void ShowPrePlay(int Index)
    {
        _config.SetCurChapter(Index);
        EvnSeletedChapter();
    }

    private void ShowLeaderboard(int Index)
    {
        Hide();
        EvnLeaderboardRequest(Index);
    }
}
