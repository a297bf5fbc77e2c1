using UnityEngine;

/// <summary>
/// Two ranges: inside IntroDistance it wakes, inside ActiveDistance it attacks. ActiveDistance
/// should stay smaller than IntroDistance.
/// </summary>
public class VisiualEnemyController : EnemyController {
    // Интро = просыпание, Активация = переход в боевой режим

    private bool _intro;                // Прошло ли интро
    private bool _activeted;            // активировано ли боевое состояние

    public float ActiveDistance = 5;    // Дистанция активации от игрока
    public float IntroDistance = 10;    // Дистанция интро до игрока

    // Апдейт
    // Проверка дистанций интро и активации
    //
    void Update()
    {
        if (_isDead) return;

        if (!_intro)
        {
            // The intro plays only once; colliders stay off until IntroFinish.
            if (Mathf.Abs(transform.position.x) < IntroDistance)
            {
                _intro = true; PlayAnimation(Status.Intro);
            }
        }
        else if (!_activeted)
        {
            if (Mathf.Abs(transform.position.x) < ActiveDistance)
            {
                _activeted = true; PlayAnimation(Status.Active);
            }
        }
    }


    // Кадр от аниматора()
    //
    protected void IntroFinish()
    {
        // Colliders are enabled only here after the intro, so the enemy can't be hit while waking.
        PlayAnimation(Status.Idle);
        SetCollidersEnabled(true);
    }


    // Установка свойств
    //
    public override void SetProperty(ObjectProperty property)
    {
        base.SetProperty(property);

        // Uses the signed x, unlike Update's absolute value, so any spawn at negative x counts as
        // already active.
        if (transform.position.x < ActiveDistance)
        {
            _activeted = true;
            _intro = true;
            PlayAnimation(Status.Active);
            SetCollidersEnabled(true);
        }
        else if (transform.position.x < IntroDistance)
        {
            _activeted = false;
            _intro = true;
            SetCollidersEnabled(true);
            PlayAnimation(Status.Idle);
        }
        else
        {
            _activeted = false;
            _intro = false;
            SetCollidersEnabled(false);
            PlayAnimation(Status.Stay);
        }

        // Clears a tag inherited through SetTemporaryTag so a reused enemy starts without it.
        _temporaryTag = string.Empty;
        _isDead = false;
    }


    // Показ зонректирующих зон
    //
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(Vector3.zero, ActiveDistance);
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(Vector3.zero, IntroDistance);
    }
}
