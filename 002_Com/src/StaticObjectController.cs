/*
 * Copies local position, local scale and rotation to and from ObjectProperty, and provides an
 * empty virtual Setup that the pool manager calls on each init-list instance so subclasses can
 * receive the pool, audio and player.
 */
using UnityEngine;

public class StaticObjectController : ObjectController
{

    public override void SetProperty(ObjectProperty property)
    {
        transform.localPosition = property.Position;
        transform.localScale = property.Scale;
        transform.rotation = property.Rotation;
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

    public virtual void Setup(ObjectPoolManager PoolManager, AudioController Audio, Transform Player)
    { }
}
