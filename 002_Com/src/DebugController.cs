/*
 * Keeps a numbered debug log in PlayerPrefs and shows it in a scrollable UI list. Submit appends
 * the chunk name, a day/hour/minute stamp and the typed description under a 1-based key "DebugLog"
 * + n, and stores the count n under "LenghtDebugLog". ShowLog rebuilds the list from those keys,
 * while DeleteLogs removes keys 1..n and resets the count to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DebugController : MonoBehaviour
{
    public Text ChunkNameField;
    public InputField DescriptionText;
    public GameObject DescriptionPanel;
    public GameObject LogPanel;
    public GameObject LogItem;
    public RectTransform LogList;
    public Text Error;
    public GridLayoutGroup Grid;


    // Отключение панелей при старте
    //
    void Awake()
    {
        DescriptionPanel.SetActive(false);
        LogPanel.SetActive(false);
    }


    // В инпуте название куска в котором и смерть идет!
    //
    public void SetChunkName(string Name) { ChunkNameField.text = Name; }


    // Чтение сохраненных записей и заполнение списка
    //
    private Boolean initializationLogs()
    {
        ClearList();

        Int32 Lenght = PlayerPrefs.GetInt("LenghtDebugLog", 0);
        Single TotalHieght = 0;

        if (Lenght < 1) return false;

        // Keys run from 1 to Lenght inclusive, matching Submit; e.g. Lenght 3 reads
        // DebugLog1..DebugLog3, and with cell height 100 and spacing 10 the list height becomes 3
        // × 110 = 330.
        for (Int32 index = 1; index < Lenght + 1; index++)
        {
            GameObject container = Instantiate(LogItem);
            container.GetComponent<RectTransform>().SetParent(LogList);
            // SetParent keeps the world transform by default, so the local scale is reset to draw
            // the item at its prefab size inside the list.
            container.GetComponent<RectTransform>().localScale = Vector3.one;
            container.GetComponentInChildren<Text>().text = PlayerPrefs.GetString("DebugLog" + index.ToString(), "Error 404 : DebugLog (" + index.ToString() + ") not found!");
            TotalHieght += (Grid.cellSize.y + Grid.spacing.y);
        }

        LogList.sizeDelta = new Vector2(LogList.sizeDelta.x, TotalHieght);

        return true;
    }


    // Очистка списка записей
    //
    private void ClearList()
    {
        if (LogList.childCount < 1) return;

        // Children are copied into a buffer first, so the destroy loop does not depend on the live
        // child indices.
        GameObject[] buffer = new GameObject[LogList.childCount];

        for (Int32 index = 0; index < buffer.Length; index++) buffer[index] = LogList.GetChild(index).gameObject;
        for (Int32 index = 0; index < buffer.Length; index++) Destroy(buffer[index]);
    }

    // Кнопка
    //
    public void DeleteLogs()
    {
        Int32 Lenght = PlayerPrefs.GetInt("LenghtDebugLog", 0);

        for (Int32 index = 1; index <= Lenght; index++)
        {
            if (PlayerPrefs.HasKey("DebugLog" + index.ToString())) PlayerPrefs.DeleteKey("DebugLog" + index.ToString());
        }

        PlayerPrefs.SetInt("LenghtDebugLog", 0);
        DescriptionPanel.SetActive(true);
        LogPanel.SetActive(false);
    }

    // Кнопка
    //
    public void ShowLog()
    {
        if (initializationLogs())
        {
            DescriptionPanel.SetActive(false);
            LogPanel.SetActive(true);
        }
        else Error.text = "Not Found!";
    }

    // Кнопка - сохранение новой записи
    //
    public void Submit()
    {
        Int32 Lenght = PlayerPrefs.GetInt("LenghtDebugLog", 0);
        // The count is raised before the key is built, so an empty log (count 0) writes its first
        // entry to DebugLog1.
        Lenght++;

        String entry = ChunkNameField.text;
        entry += "\n";
        entry += " Day: " + DateTime.Now.Day.ToString() + " Hour: " + DateTime.Now.Hour.ToString() + " Min: " + DateTime.Now.Minute.ToString();
        entry += "\n  ";
        entry += DescriptionText.text;

        PlayerPrefs.SetString("DebugLog" + Lenght.ToString(), entry);
        // The count is written after the entry, so it always names the last key written.
        PlayerPrefs.SetInt("LenghtDebugLog", Lenght);

        DescriptionText.text = string.Empty;
        DescriptionPanel.SetActive(false);
        Error.text = string.Empty;
    }
}
