/*
 * Inspector data for one chest item kind. SetDisplayInChest shows or hides its icon object, and
 * ComboValue pairs a combo Value with the Chance threshold that CardsPanel.GetCombo tests.
 */
using UnityEngine;

[System.Serializable]
public class ChestItemProperty
{
    public Sprite CardImage;
    public GameObject ItemField;
    public ComboValue[] ComboList;

    public string Name = string.Empty;
    public string Description = string.Empty;

    public void SetDisplayInChest(bool Visible)
    {
        ItemField.SetActive(Visible);
    }
}

[System.Serializable]
public class ComboValue
{
    public int Value;
    public float Chance;
}
