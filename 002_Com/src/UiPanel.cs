/*
 * Base for panels that animate in and out: subclasses implement Show and Hide, then call
 * ShowPanelCompleted or HidePanelCompleted, which raise the matching event when it has
 * subscribers.
 */
using UnityEngine;

public abstract class UiPanel : MonoBehaviour
{
    public event Delegates.NoneValue EvnShowPanel;
    public event Delegates.NoneValue EvnHidePanel;

    public abstract void Show();
    public abstract void Hide();

    public virtual void ShowPanelCompleted()
    {
        if (EvnShowPanel != null)
          EvnShowPanel();
    }

    public virtual void HidePanelCompleted()
    {
        if (EvnHidePanel != null)
          EvnHidePanel();
    }
}
