using System.Collections;
using UnityEngine;

/// <summary>
/// Shielded enemy: a shot while the shield is low kills it outright; once the player is above the
/// shield line, death swaps in a pooled ordinary enemy instead.
/// </summary>
public class ShieldEnemyController : EnemyController
{
    public float ChangeDelay;                                           // Время показа оружия после выключения щита

    public GameObject NormalEnemyPrefab;                                // Обычный враг из которого выходит топор
    public GameObject ChangeEffectPrefab;                               // Эффект взлома щита
    public Transform CenterOfCharacter;                                 // Центр перса для отображения в нем партикла

    private Delegates.FindFreeObject _delGiveNormal;                    // Взять свободный объект из контейнера
    private Delegates.FindDeactiveObject _delFindParticle;              // Взять свободный объект из контейнера
    private Delegates.NoneValue _delShieldBreakEffect;                  // Воспроизвести звук уничтожения щита

    private bool _enabled;                                              // Объект действует
    private bool _inProgress;                                           // Льется коррутина превращения

    public float ActiveDistance = 10;                                   // Расстоние активации
    public float EnemyHight = 1.5f;                                     // Трешхолд щита по высоте

    private bool _forward = true;                                       // Щит внизу
    private Transform _refPlayer;                                       // Все так же ссылка на игрока

    private string _normalTag = string.Empty;                           // Тэг обычного врага
    private string _effectTag = string.Empty;                           // Тэг эффекта     

    // Инициализация щитоносца и его обычного превращения
    // Аргументы
    // PoolManager - ссылка на родительский контейнер
    // Player - ссылка на игрока
    //
    public override void Setup(ObjectPoolManager PoolManager, AudioController Audio, Transform Player)
    {
        _refPlayer = Player;

        _delGiveNormal = PoolManager.GetFreeUnitFromList;
        _delFindParticle = PoolManager.GetFreeUnitFromList;

        _normalTag = NormalEnemyPrefab.tag;
        _effectTag = ChangeEffectPrefab.tag;

        _delShieldBreakEffect = Audio.EffectList.Break_Shield.Play;
    }

    // Смерть врага
    // Щит невозможно убить пока он закрыт
    // Щит закрыт = False
    //
    public override bool DieNow()
    {
        // Repeat hits during or after the swap are swallowed; returning true still reports the hit
        // as consumed.
        if (_isDead) return true;

        // _forward false means the player stood above the threshold and the shield was raised, so
        // death turns into the ordinary-enemy swap.
        if (!_forward) // открытый щит
        {
            PlayAnimation(Status.Crush);
            Action();

        }
        else OneShot();
        return true;
    }


    // Сработка триггера, запуск стартера здесь
    //
    public override void Action()
    {
        // Guards against starting the swap coroutine twice if Action is hit again before it
        // finishes.
        if (!_inProgress)
        {
            _inProgress = true;
            StartCoroutine(Changeup());
        }
    }

    // Мгновенное уничтожение, триггер с рекоильником
    //
    public void OneShot()
    {
        PlayAnimation(Status.OneShot);
        Dead(DeadType.Shot);

    }

    // Корутина на создание обычного врага
    // Щит не нужен, обычный враг уже на сцене, его тэг присваивается щиту для анимационного триггера
    //
    private IEnumerator Changeup() // once only
    {
        // Set first so Update stops the shield height checks and DieNow ignores further hits while
        // the swap runs.
        _isDead = true;

        EnemyController enemyNormal = _delGiveNormal(_normalTag, false, false).GetComponent<EnemyController>();
        ParticleController particleEffect = _delFindParticle(_effectTag, false).GetComponent<ParticleController>();

        // Parenting to the same parent as the shield lets the ordinary enemy move with the level
        // section the shield was in.
        enemyNormal.transform.SetParent(transform.parent);  // отправить обычного врага в поток уровня
        _delShieldBreakEffect();                       // воспроизведение звука

        // The pooled enemy needs a frame before SetProperty is applied to it.
        yield return new WaitForEndOfFrame();               // Ожидать кадр для активации врага

        // Copies the shield's properties onto the ordinary enemy, so it takes the shield's place
        // in the level.
        enemyNormal.SetProperty(GetProperty());             // установить обычного врага по параметрам щита

        particleEffect.SetTarget(transform.parent, CenterOfCharacter.position); // установить эффект взлома щита

        yield return new WaitForSeconds(ChangeDelay);       // Ожидать секунду демонстрации боевого топора

        // The shield stays visible for ChangeDelay seconds before the ordinary enemy is switched
        // on.
        enemyNormal.gameObject.SetActive(true);             // активировать тло врага

        // One more frame so the new enemy is active before it takes the shield's tag.
        yield return new WaitForEndOfFrame();               // Ожидать кадр синхронизации тэга со щитом

        // The ordinary enemy carries the shield's tag so animation triggers aimed at the shield
        // now reach it.
        enemyNormal.SetTemporaryTag(tag);                   // Присвоить врагу тэг щита
        // The shield is deactivated only after the hand-over; OnEnable resets its flags when the
        // pool reuses it.
        gameObject.SetActive(false);                        // деактивировать щит

        _inProgress = false;
    }

    // Апдейт
    // проверка активации щита
    //
    void Update()
    {
        if (!_isDead) CheckShield();
    }


    // Проверка, активации щита, и если активирован то проверить область проверки
    //
    private void CheckShield()
    {
        if (!_enabled)
        {
            // Distance is the absolute x position, which assumes the player sits near x = 0. With
            // ActiveDistance 10, checks start inside x = -10..10.
            if (Mathf.Abs(transform.position.x) < ActiveDistance) _enabled = true;
        }
        else
        {
            CheckPlayerArea();

            // Leaving the range pauses the height checks but keeps the current shield state.
            if (Mathf.Abs(transform.position.x) > ActiveDistance) _enabled = false;
        }
    }

    // Проверка, области проверки по высоте
    // Если игрок выше or ниже сходна, то состояние щита меняется
    //
    private void CheckPlayerArea()
    {
        if (_forward)
        {
            // Threshold is the enemy's y plus EnemyHight. Enemy at y = 2 with 1.5 means the shield
            // rises when the player is above 3.
            if (_refPlayer.position.y > transform.position.y + EnemyHight)
            {
                PlayAnimation(Status.Idle);
                _forward = false;
            }
        }
        else
        {
            if (_refPlayer.position.y < transform.position.y + EnemyHight)
            {
                PlayAnimation(Status.Idle_Down);
                _forward = true;
            }
        }
    }

    // Переставление состояния при активации объекта
    //
    protected override void OnEnable()
    {
        // Pooled reuse: colliders back on, shield low, height checks off until the enemy comes
        // back into range.
        SetCollidersEnabled(true);
        PlayAnimation(Status.Idle_Down);

        _forward = true;
        _enabled = false;
        _isDead = false;
    }

    // Показ расстояния активации щита
    //
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Drawn at world origin, not at the enemy, because the range is measured from x = 0.
        Gizmos.DrawWireSphere(Vector3.zero, ActiveDistance);
    }
}
