using UnityEngine;

/// <summary>
/// A thrown stick from the pool: flies from the player to a clasp or an enemy, then turns itself
/// off, which tells the player it has arrived.
/// </summary>
public class StickController : MonoBehaviour
{
    private Transform _refTarget;
    private EnemyController _refEnemy;
    private float _speed;
    private AudioController _refAudio;

    private void Awake()
    {
        _refAudio = FindObjectOfType<AudioController>();
    }

    public void SetTarget(Transform target, float speed)
    {
        _refTarget = target;
        _refEnemy = null;
        _speed = speed;
        gameObject.SetActive(true);
    }

    public void SetTarget(EnemyController target, float speed)
    {
        _refTarget = target.transform;
        _refEnemy = target;
        _speed = speed;
        gameObject.SetActive(true);
    }

    public Vector3 GetPostion()
    {
        return transform.position;
    }

    private void Update()
    {
        // A target that left the chunk takes the stick with it.
        if (_refTarget == null || !_refTarget.gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
            return;
        }

        Vector3 target = (_refEnemy != null) ? (Vector3)_refEnemy.GetPostion() : _refTarget.position;
        target.z = transform.position.z;
        Vector3 way = target - transform.position;
        if (way.magnitude > _speed * Time.deltaTime)
        {
            transform.position += way.normalized * _speed * Time.deltaTime;
        }
        else
        {
            transform.position = target;
            if (_refEnemy != null)
            {
                _refAudio.EffectList.Stick_Hit.Play();
                _refEnemy.Shot();
            }
            _refTarget = null;
            _refEnemy = null;
            gameObject.SetActive(false);
        }
    }
}
