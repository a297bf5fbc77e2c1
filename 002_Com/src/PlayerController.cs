/*
 * Runs a 2D runner character. It keeps a state value that the animator reads, answers jump and tap
 * input from an InputManager, checks for ground with a downward raycast, and reacts to trigger
 * contacts with coins, hazards, enemies, springs and ramps. State changes go through the _curState
 * property, which raises ChangePlayerState only when the value really changes. A coroutine started
 * in Start pushes that state into the animator's "State" integer every frame. Health lives in
 * _curHp and is normally changed through the ChangeHealth event, which Awake wires to SetHp, so a
 * health change also starts a short invulnerable blink. Speed changes are not applied here but
 * sent out through ChangeSpeed, and a clasp grab runs Throw, then Hook, then Fall across
 * DetectingTarget, ThrowRope and Hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Each value is cast to int and written to the animator's "State" parameter, so the order is
    /// part of the animator setup: Idle is 0 and Hook is 10, and inserting or reordering members
    /// shifts every number after it.
    /// </summary>
    public enum status
    {
        Idle,
        Walk,
        Run,
        Jump,
        Fall,
        Roll,
        Dead,
        Scoot,
        GameOver,
        Throw,
        Hook
    }


    /// <summary>
    /// Receives horizontal values or factors, such as a spring's or clasp's speed x, or 0 and -0.5
    /// on hits; the class itself only ever sets vertical or zero rigidbody velocity.
    /// </summary>
    public event Delegates.FloatBoolValue ChangeSpeed;
    public event Delegates.IntValue  CoinCollected;
    public event Delegates.PowerupTypeValue   PowerupCollected;
    /// <summary>
    /// Carries a health delta: -1 per unprotected hit and the configured maximum on revive; SetHp,
    /// subscribed in Awake, adds it to _curHp.
    /// </summary>
    public event Delegates.IntValue ChangeHealth;
    public event Delegates.NoneValue Shooting;
    public event Delegates.PlayerStateValue ChangePlayerState;


    /// <summary>
    /// Set in Awake, so with several controllers the last one to wake is the one stored.
    /// </summary>
    public static PlayerController instanc;

    [Header("Layers")]
    public LayerMask    GroundLayer;
    public LayerMask    InteractiveLayer;
    /// <summary>
    /// Mask for the tap raycast in TakeAttack; only colliders on these layers can be targeted by
    /// touch.
    /// </summary>
    public LayerMask    AllTouchableLayer;

    [Header("Postions")]
    public Transform    CenterOfCharacter;
    public ParticleController DamageEffect;

    [Header("Values")]
    public float        JumpPower           = 18;
    public float        DeadJumpFactor      = 1.2f;
    public float        FallSpeed           = 14;
    /// <summary>
    /// Length of the downward ray used both for ground contact in FixedUpdate and for the jump test
    /// in CheckAreaToJump.
    /// </summary>
    public float        DistanceFromGround  = 1.8f;
    public float        StickSpeed          = 30;
    /// <summary>
    /// Used as t = Time.deltaTime * RotationSpeed in Quaternion.Lerp, so it sets the share of the
    /// remaining angle closed per second, not a fixed angle rate.
    /// </summary>
    public float        RotationSpeed       = 5;

    [Header("Dialogs")]
    public DialogPackage    DamageDialog;
    public RandomDialogs    CrushDialogs;
    public RandomDialogs    SpringDialogs;

    private PowerupController   _refPowerup;
    private Camera              _refCamera;
    private Animator            _refAnimator;
    private Rigidbody2D         _refRigidbody;
    private StickController[]   _refSticksList;
    private ClaspController     _refClasp;
    /// <summary>
    /// Stick currently flying toward a grabbed clasp; ThrowRope draws the rope to it and clears it
    /// once the stick object goes inactive.
    /// </summary>
    private StickController     _refStick;
    /// <summary>
    /// Last hazard or enemy touched; TakeDamage (on a fatal hit) and Revive switch on its tag, so
    /// each trigger branch sets it before calling TakeDamage.
    /// </summary>
    private GameObject          _refEnemyTarget;
    private LineRenderer        _refRope;
    private AudioController     _refAudio;
    /// <summary>
    /// Pool lookup taken from ObjectPoolManager in Start; GetStaff calls it to get a free stick.
    /// </summary>
    private Delegates.FindDeactiveObject _delGiveStick;
    public Configurables        _config;

    private RaycastHit2D        _attackHitInfo;
    private RaycastHit2D        _groundHitInfo;
    private int _curHp;
    private SpriteRenderer PlayerSprite;
    private Transform Bub;

    [HideInInspector]
    public CameraController CamController;

    /// <summary>
    /// Public backing field; writing it directly skips the ChangePlayerState event, which only the
    /// _curState setter raises.
    /// </summary>
    public  status      _state;
    private status      _curState
    {
        get
        {
            return _state;

        }
        set
        {
            // Assigning the current state again raises nothing. Because _state starts as Idle, the
            // assignment in Awake is a no-op and raises no event; the first real change does, and
            // it needs a subscriber then, since the event is invoked directly.
            if(_state != value)
            {
                _state = value;
                ChangePlayerState(value);
            }
        }
    }

    /// <summary>
    /// Target rotation: a ramp's rotation while touching one, identity otherwise; Update eases the
    /// body toward it.
    /// </summary>
    private Quaternion  _direction = Quaternion.identity;


    private void Awake()
    {
        instanc = this;

        // Child indices 6 and 7 depend on the prefab's hierarchy order; moving children changes
        // which objects FadeChancSprite fades.
        PlayerSprite = transform.GetChild(6).GetComponent<SpriteRenderer>();
        Bub = transform.GetChild(7);
        _refRigidbody = GetComponent<Rigidbody2D>();
        _refAnimator = GetComponent<Animator>();
        _refPowerup = GetComponent<PowerupController>();
        _config = Configurables.Instance;
        _refCamera = Camera.main;
        _refAudio = GameObject.FindWithTag("AudioController").GetComponent<AudioController>();
        _refRope = GameObject.FindWithTag("Rope").GetComponent<LineRenderer>();

        // Starting kinematic and Idle makes InBadState true, so input, Update logic and trigger
        // handling stay off until Setup or Play turns physics back on.
        _refRigidbody.isKinematic = true;
        _curState = status.Idle;
        _curHp = _config.GetMaxHeartToInt();


        // Gives ChangeHealth a subscriber, so the direct calls in TakeDamage and Revive reach
        // SetHp.
        ChangeHealth += SetHp;

    }
    
    private void Start()    
    {
        // Needs an InputManager and an ObjectPoolManager in the scene; FindObjectOfType returns
        // null otherwise and the next lines would throw.
        InputManager _refInput = FindObjectOfType<InputManager>();
        _refInput.TapToAttack += TakeAttack;
        _refInput.JumpButton += CheckAreaToJump;
        _delGiveStick = FindObjectOfType<ObjectPoolManager>().GetFreeUnitFromList;
        // Runs for the object's lifetime and is the only place that writes the state into the
        // animator.
        StartCoroutine(AnimationUpdate());
        _refRope.enabled = false;
    }

    /// <summary>
    /// Calls SetHp directly, so other ChangeHealth listeners are not told, but the revive particle
    /// and the 3-second blink still start.
    /// </summary>
    public void AddHeart(int value)
    {
        SetHp(value);
    }
    public int ReturnCurHb()
    {
        return _curHp;
    }

    public void SetIdel()
    {
        _refRigidbody.isKinematic = true;
        _curState = status.Idle;
    }

    /// <summary>
    /// Also makes the body kinematic, so InBadState stays true and input is still ignored until
    /// Play or Setup clears isKinematic.
    /// </summary>
    public void SetRun()
    {
        _refRigidbody.isKinematic = true;
        _curState = status.Run;
    }

    private void Update()
    {

        //for prevent bug
        if (InBadState() || InFloatState())
            return;


        if (Input.GetKeyDown(KeyCode.Space))
        {
            CheckAreaToJump();
        }

        // Lerp never quite reaches the target, so within 5 degrees it snaps. At 60 fps with
        // RotationSpeed 5, t is about 0.083, closing roughly 8% of the remaining angle each frame.
        if (transform.rotation != _direction)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, _direction, Time.deltaTime * RotationSpeed);
            if (Quaternion.Angle(transform.rotation, _direction) < 5)
                transform.rotation = _direction;
        }


        //check out of range

        if (_curState != status.Dead)
        {
            // Viewport y of -1 lies one viewport height below the bottom edge; the player must
            // drop a further 15 world units below that before the game-over panel opens.
            if (transform.position.y < Camera.main.GetComponent<Camera>().ViewportToWorldPoint(Vector2.down).y - 15)
            {
                ResultPanel.transform.parent.gameObject.SetActive(true);
                ResultPanel.SetActive(true);
                ResultPanel.transform.parent.GetComponent<ResultMenu>().MakeMessage(MessageType2.GameOver);
                ChangeSpeed(0, true);
                _refRigidbody.velocity = Vector2.zero;
                // Setting Dead makes the outer check false, so the panel and the zero-speed
                // message happen once.
                _curState = status.Dead;
            }
        }
    }

    private void FixedUpdate()
    {
        //cheak on the ground
        _groundHitInfo = Physics2D.Raycast(transform.position, Vector2.down, DistanceFromGround, GroundLayer);
        // This first switch runs before the state guard, so even mid-jump a trigger platform under
        // the player within DistanceFromGround is made solid. A destructible one also starts its
        // LifeTimer, and only once, because isTrigger is cleared at the same time.
        if (_groundHitInfo)
        {
            switch (_groundHitInfo.collider.tag)
            {
                case "Platform":
                    if (_groundHitInfo.collider.isTrigger)
                    {
                        _groundHitInfo.collider.isTrigger = false;
                    }
                    break;
                case "Destructible":
                    if (_groundHitInfo.collider.isTrigger)
                    {
                        _groundHitInfo.collider.isTrigger = false;
                        _groundHitInfo.collider.GetComponentInParent<ObjectController>().LifeTimer();
                    }
                    break;
                default:
                    break;
            }

            // A jump ends here only after AnimationUpdate has turned it into Fall (velocity y
            // below -2); then ground contact below sets Run.
            if (_curState == status.Jump || InBadState() || InFloatState())
                return;
            // Any of these four tags means landing; other colliders on GroundLayer leave the state
            // as it is.
            switch (_groundHitInfo.collider.tag)
            {
                case "BoxCollider":

                    _curState = status.Run;
                    break;
                case "LineCollider":

                    _curState = status.Run;
                    break;
                case "Platform":

                    _curState = status.Run;
                    break;
                case "Destructible":
                   _curState = status.Run;
                    break;
                default:
                   
                    break;
            }


        }
    }

    #region Functions

    private IEnumerator AnimationUpdate()
    {
        while (true)
        {
            // Dead freezes the state. Throw and Hook hand each frame to the rope logic, and any
            // other state falls through to the fall check.
            if (_curState == status.Dead)
            {

            }
            else if (_curState == status.Throw)
                ThrowRope();
            else if (_curState == status.Hook)
                Hook();
            else if (_refRigidbody.velocity.y < -2)
            {
                // Scoot is chosen only when the body is still rotated and the ramp target
                // quaternion has negative w; otherwise descent faster than 2 units per second
                // becomes Fall.
                if (transform.rotation != Quaternion.identity && _direction.w < 0)
                    _curState = status.Scoot;
                else
                    _curState = status.Fall;
            }

            _refAnimator.SetInteger("State", (int)_state);
            yield return new WaitForEndOfFrame();
        }
    }
    
    private void CheckAreaToJump()
    {
        if (InBadState() || InFloatState())
            return;
        // With ground within reach the input jumps; in the air the same input forces a fall at
        // FallSpeed.
        if (Physics2D.Raycast(transform.position, Vector2.down, DistanceFromGround, GroundLayer))
        {
            Jump(JumpPower);
        }
        else
        {
            Fall();
        }
    }

    private void TakeAttack(Vector2 TouchPos)
    {

        //cheack to bug
        if (InBadState() || InFloatState())
            return;

        // Converts the screen touch to a ray and takes the first collider on AllTouchableLayer
        // within 100 units.
        Ray target = _refCamera.ScreenPointToRay(TouchPos);
        _attackHitInfo = Physics2D.GetRayIntersection(target, 100, AllTouchableLayer);

        if (_attackHitInfo.collider != null)
        {
            DetectingTarget(_attackHitInfo.collider);
        }
    }

    private void DetectingTarget(Collider2D Target)
    {
        // A clasp grab only starts if the clasp reports itself active. It switches to Throw and
        // aims a pooled stick at the clasp; AnimationUpdate then drives ThrowRope every frame.
        if (Target.tag == "Clasp")
        {
            ClaspController Item = Target.GetComponentInParent<ClaspController>();
            if (Item.GetActive())
            {
                _curState = status.Throw;
                _refRope.enabled = true;
                _refStick = GetStaff();
                _refStick.SetTarget(Target.transform, StickSpeed);
                _refClasp = Item;
                _refClasp.Grab();
                _refAnimator.SetTrigger("Attack");
                _refAudio.EffectList.Clasp_Jump.Play();
            }
           
        }
        else
            switch (Target.transform.parent.tag)
            {
                case "Mushroom":
                    Shoot(Target.GetComponentInParent<EnemyController>(), false);
                    break;
                case "Movable":
                    Target.GetComponentInParent<ObjectController>().Action();
                    break;
                case "Saw":
                    Shoot(Target.GetComponentInParent<EnemyController>(), false);
                    break;
                default:
                    ThrowStick(Target.GetComponentInParent<EnemyController>());
                    Shooting();
                    break;
            }
    }

    private void Shoot(EnemyController Target)
    {
        _refAnimator.SetTrigger("Attack");
        Target.Shot();
    }
    /// <summary>
    /// Shoot without animation when PlayAnimation is false, as the tap path uses for Mushroom and
    /// Saw.
    /// </summary>
    private void Shoot(EnemyController Target,bool PlayAnimation)
    {
        Target.Shot();
        if (PlayAnimation)
        {
            _refAnimator.SetTrigger("Attack");
        }
    }
    /// <summary>
    /// Shield enemies are finished with OneShot instead of Shot.
    /// </summary>
    private void Shoot(ShieldEnemyController Target)
    {
        _refAnimator.SetTrigger("Attack");
        Target.OneShot();
    }
    private void ThrowStick(EnemyController Target)
    {
        // Each throw costs one stick from the config and counts one toward TotalBreakStick.
        if (_config.GetStick() > 0)
        {
                _refAudio.EffectList.Stick_Shoot.Play();

                _config.TakeStick(1);
                _config.AddToPlayerStatus(PlayerStatusModel.TotalBreakStick, 1);
                // This local hides the _refStick field, so a thrown attack stick never disturbs a
                // clasp throw in progress.
                StickController _refStick = GetStaff();
                _refStick.SetTarget(Target, StickSpeed);

                _refAnimator.SetTrigger("Attack");

        }
        else
        {
            // With no sticks left, the empty notice plays at most once per 1.5 seconds; NullChoob
            // clears the flag.
            if(is_choob_text_on == false)
            {
                ChoobIsNull.SetTrigger("play");
                is_choob_text_on = true;
                StartCoroutine(NullChoob());
            }


        }

    }
    public Animator ChoobIsNull;
    bool is_choob_text_on = false;
    IEnumerator NullChoob()
    {
        yield return new WaitForSeconds(1.5f);
        is_choob_text_on = false;
    }


    private void Jump(float Power,bool ChangingState=true)
    {
        // Replaces the whole velocity, so x becomes 0. Passing ChangingState false lets a death
        // bounce happen without a Jump state change before Dead is set.
        _refRigidbody.velocity = Vector2.up * Power;
        if (ChangingState)
        {
            _curState = status.Jump;
        }
    }

    private void Fall()
    {
        _refRigidbody.velocity = Vector2.down * FallSpeed;
        _curState = status.Fall;
    }

    private void Hook()
    {
        // Keeps the rope between the character and the clasp while rising; once vertical velocity
        // reaches zero or below, the rope hides and the state becomes Fall.
        _refRope.SetPosition(0,CenterOfCharacter.position);
        _refRope.SetPosition(1, _refClasp.GetPosition());
        if (_refRigidbody.velocity.y <= 0)
        {
            _curState = status.Fall;
            _refRope.enabled = false;
        }
    }
    private void ThrowRope()
    {

        // The rope follows the stick while it flies. When the stick object goes inactive, the
        // clasp's speed takes over: a speed of (6, 20) gives vertical velocity 20 and
        // ChangeSpeed(6, false), and the state moves to Hook.
        if (_refStick.gameObject.activeSelf)
        {
            _refRope.SetPosition(0, CenterOfCharacter.position);
            _refRope.SetPosition(1, _refStick.GetPostion());
        }
        else
        {
            _refStick = null;
            _curState = status.Hook;
            _refRigidbody.velocity = Vector2.up * _refClasp.GetSpeed().y;
            ChangeSpeed(_refClasp.GetSpeed().x,false);
        }
    }

    #endregion

    #region Actions

    /// <summary>
    /// Returns true when the player is still alive or the hit was absorbed, and false only when
    /// this hit killed them.
    /// </summary>
    private bool TakeDamage()
    {

        // While the post-hit blink runs, hits are ignored entirely, so one contact cannot cost
        // several hearts.
        if (keepAlive)
            return true;

        if (_refRope.enabled)
            _refRope.enabled = false;


        // An active protection powerup absorbs the hit before any health is lost.
        if (_refPowerup.IsProtectedPowerUpActive())
        {
            _refPowerup.TakeDamage();
            return true;
        }

        // Goes through SetHp, which also starts the 3-second invulnerable blink. For example, with
        // 1 heart left this takes _curHp to 0 and the branch below sets Dead.
        ChangeHealth(-1);
        _refAudio.PlayDialog(DamageDialog.GetDialog());


        if (_curHp < 1)
        {
            _refRigidbody.velocity = Vector2.zero;
            // DeadArea and Saw give a death bounce of JumpPower * DeadJumpFactor and report -0.5
            // speed; enemy contacts stop both speed and velocity. This branch dereferences
            // _refEnemyTarget, so it must be set.
            switch (_refEnemyTarget.tag)
            {
                case "DeadArea":
                    Jump(JumpPower * DeadJumpFactor, false);
                    ChangeSpeed(-0.5f, false);
                    
                    break;
                case "Wolf_Type_1":
                    ChangeSpeed(0, false);
                    _refRigidbody.velocity = Vector2.zero;
                    break;
                case "Wolf_Type_2":
                    ChangeSpeed(0, false);
                    _refRigidbody.velocity = Vector2.zero;
                    break;
                case "Wolf_Type_3":
                    ChangeSpeed(0, false);
                    _refRigidbody.velocity = Vector2.zero;
                    break;
                case "Axe":
                    ChangeSpeed(0, false);
                    _refRigidbody.velocity = Vector2.zero;
                    break;
                case "Squirrel":
                    ChangeSpeed(0, false);
                    _refRigidbody.velocity = Vector2.zero;
                    break;
                case "Mushroom":
                    ChangeSpeed(0, false);
                    _refRigidbody.velocity = Vector2.zero;
                    break;
                case "Saw":
                    Jump(JumpPower * DeadJumpFactor, false);
                    ChangeSpeed(-0.5f, false);
                    break;
                default:
                    break;
            }
                _curState = status.Dead;
            return false; 
        }
        else
        {
            // Survived hits only play the damage particle; the caller decides whether to shoot or
            // bounce.
            DamageEffect.TakeManualParticle();

            return true;

        }
    }


    /// <summary>
    /// Dialog plays only when CrushDialogs.PlayNow allows it; the enemy is crushed and the player
    /// bounces with a normal jump, entering Jump.
    /// </summary>
    private void Crush(EnemyController Target)
    {
        if (CrushDialogs.PlayNow())
        {
            _refAudio.PlaySideDialog(CrushDialogs.Dialogs.GetDialog());
        }
        Target.Crush();
        Jump(JumpPower);
    }

    private StickController GetStaff()
    {
        // Takes a free "Stick" object from the pool and places it at CenterOfCharacter before it
        // is aimed.
        StickController stick= _delGiveStick("Stick", false).GetComponent<StickController>();

        stick.transform.position = CenterOfCharacter.position;
        return stick;
    }

    public void DieAnimationFinish()
    {
        if (_curState == status.Dead)
        {
            ChangeSpeed(0, false);
        }
    }

    /// <summary>
    /// True when dead, idle, or kinematic; Pause, SetIdel and SetRun all make the body kinematic,
    /// which blocks Update, input and triggers.
    /// </summary>
    private bool InBadState()
    {
        //if player die or just playing animation

        if(_curState == status.Dead || _curState==status.Idle)
            return true;
        //if player in the board
        if (_refRigidbody.isKinematic)
            return true;
        return false;
    }
    private bool InFloatState()
    {

        // Throw and Hook are rope states; jump, attack input and some damage checks are skipped
        // during them.
        if (_curState == status.Throw || _curState == status.Hook)
            return true;
        return false;
    }

    public void Revive()
    {
        // Uses the hazard that caused the death. Hazards resume falling and an axe resumes
        // running. Enemies resume running and the enemy is shot; speed is reported as -0.5, or
        // +0.5 for Mushroom. An unmatched tag leaves the state as it was.
        switch (_refEnemyTarget.tag)
        {
            case "DeadArea":
                _curState = status.Fall;
                break;
            case "Saw":
                _curState = status.Fall;
                break;
            case "Axe":
                _curState = status.Run;
                break;
            case "Wolf_Type_1":
                _curState = status.Run;
                Shoot(_refEnemyTarget.GetComponent<EnemyController>());
                ChangeSpeed(-0.5f, false);
                break;
                      
            case "Wolf_Type_2":
                _curState = status.Run;
                Shoot(_refEnemyTarget.GetComponent<ShieldEnemyController>());
                ChangeSpeed(-0.5f, false);
                break;
            case "Wolf_Type_3":
                _curState = status.Run;
                Shoot(_refEnemyTarget.GetComponent<EnemyController>());
                ChangeSpeed(-0.5f, false);
                break;
            case "Squirrel":
                _curState = status.Run;
                Shoot(_refEnemyTarget.GetComponent<EnemyController>());
                ChangeSpeed(-0.5f, false);
                break;
            case "Mushroom":
                _curState = status.Run;
                Shoot(_refEnemyTarget.GetComponent<EnemyController>());
                ChangeSpeed(0.5f, false);
                break;
                

            default:
                break;
        }

        _refPowerup.TakeReviveShield();

        // Zeroing first makes health exactly the maximum after the event: with a maximum of 3, 0 +
        // 3 = 3, whatever negative value it had.
        _curHp = 0;
        ChangeHealth(_config.GetMaxHeartToInt());
    }

    public void Pause()
    {
        // Zeroing velocity and going kinematic makes InBadState true, so the character freezes and
        // ignores input until Play or Setup.
        _refRigidbody.velocity = Vector3.zero;
        _refRigidbody.isKinematic = true;
    }

    /// <summary>
    /// Restores physics without touching the state.
    /// </summary>
    public void Play()
    {
        _refRigidbody.isKinematic = false;
    }

    public void Setup()
    {
        _refRigidbody.isKinematic = false;
        _curState = status.Run;
    }

    public void GameOver()
    {
        _refAnimator.SetTrigger("GameOver");
    }
    /// <summary>
    /// Set by SetHp and cleared when the Transparent coroutine ends; while true TakeDamage returns
    /// early.
    /// </summary>
    public bool keepAlive = false;
    public GameObject ResultPanel;
    private void SetHp(int Value)
    {
        // Value is a delta, negative for damage. Every call, healing included, plays the revive
        // particle and starts a 3-second blink with keepAlive set.
        _curHp += Value;
        keepAlive = true;
            call_disableRevivParticel();
            StartCoroutine(Transparent(3));
    }



   

    public void SetSpeed(float Factor)
    {
        ChangeSpeed(Factor,false);
    }

    /// <summary>
    /// Plays the coin sound, then raises CoinCollected with the amount; OnTriggerEnter2D passes 1
    /// per coin.
    /// </summary>
    public void CoinCollecte(int Value)
    {
        _refAudio.EffectList.CollectingCoin();
        CoinCollected(Value);
    }

    public void SetAnimationMode(string Name,bool Value)
    {
        _refAnimator.SetBool(Name, Value);
    }

    public int GetHp()
    {
        return _curHp;
    }

    #endregion
    public ParticleSystem Boostthund;
    public ParticleSystem Dirty;

    /// <summary>
    /// Triggers are ignored while idle, dead or kinematic.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D Other)
    {
        //for bug 
        if (InBadState())
            return;
        if (Other.CompareTag("Coin"))
        {
            CoinCollecte(1);
        }else if (Other.CompareTag("DeadArea"))
        {
            _refEnemyTarget = Other.gameObject;
            _curState = status.Fall;


            // During a rope state TakeDamage is not called at all, so the player loses no health
            // and does not bounce.
            if (!InFloatState() && TakeDamage())
            {
                Jump(JumpPower * DeadJumpFactor);
            }
        }else if (Other.CompareTag("Saw"))
        {
            _refEnemyTarget = Other.gameObject;
            _curState = status.Fall;

            // A saw damages even in rope states; on survival the player bounces, and on death the
            // saw is shot.
            if (TakeDamage())
                Jump(JumpPower * DeadJumpFactor);
            else
                Shoot(Other.GetComponent<EnemyController>());
        }else if (Other.CompareTag("Wolf_Type_1"))
        {

            _refAudio.EffectList.CollectingCoin();

            _refEnemyTarget = Other.gameObject;
            // Crush needs the player more than 0.8 above the enemy: enemy y 2.0 and player y 3.0
            // gives 2.8 < 3.0, a crush; player y 2.5 takes damage instead.
            if (Other.transform.position.y+0.8f < transform.position.y)
            {
                Crush(Other.GetComponent<EnemyController>());
            }
            else
            {
                if (TakeDamage())
                {
                    Shoot(Other.GetComponent<EnemyController>());
                }
            }
        }
        else if (Other.CompareTag("Wolf_Type_2"))
        {
            _refAudio.EffectList.CollectingCoin();



            _refEnemyTarget = Other.gameObject;
            if (Other.transform.position.y + 0.8f < transform.position.y)
            {
                Crush(Other.GetComponent<EnemyController>());
            }
            else
            {
                if (TakeDamage())
                {
                    // The shield wolf is finished with OneShot after a survived hit, though a
                    // crush uses its EnemyController.
                    Shoot(Other.GetComponent<ShieldEnemyController>());
                }
            }

        }
        else if (Other.CompareTag("Wolf_Type_3"))
        {

            _refAudio.EffectList.CollectingCoin();

            _refEnemyTarget = Other.gameObject;
            if (Other.transform.position.y + 0.8f < transform.position.y)
            {
                Crush(Other.GetComponent<EnemyController>());
            }
            else
            {
                if (TakeDamage())
                {
                    Shoot(Other.GetComponent<EnemyController>());
                }
            }
        }
        else if (Other.CompareTag("Axe"))
        {

            _refEnemyTarget = Other.gameObject;
            // Being above the axe at all, with no offset, means jumping over it; the axe is
            // dismissed in both cases.
            if (Other.transform.position.y <  transform.position.y)
            {
                Jump(JumpPower);
            }else
            {
                if (!InFloatState() && TakeDamage())
                {
                    _refAnimator.SetTrigger("Attack");
                }
            }
            Other.GetComponent<BulletController>().Dismiss();

        }
        else if (Other.CompareTag("Squirrel"))
        {
            _refAudio.EffectList.CollectingCoin();

            _refEnemyTarget = Other.gameObject;
            // Squirrels are crushed on any height advantage, unlike the 0.8 margin for wolves.
            if (Other.transform.position.y < transform.position.y)
            {
                Crush(Other.GetComponent<EnemyController>());
            }
            else
            {
                if (!InFloatState() && TakeDamage())
                {
                    Shoot(Other.GetComponent<EnemyController>());
                }
            }
        }
        else if (Other.CompareTag("Mushroom"))
        {

            _refEnemyTarget = Other.gameObject;
            if (TakeDamage())
            {
                Shoot(Other.GetComponent<EnemyController>());
            }
        }
        else if (Other.CompareTag("Spring"))
        {
            ObjectController Item= Other.GetComponent<ObjectController>();
            Item.Action();
            if(SpringDialogs.PlayNow())
                _refAudio.PlaySideDialog(SpringDialogs.Dialogs.GetDialog());

            // effect
            _refAudio.EffectList.Spring_Jump.Play();

            // The spring's speed y becomes the jump velocity and its x goes out through
            // ChangeSpeed; Jump also leaves any rope state by setting Jump.
            Jump(Item.GetSpeed().y);
            ChangeSpeed(Item.GetSpeed().x, false);

            if (_refRope.enabled)
                _refRope.enabled = false;
        }
        else if (Other.CompareTag("Ramp"))
        {
            // Update eases the body toward this rotation until the ramp trigger is left.
            _direction = Other.transform.rotation;
        }

    }

    private void OnTriggerExit2D(Collider2D Other)
    {
        if (Other.CompareTag("Ramp"))
        {
            // Leaving a ramp makes Update ease the body back to upright.
            _direction = Quaternion.identity;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
    }


    /////////////////////////////////////
    ///Particel
    ////////////////////////////////////
    public void Call_in_another_class(float time)
    {
        // Unlike SetHp this does not set keepAlive, but the coroutine still clears it when done.
        StartCoroutine(Transparent(time));
    }

    IEnumerator Transparent(float time) // Make an opportunity about 3 seconds space if you touched Enemy
    {
        // Uses child 0's sprite, which can differ from PlayerSprite at child 6.
        SpriteRenderer spriteR = transform.GetChild(0).GetComponent<SpriteRenderer>();  //found Player Sprite

        WaitForEndOfFrame waite = new WaitForEndOfFrame();

        // Alpha starts at 0.95 and moves 0.04 per frame, reversing at or beyond 1 and 0.27, so one
        // downward sweep takes about 17 frames. The timer counts real seconds, so the number of
        // pulses depends on frame rate.
        int sign = -1;

        spriteR.color = new Color(spriteR.color.r, spriteR.color.g, spriteR.color.b, 0.95f);    //change color of player Sprite


        while (time > 0)
        {
            if (spriteR.color.a >= 1f)
            {
                sign = sign * -1;
            }
            else if (spriteR.color.a <= 0.27f)
            {
                sign = sign * -1;
            }
            spriteR.color += new Color(0, 0, 0, sign * 0.04f);      // add sign * 0.04f to alpha each frame

            time -= Time.deltaTime;
            yield return waite;
        }

        // Ends invulnerability and restores full opacity.
        keepAlive = false;

        spriteR.color = new Color(spriteR.color.r, spriteR.color.g, spriteR.color.b, 1f);  // return player sprite to first



    }

    public void call_disableRevivParticel() //  for Revive Powerup
    {
        // Child index 4 must hold the particle system; it plays for 2 seconds, then
        // disableRevivParticel stops it.
        transform.GetChild(4).GetComponent<ParticleSystem>().Play();

        StartCoroutine(disableRevivParticel());
    }

    IEnumerator disableRevivParticel()
    {

        yield return new WaitForSeconds(2);

        transform.GetChild(4).GetComponent<ParticleSystem>().Stop();
    }





    /// <summary>
    /// Waits 1 second, then lowers alpha by 3 per second on both sprites; from full alpha that
    /// takes about a third of a second. The loop only watches PlayerSprite's alpha.
    /// </summary>
    public IEnumerator FadeChancSprite()
    {
        yield return new WaitForSeconds(1);

        WaitForEndOfFrame wait = new WaitForEndOfFrame();


        while (PlayerSprite.color.a > 0f)
        {
            PlayerSprite.color -= new Color(0, 0, 0, 3) * Time.deltaTime;
            Bub.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 3) * Time.deltaTime;
            yield return wait;
        }
        // Adds 1 back to Bub's alpha before hiding it, so it is visible again when reactivated.
        Bub.GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 1);
        Bub.gameObject.SetActive(false);
        PlayerSprite.gameObject.SetActive(false);
    }
}
