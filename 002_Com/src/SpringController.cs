/*
 * A spring whose Speed and BouncePower are stored in and restored from ObjectProperty along with
 * its transform; Action plays the animator's Action state, and GetSpeed returns the two values
 * together.
 */
using UnityEngine;

public class SpringController : ObjectController
{
    public Animator MainAnimator;
    public float Speed = 1.8f;
    public float BouncePower = 20f;

    public override void SetProperty(ObjectProperty property)
    {
        transform.localPosition = property.Position;
        transform.localScale = property.Scale;
        transform.rotation = property.Rotation;
        Speed = property.Speed;
        BouncePower = property.BouncePower;
    }

    public override ObjectProperty GetProperty()
    {
        return new ObjectProperty()
        {
            Tag = this.tag,
            Position = transform.localPosition,
            Scale = transform.localScale,
            Rotation = transform.rotation,
            Speed = Speed,
            BouncePower = BouncePower
        };
    }

    public override void Action()
    {
        MainAnimator.Play("Action");
    }

    public override Vector2 GetSpeed()
    {
        // x is Speed and y is BouncePower, so the defaults give (1.8, 20).
        return new Vector2(Speed, BouncePower);
    }

}
