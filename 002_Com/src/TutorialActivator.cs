/*
 * Shows the assigned tutorial step once, on the first enable while a step is set.
 */
using UnityEngine;

public class TutorialActivator : MonoBehaviour 
{
    public TutorialStepUI Step;

    bool isShown;

    void OnEnable()
    {
        if (!isShown && Step != null)
        {
            isShown = true;
            Step.Show();
        }
    }
}
