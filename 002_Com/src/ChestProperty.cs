using UnityEngine;
using UnityEngine.UI;

public class ChestProperty : MonoBehaviour
{
    public Text KeyField, PercentField;
    public Color TrueColor;

    private int _id;
    private bool _enabled = true;

    public event Delegates.IntValue SelectChest;
    public void Select()
    {
        // Raises SelectChest with the index from SetProperty (0 until it is called), but only
        // while interactive and subscribed.
        if (_enabled && SelectChest != null)
            SelectChest(_id);
    }

    public void SetProperty(int Index, uint Key, int Percent)
    {
        _id = Index;
        // With an invariant culture, 1234567 shows as "1,234,567", and the final 0 makes zero show
        // as "0".
        KeyField.text = Key.ToString("###,###,###,##0");

        // Zero or negative percents leave the earlier text in place.
        if (Percent > 0)
            PercentField.text = string.Format("%{0}", Percent.ToString());
    }

	public void SetInteractive(bool Value) {
		_enabled = Value;
		if( Value) {
			KeyField.color = TrueColor;
		} else {
			KeyField.color = Color.red;
		}
	}
}
