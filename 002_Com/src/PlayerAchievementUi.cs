/*
 * Builds the achievement list and the completed-achievement list for a status screen as a
 * coroutine. SetupAchievementPanel hides the old rows and checks each achievement against the
 * player's stat value and stored level. It reuses pooled rows under the two content frames, or
 * creates new ones, and hands earlier levels to ExtractingDoneAchievement. It then briefly
 * activates both panels and their grid layouts so the rows get placed, sizes the frames, restores
 * the previous panel states and calls Completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Persia;

[Serializable]
public struct PlayerAchievementUi
{
    public Image[] NewAchiveImages;

    public GameObject Forgraound;

    public Sprite CoinImage;
    public Sprite HeartImage;
    public Sprite KeyImage;

    [Header("Cur Player Status")]
    public GameObject Panel;
    public GameObject AchievementFieldPrefab;
    public RectTransform AchievementContentFrame;
    public GridLayoutGroup AchievementContentGride;
    public int AchievementMaxItemInRow;

    [Header("Prev Player Status")]
    public GameObject DonePanel;
    public GameObject DoneFieldPrefab;
    public RectTransform DoneContentFrame;
    public GridLayoutGroup DoneContentGride;
    public int DoneMaxItemInRow;

    public LanguageType _language;

    /// <summary>
    /// AchievementList, LevelList and the StatusFunction lookups line up by index i, and
    /// LevelImages needs an entry for every level reached. The foreground object covers the panels
    /// while the coroutine runs, and both grids stay disabled until every row exists.
    /// </summary>
    public IEnumerator SetupAchievementPanel(Delegates.FindStatusValue StatusFunction, Achievement[] AchievementList, int[] LevelList, Sprite[] LevelImages, Delegates.RewardValue RewardCallBack, LanguageType Language, Delegates.NoneValue Completed)
    {
        bool prevAchivePanel = Panel.activeSelf;
        bool prevDonePanel = DonePanel.activeSelf;
        int indexAchivementList = 0, indexDoneList = 0;

        Forgraound.SetActive(true);
        ShowNewAchive(false);
        AchievementContentGride.enabled = false;
        DoneContentGride.enabled = false;

        // Rows are hidden, not destroyed; the loop below reuses them by child index.
        ClearAchievementList();
        yield return new WaitForEndOfFrame();

        _language = Language;
        uint tempAmount = 0;
        Sprite tempImage = null;
        for (int i = 0; i < AchievementList.Length; i++)
        {
            Achievement tempContent = AchievementList[i];
            tempAmount = StatusFunction(AchievementList[i].Type);
            tempContent.Reset();
            // Spends the stat value level by level and stops at the stored level LevelList[i].
            // E.g. each level costs 100, the value is 250 and the stored level is one above the
            // level after Reset: one level is added, leaving 150, then the stored level breaks the
            // loop; 150 >= 100, so the new-achievement marker is shown.
            while (!tempContent.Finish() && tempAmount >= tempContent.GetCurValue(_language).MaxAmount)
            {
                if (tempContent.GetLevel() == LevelList[i])
                    break;
                else
                {
                    tempAmount -= tempContent.GetCurValue(_language).MaxAmount;
                    tempContent.AddLevel();
                }
            }
            // A finished achievement gets no active row; only its earlier levels are listed as
            // done.
            if (!tempContent.Finish())
            {
                Transform tempItem;
                // Reuses the next pooled child if there is one; otherwise it instantiates the
                // prefab and resets its scale after parenting.
                if (AchievementContentFrame.transform.childCount > indexAchivementList)
                {
                    tempItem = AchievementContentFrame.transform.GetChild(indexAchivementList);
                    tempItem.gameObject.SetActive(true);
                }
                else
                {
                    tempItem = UnityEngine.Object.Instantiate(AchievementFieldPrefab).transform;
                    tempItem.SetParent(AchievementContentFrame.transform);
                    tempItem.localScale = Vector2.one;
                }
                indexAchivementList++;

                // Any other reward type keeps the sprite from the previous row, or null for the
                // first row.
                switch (tempContent.GetCurValue(_language).RewardType)
                {
                    case CurrencyType.Coin: tempImage = CoinImage; break;
                    case CurrencyType.Heart: tempImage = HeartImage; break;
                    case CurrencyType.Key: tempImage = KeyImage; break;
                }

                AchievementField tempField = tempItem.GetComponent<AchievementField>();
                tempField.SetInfo(i, tempContent.GetCurValue(_language), tempAmount, tempContent.Image, tempImage, LevelImages[tempContent.GetLevel()], RewardCallBack);

                // The leftover value already covers the current level, so the marker images are
                // switched on.
                if (tempContent.GetCurValue(_language).MaxAmount <= tempAmount)
                    ShowNewAchive(true);
            }
            if (tempContent.HaveDone())
            {
                // Extracting Done Achievement List
                // OutPut : indexDoneList
                indexDoneList = ExtractingDoneAchievement(tempContent, indexDoneList, LevelImages);
            }

            // Yields once per achievement, so row setup is spread over frames.
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
        // Inactive panels are switched on so that their grid layouts can place the rows.
        if (!prevAchivePanel)
            Panel.SetActive(true);
        if (!prevDonePanel)
            DonePanel.SetActive(true);
        yield return new WaitForEndOfFrame();
        // childCount also counts rows that ClearAchievementList deactivated, so the height follows
        // the whole pool.
        SetAchievementContentSize(AchievementContentFrame.childCount);
        SetDoneContentSize(DoneContentFrame.childCount);

        AchievementContentGride.enabled = true;
        DoneContentGride.enabled = true;
        // Gives the enabled grids time to arrange the rows; disabling them again afterwards keeps
        // that layout.
        yield return new WaitForSeconds(.1f);

        Panel.SetActive(prevAchivePanel);
        DonePanel.SetActive(prevDonePanel);
        AchievementContentGride.enabled = false;
        DoneContentGride.enabled = false;

        Forgraound.SetActive(false);
        Completed();
    }
    public void ShowAchievementPanel(bool Value)
    {
        Panel.SetActive(Value);
        AchievementContentFrame.anchoredPosition = new Vector2(0,0);
    }
    public void ShowDonePanel(bool Value)
    {
        DonePanel.SetActive(Value);
        DoneContentFrame.anchoredPosition = Vector2.zero;
    }
    /// <summary>
    /// Adds one done row for each earlier level of Item, starting at CurIndex, and returns the next
    /// free row index so the next achievement appends after it. LevelImages is indexed by package
    /// position, so the i-th earlier level shows LevelImages[i].
    /// </summary>
    private int ExtractingDoneAchievement(Achievement Item, int CurIndex, Sprite[] LevelImages)
    {
        AchievementValuesPackage[] tempValues = Item.GetPreValue(_language);
        for (int i = 0; i < tempValues.Length; i++)
        {
            Transform tempItem;
            if (CurIndex < DoneContentFrame.transform.childCount)
            {
                tempItem = DoneContentFrame.transform.GetChild(CurIndex);
                tempItem.gameObject.SetActive(true);
            }
            else
            {
                tempItem = UnityEngine.Object.Instantiate(DoneFieldPrefab).transform;
                tempItem.SetParent(DoneContentFrame.transform);
                tempItem.localScale = Vector2.one;
            }
            CurIndex++;

            DoneField tempField = tempItem.GetComponent<DoneField>();
            tempField.SetInfo(tempValues[i], Item.Image, LevelImages[i]);
        }
        return CurIndex;
    }
    /// <summary>
    /// Rows are Amount / AchievementMaxItemInRow + 1, and the height is padding.top plus rows times
    /// (cell height + spacing). E.g. 7 items at 3 per row, cell 100, spacing 20, padding 10: 7 / 3
    /// = 2, plus 1 = 3 rows, so the height is 10 + 360 = 370.
    /// </summary>
    private void SetAchievementContentSize(int Amount)
    {
        Amount = Amount / AchievementMaxItemInRow;
        Amount++;

        int tempSize = AchievementContentGride.padding.top;
        tempSize += Mathf.CeilToInt((AchievementContentGride.cellSize.y + AchievementContentGride.spacing.y) * Amount);

        AchievementContentFrame.sizeDelta = new Vector2(0, tempSize);
    }
    /// <summary>
    /// Uses the same sizing as SetAchievementContentSize, with the done grid and DoneMaxItemInRow.
    /// </summary>
    private void SetDoneContentSize(int Amount)
    {
        Amount = Amount / DoneMaxItemInRow;
        Amount++;

        int tempSize = DoneContentGride.padding.top;
        tempSize += Mathf.CeilToInt((DoneContentGride.cellSize.y + DoneContentGride.spacing.y) * Amount);

        DoneContentFrame.sizeDelta = new Vector2(0, tempSize);
    }
    private void ClearAchievementList()
    {
        for (int i = 0; i < AchievementContentFrame.childCount; i++)
        {
            AchievementContentFrame.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < DoneContentFrame.childCount; i++)
        {
            DoneContentFrame.GetChild(i).gameObject.SetActive(false);
        }
    }
    private void ShowNewAchive(bool Value)
    {
        for (int i = 0; i < NewAchiveImages.Length; i++)
            NewAchiveImages[i].enabled = Value;
    }
}
