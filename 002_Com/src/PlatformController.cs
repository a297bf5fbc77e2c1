/*
 * Applies and reads back a platform's local position, local scale and rotation; applying also sets
 * the collider's trigger flag from IsTrigger, which GetProperty does not record.
 */
using UnityEngine;

public class PlatformController : ObjectController
{
    public Collider2D Collider;
    public bool IsTrigger = true;

    public override void SetProperty(ObjectProperty property)
    {
        transform.localPosition = property.Position;
        transform.localScale = property.Scale;
        transform.rotation = property.Rotation;
        Collider.isTrigger = IsTrigger;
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
}
