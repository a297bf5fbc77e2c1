using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every pooled chunk object: restores its saved transform, and serves the player's
/// questions (action, speed, death). Coins and other collectibles use it as it is: touched by the
/// player or pulled in by the magnet, they leave the chunk.
/// </summary>
public class ObjectController : MonoBehaviour
{
    public float GrabSpeed = 20f;

    protected float _lifeTime;

    public virtual void SetProperty(ObjectProperty property)
    {
        transform.localPosition = property.Position;
        transform.localScale = property.Scale;
        transform.rotation = property.Rotation;
        _lifeTime = property.LifeTime;
        SetCollidersOn(true);
    }

    public virtual ObjectProperty GetProperty()
    {
        return new ObjectProperty()
        {
            Tag = this.tag,
            Position = transform.localPosition,
            Scale = transform.localScale,
            Rotation = transform.rotation,
            LifeTime = _lifeTime
        };
    }

    public virtual void Action()
    { }

    /// <summary>
    /// x is the run speed factor and y the jump power that the object gives the player.
    /// </summary>
    public virtual Vector2 GetSpeed()
    {
        return Vector2.zero;
    }

    public virtual void ShowTutorial()
    { }

    /// <summary>
    /// False: a plain object does not die.
    /// </summary>
    public virtual bool DieNow()
    {
        return false;
    }

    /// <summary>
    /// A destructible platform stays LifeTime seconds after the first landing, then lets the
    /// player through and leaves the chunk.
    /// </summary>
    public void LifeTimer()
    {
        StartCoroutine(LifeTimeUpdate());
    }

    private IEnumerator LifeTimeUpdate()
    {
        yield return new WaitForSeconds(_lifeTime);
        foreach (Collider2D item in GetComponentsInChildren<Collider2D>())
        {
            item.isTrigger = true;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The magnet pulls the collectible to the target; it is counted by the caller, so its
    /// colliders go off and the player's trigger does not count it again.
    /// </summary>
    public void Grab(Transform target)
    {
        SetCollidersOn(false);
        StartCoroutine(GrabUpdate(target));
    }

    private IEnumerator GrabUpdate(Transform target)
    {
        Vector3 way = target.position - transform.position;
        while (way.magnitude > GrabSpeed * Time.deltaTime)
        {
            transform.position += way.normalized * GrabSpeed * Time.deltaTime;
            yield return null;
            way = target.position - transform.position;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A coin touched by the player is counted by the player; a child is counted here and grants
    /// one of the four power-ups at random. A tutorial trigger shows the hand tutorial of the run.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D Other)
    {
        if (!Other.CompareTag("Player"))
            return;
        if (CompareTag("Coin"))
        {
            gameObject.SetActive(false);
        }
        else if (CompareTag("Child"))
        {
            GameManager.instanc.AddStatus(PlayerStatusModel.Childs);
            PowerupController.instanc.SetupPowerupItemFromChild((PowerupType)Random.Range(0, 4));
            gameObject.SetActive(false);
        }
        else if (CompareTag("Tutorial"))
        {
            ShowTutorial();
            GUIController.instanc.TutorialMenu.ShowTutorial(Configurables.Instance.GetLeftHand() ? 1 : 0);
        }
    }

    private void SetCollidersOn(bool Value)
    {
        foreach (Collider2D item in GetComponentsInChildren<Collider2D>(true))
        {
            item.enabled = Value;
        }
    }
}
