using Persia;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public struct PlayerStatusUi
{
    public GameObject Panel;
    public RectTransform StatusContentFrame;
    public Text HighScoreField;
    public Text TotalCoinField;
    public Text TotalBreakStickField;
    public Text TotalKillField;
    public Text WolfTypeOneKillField;
    public Text WolfTypeTwoKillField;
    public Text WolfTypeThreeKillField;
    public Text SquirrelKillField;
    public Text SawKillField;
    public Text MushroomKillField;

    public void SetStatus(uint[] StatusList)
    {
        // Slot order is fixed: 0 coins, 1 sticks, 2 kills, 3 to 5 wolf types, 6 squirrel, 7 saw, 8
        // mushroom. The array needs at least 9 entries. The format writes 0 as "0", not as an
        // empty string.
        TotalCoinField.text = StatusList[0].ToString("###,###,###,##0");
        TotalBreakStickField.text = StatusList[1].ToString("###,###,###,##0");
        TotalKillField.text = StatusList[2].ToString("###,###,###,##0");
        WolfTypeOneKillField.text = StatusList[3].ToString("###,###,###,##0");
        WolfTypeTwoKillField.text = StatusList[4].ToString("###,###,###,##0");
        WolfTypeThreeKillField.text = StatusList[5].ToString("###,###,###,##0");
        SquirrelKillField.text = StatusList[6].ToString("###,###,###,##0");
        SawKillField.text = StatusList[7].ToString("###,###,###,##0");
        MushroomKillField.text = StatusList[8].ToString("###,###,###,##0");
    }
    public void SetHighScore(string Value)
    {
        HighScoreField.text = Value;
    }
    public void ShowStatusPanel(bool Value)
    {
        Panel.SetActive(Value);
        StatusContentFrame.anchoredPosition = Vector2.zero;
    }
}
