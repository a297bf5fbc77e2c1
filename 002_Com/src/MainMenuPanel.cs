/*
 * Panel whose visibility follows the Animator's Show flag; Hide only starts the animation, and
 * HidePanelCompleted then deactivates the panel and its children.
 */
using UnityEngine;

public class MainMenuPanel : UiPanel
{
    public Animator MainAnimator;

    public override void HidePanelCompleted()
    {
        base.HidePanelCompleted();
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }
    public override void Show()
    {
        gameObject.SetActive(true);
        MainAnimator.SetBool("Show", true);
    }

    public override void Hide()
    {
        MainAnimator.SetBool("Show", false);
    }
}
