using UnityEngine;

/// <summary>
/// Fires while within ActiveDistance of x = 0. Attack only starts the animation; the bullet appears
/// when Shooting runs.
/// </summary>
public class ShooterEnemyController : EnemyController
{
    public Transform ShootingPoint;                         // Точка откуда пуляютсяпули
    public GameObject BulletPrefab;                         // Префаб пули
    public float ActiveDistance = 10;                       // Тригер-расстояние до игрока для начала пуляния
    public float Cooldown = 2.0f;                           // Частота стрельбы
    public float BulletSpeed = 8.0f;                        // Скорость полета пуль
    private string _bulletTag = "None";                     // тэг пули

    private Delegates.FindDeactiveObject _refGiveAxe;       // Доступ к оружию
    private bool _enabled;

    // Инициализация стрелка.
    // Аргументы
    // PoolManager - ссылка на родительский класс
    // Player - ссылка на игрока
    //
    public override void Setup(ObjectPoolManager PoolManager, AudioController Audio, Transform Player)
    {
        _refGiveAxe = PoolManager.GetFreeUnitFromList;
        _bulletTag = BulletPrefab.tag;
    }

    // Апдейт
    // проверка активации стрельбы, проверка смерти
    //
    void Update()
    {
        // Once dead, the repeating Attack call is cancelled on the next Update, and _enabled is
        // cleared so firing can start again after revival.
        if (!_isDead) CheckAttack();
        else if (IsInvoking())
        {
            CancelInvoke();
            _enabled = false;
        }
    }

    // Проверка активации по дистанции
    //
    private void CheckAttack()
    {
        if (!_enabled)
        {
            if (Mathf.Abs(transform.position.x) < ActiveDistance)
            {
                // First shot fires at once, then every Cooldown seconds. Cooldown is the interval,
                // 2 means one shot per 2 s.
                InvokeRepeating("Attack", 0f, Cooldown);
                _enabled = true;
            }
        }
        else
        {
            if (Mathf.Abs(transform.position.x) > ActiveDistance)
            {
                CancelInvoke();
                _enabled = false;
            }
        }
    }


    // Применение стрельбы
    // 
    private void Attack()
    {
        // Called by name from InvokeRepeating; renaming it breaks firing silently.
        PlayAnimation(Status.Attack);
    }

    // Сброс и создание пули
    // 
    private void Shooting()
    {
        // Bullet is taken from the pool by the bullet prefab's tag and placed in the same parent
        // as the shooter.
        BulletController axe = _refGiveAxe(_bulletTag, false).GetComponent<BulletController>();
        axe.transform.SetParent(transform.parent);
        axe.Activated(ShootingPoint.position, BulletSpeed);

        // An event of the attack animation calls Shooting; after a shot the animation goes back to Idle.
        PlayAnimation(Status.Idle);
    }

    // Показ дистанции активации стрельбы
    //
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(Vector3.zero, ActiveDistance);
    }
}
