using UnityEngine;

/// <summary>
/// The shooter's axe from the pool: flies left from where it is thrown until it hits
/// the player (who dismisses it) or leaves the screen.
/// </summary>
public class BulletController : MonoBehaviour
{
    public float MinX = -30f;

    private float _speed;

    public void Activated(Vector3 startPos, float speed)
    {
        transform.position = startPos;
        _speed = speed;
        gameObject.SetActive(true);
    }

    public void Dismiss()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        transform.position += new Vector3(-_speed * Time.deltaTime, 0, 0);
        if (transform.position.x < MinX)
        {
            Dismiss();
        }
    }
}
