/*
 * Fills the player statistics panel's text fields from a stat array and toggles that panel.
 */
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

    /// <summary>
    /// StatusList is indexed by PlayerStatusModel values cast to int, so it must reach the largest
    /// index used. The format adds the current culture's group separators and keeps a single 0 for
    /// zero; e.g. 1234567 shows as 1,234,567 with a comma separator.
    /// </summary>
    public void SetStatus(uint[] StatusList)
    {
        TotalCoinField.text = StatusList[(int)PlayerStatusModel.TotalCoin].ToString("###,###,###,##0");
        TotalBreakStickField.text = StatusList[(int)PlayerStatusModel.TotalBreakStick].ToString("###,###,###,##0");
        TotalKillField.text = StatusList[(int)PlayerStatusModel.TotalKill].ToString("###,###,###,##0");
        WolfTypeOneKillField.text = StatusList[(int)PlayerStatusModel.WolfTypeOneKill].ToString("###,###,###,##0");
        WolfTypeTwoKillField.text = StatusList[(int)PlayerStatusModel.WolfTypeTwoKill].ToString("###,###,###,##0");
        WolfTypeThreeKillField.text = StatusList[(int)PlayerStatusModel.WolfTypeThreeKill].ToString("###,###,###,##0");
        SquirrelKillField.text = StatusList[(int)PlayerStatusModel.SquirrelKill].ToString("###,###,###,##0");
        SawKillField.text = StatusList[(int)PlayerStatusModel.SawKill].ToString("###,###,###,##0");
        MushroomKillField.text = StatusList[(int)PlayerStatusModel.MushroomKill].ToString("###,###,###,##0");
    }
    /// <summary>
    /// The high score arrives as ready text and is not read from StatusList.
    /// </summary>
    public void SetHighScore(string Value)
    {
        HighScoreField.text = Value;
    }
    /// <summary>
    /// Resetting anchoredPosition returns the scrolled content to its start whenever the panel is
    /// toggled.
    /// </summary>
    public void ShowStatusPanel(bool Value)
    {
        Panel.SetActive(Value);
        StatusContentFrame.anchoredPosition = Vector2.zero;
    }
}
