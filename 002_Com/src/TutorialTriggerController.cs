/*
 * A tutorial trigger whose collider is enabled whenever properties are applied and disabled by
 * ShowTutorial, so after showing it stays off until the next SetProperty; the enabled state is not
 * stored by GetProperty.
 */
using UnityEngine;

public class TutorialTriggerController : ObjectController
{
    public Collider2D Trigger;

    public override void SetProperty(ObjectProperty property)
    {
        transform.localPosition = property.Position;
        transform.localScale = property.Scale;
        transform.rotation = property.Rotation;
        Trigger.enabled = true;
    }

    public override ObjectProperty GetProperty()
    {
        return new ObjectProperty()
        {
            Tag = this.tag,
            Position = transform.localPosition,
            Scale = transform.localScale,
            Rotation = transform.rotation
        };
    }

    public override void ShowTutorial()
    {
        Trigger.enabled = false;
    }
}
