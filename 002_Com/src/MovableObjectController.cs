using UnityEngine;

/// <summary>
/// An object that the player moves by touching it: Action sends it along to its Station (a point
/// in the chunk) at Speed units a second.
/// </summary>
public class MovableObjectController : ObjectController
{
    public Vector3 Station;
    public float Speed = 5f;

    private bool _inMove;

    public override void SetProperty(ObjectProperty property)
    {
        base.SetProperty(property);
        Station = property.Station;
        Speed = property.Speed;
        _inMove = false;
    }

    /// <summary>
    /// Station is kept relative to the object while it is edited, so it is saved back in the
    /// chunk's space.
    /// </summary>
    public override ObjectProperty GetProperty()
    {
        ObjectProperty property = base.GetProperty();
        property.Station = new Vector3(Station.x + transform.localPosition.x, Station.y + transform.localPosition.y, Station.z);
        property.Speed = Speed;
        return property;
    }

    public override void Action()
    {
        _inMove = true;
    }

    private void Update()
    {
        if (_inMove)
        {
            Vector3 target = new Vector3(Station.x, Station.y, transform.localPosition.z);
            Vector3 way = target - transform.localPosition;
            if (way.magnitude > Speed * Time.deltaTime)
            {
                transform.localPosition += way.normalized * Speed * Time.deltaTime;
            }
            else
            {
                transform.localPosition = target;
                _inMove = false;
            }
        }
    }
}
