using UnityEngine;

/// <summary>
/// A hook in the chunk: the player's rope can take it once per placement, and it launches the
/// player upward with BouncePower and sets the run speed factor to Speed.
/// </summary>
public class ClaspController : ObjectController
{
    public Animator MainAnimator;
    public Transform HookPoint;
    public float Speed = 1.2f;
    public float BouncePower = 22f;

    private bool _active = true;

    public override void SetProperty(ObjectProperty property)
    {
        base.SetProperty(property);
        Speed = property.Speed;
        BouncePower = property.BouncePower;
        _active = true;
    }

    public override ObjectProperty GetProperty()
    {
        ObjectProperty property = base.GetProperty();
        property.Speed = Speed;
        property.BouncePower = BouncePower;
        return property;
    }

    public bool GetActive()
    {
        return _active;
    }

    public void Grab()
    {
        _active = false;
        MainAnimator.SetTrigger("Grab");
    }

    public Vector3 GetPosition()
    {
        return HookPoint.position;
    }

    public override Vector2 GetSpeed()
    {
        return new Vector2(Speed, BouncePower);
    }
}
