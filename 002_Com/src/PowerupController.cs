/*
 * Runs four timed power-ups, Bolt, Dunky, Magnet and Shield, for the player object it sits on.
 * Each type has an enabled flag (ready to take), an active flag (effect running), a timer that
 * climbs from 0 to 1 during use and falls back from 1 to 0 during cooldown, and a slot in _updates
 * for its coroutine. TakePowerup spends one stored count from Configurables and starts the type's
 * coroutine. That coroutine runs the effect, then a cooldown only if counts remain, and finally
 * re-enables the type and its GUI button. Pickups from the player's PowerupCollected event add
 * counts, and PowerupChangeState tells listeners of changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerupController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened controller.
    /// </summary>
    public static PowerupController instanc;
    /// <summary>
    /// BoltLayer limits what Bolt strikes; Collectible limits what Magnet pulls in.
    /// </summary>
    public LayerMask BoltLayer, Collectible;

    [Header("Particle")]
    public ParticleSystem[] ReviveShieldParticles;
    public ParticleSystem[] ShieldParticles, MagnetParticles;

    [Header("Dialogs")]
    public RandomDialogs BoltDialogs;
    public RandomDialogs DunkyDialogs;

    private bool _inReviveShield, _inShield, _inBolt, _inDunky, _inMagnet;
    private bool _shieldEnabled, _boltEnabled, _dunkyEnabled, _magnetEnabled;
    private float _shieldTimer, _boltTimer, _dunkyTimer, _magnetTimer;
    // The coroutine last started for each power-up, by type index.
    private Coroutine[] _updates = new Coroutine[4];
    public float ReviveShieldTime = 5;

    public float TimePerDamage = 0.2f;
            
    public float DunkySpeed = 1.5f; // in dunky mode, set this player speed to this value

    /// <summary>
    /// Sets the box Bolt and Magnet scan: it reaches CheckArea.x ahead of the player in +x and
    /// CheckArea.y above and below.
    /// </summary>
    public Vector2 CheckArea = Vector2.one;


    public PowerupController()
    {

    }
    public event Delegates.PowerupTypeValue PowerupChangeState;


    /// <summary>
    /// If the type is idle, it is enabled and taken at five times speed, so the effect lasts a
    /// fifth of its Time; e.g. Time 10 gives about 2 seconds. Because the multiplier is not 1, the
    /// coroutine adds back the count TakePowerup spends, leaving the stock unchanged.
    /// </summary>
    public void SetupPowerupItemFromChild(PowerupType Type)
    {
        if (!GetPowerupActive(Type))
        {
            SetPowerupEnabled(Type, true);
            switch (Type){
                case PowerupType.Magnet:
                    GUIController.instanc.powerupsButt[(int)PowerupType.Magnet].interactable = false;
                break;

                case PowerupType.Shield:
                    GUIController.instanc.powerupsButt[(int)PowerupType.Shield].interactable = false;
                break;

                case PowerupType.Bolt:
                    GUIController.instanc.powerupsButt[(int)PowerupType.Bolt].interactable = false;
                break;

                case PowerupType.Dunky:
                    GUIController.instanc.powerupsButt[(int)PowerupType.Dunky].interactable = false;
                break;
            }

            TakePowerup(Type, 5);
        }
        else
        {
            // If it is already running, its coroutine is stopped and a new one is started at normal
            // speed, so the timer starts again from 0.
            StopCoroutine(_updates[(int)Type]);
            switch (Type){
                    case PowerupType.Magnet:
                        GUIController.instanc.powerupsButt[(int)PowerupType.Magnet].interactable = false;
                        _magnetTimer = 0;
                        // This restart goes straight to the coroutine at multiplier 1, so no count
                        // is spent or added back.
                        var packageMagpet = _config.GetPowerup(Type);
                        _updates[(int)Type] = StartCoroutine(MagnetUpdate(packageMagpet.Package.Time, 1));
                    break;

                    case PowerupType.Shield:
                        GUIController.instanc.powerupsButt[(int)PowerupType.Shield].interactable = false;
                        _shieldTimer = 0;
                        var packageShild = _config.GetPowerup(Type);
                        _updates[(int)Type] = StartCoroutine(ShieldUpdate(packageShild.Package.Time, 1));
                    break;

                    case PowerupType.Bolt:
                        GUIController.instanc.powerupsButt[(int)PowerupType.Bolt].interactable = false;
                        _boltTimer = 0;
                        var packageBolt = _config.GetPowerup(Type);
                        _updates[(int)Type] = StartCoroutine(BoltUpdate(packageBolt.Package.Time, 1));
                    break;

                    case PowerupType.Dunky:
                        GUIController.instanc.powerupsButt[(int)PowerupType.Dunky].interactable = false;
                        _dunkyTimer = 0;
                        var packageDunky = _config.GetPowerup(Type);
                        _updates[(int)Type] = StartCoroutine(DunkyUpdate(packageDunky.Package.Time, 1));
                    break;
            }

        }
        
        // The GUI is told in both branches.
        GUIController.instanc.TakePowerup(Type);
    }
    /// <summary>
    /// Expects a PlayerController on the same object; every coroutine uses the player and audio
    /// references.
    /// </summary>
    private void Awake()
    {
        instanc = this;
        _refPlayer = GetComponent<PlayerController>();
        _refAudioController = FindObjectOfType<AudioController>();
    }
    private void Start()
    {

        _config = Configurables.Instance;
        // Each listed type starts enabled only if its stock is above 0.
        SetupPowerup(_config.GetTakenPowerup());

        // Bolt fetches its hit effects by name through this pool lookup.
        FindEffect = new Delegates.FindDeactiveObject(FindObjectOfType<ObjectPoolManager>().GetFreeUnitFromList);
        // Every pickup the player reports goes to AddOncePowerup.
        _refPlayer.PowerupCollected += AddOncePowerup;
    }

    private void SetupPowerup(PowerupType[] PowerupList)
    {
        // A null or empty list leaves every flag at its default of false.
        if (PowerupList != null && PowerupList.Length > 0)
        {
            for (int i = 0; i < PowerupList.Length; i++)
            {
                SetupPowerupItem(PowerupList[i]);
            }
        }
    }
    public void SetupPowerupItem(PowerupType Type)
    {
        if (_config.GetPowerup(Type).Amount > 0)
        {
            SetPowerupEnabled(Type, true);
        }
        else
        {
            SetPowerupEnabled(Type, false);
        }
    }


    /// <summary>
    /// In the active phase the timer rises one step per frame, reaching 1 after about LifeTime /
    /// zarib seconds, while the shield particles loop. When it ends, the player is flagged
    /// keepAlive before the particles are dismissed.
    /// </summary>
    IEnumerator ShieldUpdate(float LifeTime, int zarib=1)
    {
        // As in every coroutine here, a multiplier other than 1 returns the count TakePowerup just
        // spent, so the stock is unchanged.
        if (zarib != 1)
        {
            _config.AddPowerup(PowerupType.Shield, 1);
        }
        _inShield = true;
        _shieldEnabled = false;
        _shieldTimer = 0;

        // The revive variant uses its own particle set. The same set is dismissed at the end,
        // because _inReviveShield is only cleared after the cooldown.
        if (_inReviveShield)
        {
            AwakeParticle(ReviveShieldParticles);
        }
        else
        {
            AwakeParticle(ShieldParticles);
        }
        while (_shieldTimer < 1)
        {

            _shieldTimer += Time.deltaTime / LifeTime * zarib;
            yield return new WaitForEndOfFrame();
        }

        _refPlayer.keepAlive = true;
        _refPlayer.call_disableRevivParticel();
        _refPlayer.Call_in_another_class(3);

        if (_inReviveShield)
        {
            DismissParticle(ReviveShieldParticles);
        }
        else
        {
            DismissParticle(ShieldParticles);
        }

        _inShield = false;
        _shieldTimer = 1;


        // With stock left, a revive shield skips the cooldown and is ready at once; otherwise the
        // timer falls from 1 to 0 over Cooldown seconds. With no stock, the timer stays at 1 and
        // the type stays disabled until a pickup or a direct grant enables it again.
        if (_config.GetPowerup(PowerupType.Shield).Amount > 0)
        {
            if (!_inReviveShield)
            {
                var package = _config.GetPowerup(PowerupType.Shield);
                LifeTime = package.Package.Cooldown;

                while (_shieldTimer > 0)
                {
                    _shieldTimer -= Time.deltaTime / LifeTime;
                    yield return new WaitForEndOfFrame();
                }
            }

            _shieldTimer = 0;
            _shieldEnabled = true;

            GUIController.instanc.powerupsButt[(int)PowerupType.Shield].interactable = true;
        }
        _inReviveShield = false;
    }

    /// <summary>
    /// Every 0.5 seconds while the player is alive, strikes everything on BoltLayer in the check
    /// box and kills its ObjectController. Each strike adds 0.5 / LifeTime * zarib to the timer, so
    /// Time 10 and zarib 1 give 20 strikes over about 10 seconds plus frame waits. While the player
    /// is dead, the timer holds.
    /// </summary>
    IEnumerator BoltUpdate(float LifeTime, int zarib = 1)
    {
        if (zarib != 1)
        {
            _config.AddPowerup(PowerupType.Bolt, 1);
        }
        _inBolt = true;
        _boltEnabled = false;
        _boltTimer = 0;

        while (_boltTimer < 1)
        {

            if(_refPlayer._state != PlayerController.status.Dead){
                // The corners are (x, y + CheckArea.y) and (x + CheckArea.x, y - CheckArea.y);
                // e.g. CheckArea (1, 1) at the origin gives (0, 1) and (1, -1).
                Vector2[] Points = new Vector2[2];
                Points[0] = transform.position;
                Points[1] = transform.position;


                Points[0].y += CheckArea.y;
                Points[1].y -= CheckArea.y;
                Points[1].x += CheckArea.x;


                Collider2D[] Targets = Physics2D.OverlapAreaAll(Points[0], Points[1], BoltLayer);

                _boltTimer += 0.5f / LifeTime * zarib;



                for (int i = 0; i < Targets.Length; i++)
                {
                    // A target destroyed during an earlier target's frame wait is skipped.
                    if (!Targets[i])
                    {
                        continue;
                    }
                    // Saw and Movable hits aim the effect at the collider's own transform. Any
                    // other hit aims it at the parent and also gets a BoltDialogs chance.
                    string TargetTag = Targets[i].transform.parent.tag;
                    if ((TargetTag == "Saw") || (TargetTag == "Movable"))
                    {
                       
                        FindEffect("Bolt", false).GetComponent<ParticleController>().SetTarget(Targets[i].transform);
                    }
                    else
                    {


                        FindEffect("Bolt", false).GetComponent<ParticleController>().SetTarget(Targets[i].transform.parent);

                        // Waits one frame before the dialog chance. The Targets array was captured
                        // earlier, so it can hold targets destroyed in that frame; they are skipped.
                        yield return new WaitForEndOfFrame();


                        if (BoltDialogs.PlayNow())
                        {
                            _refAudioController.PlaySideDialog(BoltDialogs.Dialogs.GetDialog());
                        }
                    }

                    // Checked again because the collider may have been destroyed during the frame
                    // wait above. DieNow goes to the nearest ObjectController up the hierarchy.
                    if (Targets[i] && Targets[i].GetComponentInParent<ObjectController>())
                    {
                        Targets[i].GetComponentInParent<ObjectController>().DieNow();
                    }
                    


                }
                yield return new WaitForSeconds(0.5f);
            }
            yield return new WaitForEndOfFrame();
        }
        _boltTimer = 1;
        _inBolt = false;

        // As with Shield, the cooldown runs only while stock is left; an empty stock leaves the
        // timer at 1.
        if (_config.GetPowerup(PowerupType.Bolt).Amount > 0)
        {

            var package = _config.GetPowerup(PowerupType.Bolt);
            LifeTime = package.Package.Cooldown;
            
            while (_boltTimer > 0)
            {
                // Cooldown pauses while the player is dead. When alive, each iteration waits one
                // frame and subtracts that frame's time.
                if (_refPlayer._state != PlayerController.status.Dead)
                {
                    _boltTimer -= Time.deltaTime / LifeTime;
                    yield return new WaitForEndOfFrame();
                    continue;
                }
                yield return new WaitForEndOfFrame();
            }

            _boltTimer = 0;
            _boltEnabled = true;
            GUIController.instanc.powerupsButt[(int)PowerupType.Bolt].interactable = true;

        }

        
    }

    /// <summary>
    /// While active, the player's speed is set to DunkySpeed every frame and the Dunky animation
    /// mode is on. The player's fifth child particle system is stopped at the start. Unlike Bolt
    /// and Magnet, this cooldown keeps counting while the player is dead.
    /// </summary>
    IEnumerator DunkyUpdate(float LifeTime, int zarib = 1)
    {
        if (zarib != 1)
        {
            _config.AddPowerup(PowerupType.Dunky, 1);
        }
        _refPlayer.transform.GetChild(4).GetComponent<ParticleSystem>().Stop();

        _inDunky = true;
        _dunkyEnabled = false;
        _dunkyTimer = 0;
        _refPlayer.SetAnimationMode("Dunky", true);
        while (_dunkyTimer < 1)
        {
            _refPlayer.SetSpeed(DunkySpeed);
            _dunkyTimer += Time.deltaTime / LifeTime * zarib;
            yield return new WaitForEndOfFrame();
        }

        _refPlayer.keepAlive = true;
        _refPlayer.call_disableRevivParticel();
        _refPlayer.Call_in_another_class(3);

        _refPlayer.SetAnimationMode("Dunky", false);
        _inDunky = false;
        _dunkyTimer = 1;

        if (_config.GetPowerup(PowerupType.Dunky).Amount > 0)
        {
            var package = _config.GetPowerup(PowerupType.Dunky);
            LifeTime = package.Package.Cooldown;
            while (_dunkyTimer > 0)
            {
                _dunkyTimer -= Time.deltaTime / LifeTime;
                yield return new WaitForEndOfFrame();
            }

            _dunkyTimer = 0;
            _dunkyEnabled = true;
            GUIController.instanc.powerupsButt[(int)PowerupType.Dunky].interactable = true;
        }
    }

    /// <summary>
    /// Every 0.5 seconds while the player is alive, each Collectible collider in the check box is
    /// pulled toward the player's center and credited as one coin. Timer steps and the death pause
    /// follow the Bolt pattern.
    /// </summary>
    IEnumerator MagnetUpdate(float LifeTime, int zarib = 1)
    {
            if (zarib != 1)
        {
            _config.AddPowerup(PowerupType.Magnet, 1);
        }
        _inMagnet = true;
        _magnetEnabled = false;
        _magnetTimer = 0;
        AwakeParticle(MagnetParticles);

        while (_magnetTimer < 1)
        {
            if (_refPlayer._state != PlayerController.status.Dead)
            {
                Vector2[] Points = new Vector2[2];
                Points[0] = transform.position;
                Points[1] = transform.position;


                Points[0].y += CheckArea.y;
                Points[1].y -= CheckArea.y;
                Points[1].x += CheckArea.x;

                Collider2D[] Targets = Physics2D.OverlapAreaAll(Points[0], Points[1], Collectible);


                _magnetTimer += 0.5f / LifeTime * zarib;
                for (int i = 0; i < Targets.Length; i++)
                {
                    // Each collectible needs an ObjectController in its parents.
                    Targets[i].GetComponentInParent<ObjectController>().Grab(_refPlayer.CenterOfCharacter);

                    _refPlayer.CoinCollecte(1 );
                }
                yield return new WaitForSeconds(0.5f);
            }
            yield return new WaitForEndOfFrame();
        }
        DismissParticle(MagnetParticles);
        _magnetTimer = 1;
        _inMagnet = false;

        if (_config.GetPowerup(PowerupType.Magnet).Amount > 0)
        {

            var package = _config.GetPowerup(PowerupType.Magnet);
            LifeTime = package.Package.Cooldown;
            while (_magnetTimer > 0)
            {
                if (_refPlayer._state != PlayerController.status.Dead)
                {
                    _magnetTimer -= Time.deltaTime / LifeTime;
                    yield return new WaitForEndOfFrame();
                    continue;
                }
                yield return new WaitForEndOfFrame();
            }

            _magnetTimer = 0;
            _magnetEnabled = true;
            GUIController.instanc.powerupsButt[(int)PowerupType.Magnet].interactable = true;
        }
    }

    /// <summary>
    /// Only plays a Dunky dialog, at DunkyDialogs' chance, when the player is hit during Dunky.
    /// </summary>
    public void TakeDamage()
    {
        if (_inDunky && DunkyDialogs.PlayNow())
        {
            _refAudioController.PlaySideDialog(DunkyDialogs.Dialogs.GetDialog());
        }
    }
    /// <summary>
    /// Acts only when no shield is running. It flags the next shield as a revive shield, which
    /// swaps its particles and skips its cooldown, and notifies listeners.
    /// </summary>
    public void TakeReviveShield()
    {
        if (!GetPowerupActive(PowerupType.Shield))
        {
            _inReviveShield = true;

            if (!GetPowerupEnabled(PowerupType.Shield))
            {
                StopCoroutine("ShieldUpdate");
            }

            PowerupChangeState(PowerupType.Shield);
        }
    }
    /// <summary>
    /// Does nothing unless the type is enabled. Spends one count and starts the type's coroutine
    /// with the package Time as its lifetime. The coroutine is stored in _updates so a later call
    /// can stop it.
    /// </summary>
    public void TakePowerup(PowerupType Type, int zarib = 1)
    {
        if (GetPowerupEnabled(Type))
        {
            float package_Delaying;
            var package = _config.GetPowerup(Type);
            package_Delaying = package.Package.Time;



            _config.AddPowerup(Type, -1);
            // A cooldown still running from the last use is stopped, so it cannot end during this use.
            if (_updates[(int)Type] != null)
            {
                StopCoroutine(_updates[(int)Type]);
            }
            switch (Type)
            {
                case PowerupType.Bolt:
                    
                    _updates[(int)Type] = StartCoroutine(BoltUpdate(package_Delaying, zarib));
                    break;
                case PowerupType.Dunky:
                    _updates[(int)Type] = StartCoroutine(DunkyUpdate(package_Delaying, zarib));
                    break;
                case PowerupType.Magnet:
                    _updates[(int)Type] = StartCoroutine(MagnetUpdate(package_Delaying, zarib));
                    break;
                case PowerupType.Shield:
                    _updates[(int)Type] = StartCoroutine(ShieldUpdate(package_Delaying, zarib));
                    break;
            }
        }
    }

    /// <summary>
    /// Sets every system in the list to loop and starts it.
    /// </summary>
    void AwakeParticle(ParticleSystem[] List)        
    {
        for(int i = 0; i < List.Length;i++)
        {
            var MainModule = List[i].main;
            MainModule.loop = true;
            List[i].Play();
        }

    }
    /// <summary>
    /// Looping ends switched off on each system, so each finishes its current cycle and stops
    /// rather than being cut off. The first pass makes sure each one is playing.
    /// </summary>
    void DismissParticle(ParticleSystem[] List){
       for(int i = 0; i < List.Length;i++)
        {
            var MainModule = List[i].main;
            MainModule.loop = true;
            List[i].Play();
        }

        for(int i = 0; i < List.Length;i++)
        {
            var MainModule = List[i].main;
            MainModule.loop = false;
            List[i].Play();
        }
    }
    /// <summary>
    /// These single-system overloads only switch looping and never call Play.
    /// </summary>
    void AwakeParticle(ParticleSystem Target)
    {
        var MainModule = Target.main;
        MainModule.loop = true;
    }
    void DismissParticle(ParticleSystem Target){
        var MainModule = Target.main;
        MainModule.loop = false;
    }
    public event Delegates.FindDeactiveObject FindEffect;

    PlayerController _refPlayer;
    AudioController _refAudioController;

    Configurables _config;

    /// <summary>
    /// Adds one count. A type that is idle, disabled and at timer 1 ended its last use with no
    /// stock and skipped its cooldown. This pickup makes it ready again, with its timer reset to 0.
    /// </summary>
    void AddOncePowerup(PowerupType Type)
    {
        _config.AddPowerup(Type, 1);
        if (!GetPowerupActive(Type) && !GetPowerupEnabled(Type)
            && GetTimer(Type) == 1)
        {
            SetPowerupEnabled(Type, true);
            SetTimer(Type, 0);
        }

        PowerupChangeState(Type);

    }
    /// <summary>
    /// Only the Dunky and Shield active phases count as protected; Bolt and Magnet do not.
    /// </summary>
    public bool IsProtectedPowerUpActive()
    {
        if (_inDunky || _inShield)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Active means the effect phase is running. It is set at the start of each coroutine and
    /// cleared before cooldown.
    /// </summary>
    public bool GetPowerupActive(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Bolt:
                return _inBolt;

            case PowerupType.Dunky:
                return _inDunky;

            case PowerupType.Magnet:
                return _inMagnet;

            case PowerupType.Shield:
                return _inShield;

            default:
                return false;
        }
    }
    /// <summary>
    /// Enabled means ready to be taken, and it stays false through both the effect and the
    /// cooldown.
    /// </summary>
    public bool GetPowerupEnabled(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Bolt:
                return _boltEnabled;

            case PowerupType.Dunky:
                return _dunkyEnabled;

            case PowerupType.Magnet:
                return _magnetEnabled;

            case PowerupType.Shield:
                return _shieldEnabled;

            default:
                return false;
        }
    }


    /// <summary>
    /// Returns -1 for a type outside the four handled, which lies outside the 0 to 1 range of the
    /// real timers.
    /// </summary>
    public float GetTimer(PowerupType Type)
    {
        switch (Type)
        {
            case PowerupType.Bolt:
                return _boltTimer;

            case PowerupType.Dunky:
                return _dunkyTimer;

            case PowerupType.Magnet:
                return _magnetTimer;

            case PowerupType.Shield:
                return _shieldTimer;

            default:
                return -1;
        }
    }
    /// <summary>
    /// Only changes the flag; the GUI button and the timer are left as they are.
    /// </summary>
    void SetPowerupEnabled(PowerupType Type, bool Value)
    {
        switch (Type)
        {
            case PowerupType.Bolt:
                _boltEnabled = Value;
                break;

            case PowerupType.Dunky:
                _dunkyEnabled = Value;
                break;

            case PowerupType.Magnet:
                _magnetEnabled = Value;
                break;

            case PowerupType.Shield:
                _shieldEnabled = Value;
                break;
        }
    }
    /// <summary>
    /// A running coroutine reads its timer field on every step, so it carries on from the value
    /// written here.
    /// </summary>
    public void SetTimer(PowerupType Type, float Value)
    {
        switch (Type)
        {
            case PowerupType.Bolt:
                _boltTimer = Value;
                break;

            case PowerupType.Dunky:
                _dunkyTimer = Value;
                break;

            case PowerupType.Magnet:
                _magnetTimer = Value;
                break;

            case PowerupType.Shield:
                _shieldTimer = Value;
                break;
        }
    }

    /// <summary>
    /// Draws the same box Bolt and Magnet scan, using the corners computed there.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Vector2[] Points = new Vector2[2];
        Points[0] = transform.position;
        Points[1] = transform.position;


        Points[0].y += CheckArea.y;
        Points[1].y -= CheckArea.y;
        Points[1].x += CheckArea.x;


        Gizmos.DrawLine(Points[0], new Vector2(Points[1].x, Points[0].y));
        Gizmos.DrawLine(Points[1], new Vector2(Points[1].x, Points[0].y));
        Gizmos.DrawLine(Points[1], new Vector2(Points[0].x, Points[1].y));
        Gizmos.DrawLine(Points[0], new Vector2(Points[0].x, Points[1].y));
    }
}

[System.Serializable]
public class RandomDialogs
{
    [Range(0, 100)]
    public float ChancePercent;

    public DialogPackage Dialogs;

    /// <summary>
    /// Random.Range with int bounds gives 0 to 99. So ChancePercent 30 succeeds for 30 of the 100
    /// values, 0 never succeeds and 100 always does.
    /// </summary>
    public bool PlayNow()
    {
        if (ChancePercent > Random.Range(0, 100))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
