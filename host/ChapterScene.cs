// The chapter scenes (Chapter_Number_One and every other scene of ChapterProperty): what Unity's
// scene file holds for a run (objects, the game's components, inspector values, pool prefabs, chunk
// layouts, animation events), built in code. Art is blank named placeholders.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;
using Kit = Host.Build;

namespace Host
{
    /// <summary>
    /// Builds a whole chapter scene in code, each section a static method that makes its objects
    /// and fills the fields that the game's components read.
    /// </summary>
    public static class ChapterScene
    {
        // The physics layers of the scene.
        const int GroundLayer = 8, EnemyLayer = 9, TouchLayer = 10, CollectibleLayer = 11;

        /// <summary>
        /// Time argument for the mushroom's intro-clip event; it is used only there, and the
        /// shooter passes its own 0.3.
        /// </summary>
        const float ClipLength = 0.5f;

        /// <summary>
        /// Builds the scene as Unity loads one: under one root that stays off until every field is
        /// set, then switched on, so that each Awake finds the others. The loading system, audio and
        /// shop come from the menu when it ran first, else they are made here as the menu makes them.
        /// </summary>
        public static void Build()
        {
            // Must run first: the lookup below uses FindObjectOfType, which finds only active
            // objects, and KeepAcrossLoads switches on any loading root it makes before returning.
            MenuScene.KeepAcrossLoads();
            // The audio object is tagged so that lookups by the "AudioController" tag find it,
            // whether it came from the menu or was made just above.
            UnityEngine.Object.FindObjectOfType<AudioController>().gameObject.tag = "AudioController";

            // The root starts inactive, so no component below it gets Awake until the
            // SetActive(true) at the end, when every field is filled.
            GameObject scene = Kit.Root("Chapter");
            Transform s = scene.transform;
            // The ad plugin sits on its own object under a "Services" holder, apart from the game
            // objects.
            Kit.Go("TapsellPlugin", Kit.Go("Services", s).transform, typeof(TapsellPlugin));
            // The camera is made before the rig, which adds CameraController to this same object
            // and points it at the player.
            GameObject cameraObject = Camera(s);
            Transform g = Kit.Go("Game", s).transform;
            GameManager manager = Kit.Add<GameManager>("GameManager", g);
            // The achievement notice is an Animator on its own child of "Game", handed straight to
            // the manager.
            manager.AchiveNotify = Kit.Add<Animator>("AchiveNotify", g);
            InputManager input = Kit.Add<InputManager>("InputManager", g);
            PlayerController player = Player(g);
            // The pool must exist before DevTools, which copies prefabs out of its lists by index.
            ObjectPoolManager pool = Pool(g);
            ChunkGenerator generator = Generator(g);
            CameraRig(cameraObject, g, player);
            // Scenery does not read the generator; only the camera object is wired there, for the
            // background to follow.
            Scenery(g, generator, cameraObject);

            // The GUI goes under its own "Canvas" object; the input manager is passed so the jump
            // button can call it.
            GUIController gui = Gui(Kit.Go("Canvas", s).transform, input, player);
            // Two levels: gui.ResultPanel is the ResultMenu component, and its ResultPanel is the
            // result page object, so this must come after Gui has built it.
            player.ResultPanel = gui.ResultPanel.ResultPanel;
            DevTools(s, pool);

            // Switching the root on runs every Awake at once, with all the references made above
            // already in place.
            scene.SetActive(true);
        }

        #region World

        static GameObject Camera(Transform parent)
        {
            // The "MainCamera" tag lets Camera.main find this camera.
            GameObject go = Kit.Go("Main Camera", parent);
            go.tag = "MainCamera";
            // z -10 puts the camera in front of the sprites at z 0; the start x 8 and y 3.5 frame
            // the ground near the hero.
            go.transform.position = new Vector3(8f, 3.5f, -10f);
            // orthographicSize is half the view height in world units when the camera is
            // orthographic, so 7 would show 14 units top to bottom.
            go.AddComponent<Camera>().orthographicSize = 7f;
            // The 2D camera package's main component, with its camera-window extension on the same
            // object.
            go.AddComponent<ProCamera2D>();
            go.AddComponent<ProCamera2DCameraWindow>();
            return go;
        }

        static void CameraRig(GameObject cameraRoot, Transform parent, PlayerController player)
        {
            // The target the camera follows is a separate object with a child "Node". SmoothTime
            // 0.3 s and a cap of 20 units a second set how it eases.
            CameraTarget target = Kit.Add<CameraTarget>("CameraTarget", parent);
            Kit.Go("Node", target.transform);
            target.SmoothTime = 0.3f;
            target.SmoothMaxSpeed = 20f;
            // The controller lives on the camera object and links the player and the target; the
            // camera itself is passed in from Camera above.
            CameraController controller = cameraRoot.AddComponent<CameraController>();
            controller.Player = player;
            controller.CameraTarget = target;
        }

        /// <summary>The hero: body, box, animator, power-ups, and its children by the indexes the code reads.</summary>
        static PlayerController Player(Transform parent)
        {
            GameObject go = Kit.Go("Player", parent);
            go.tag = "Player";
            // The 1×2 box is centred on the pivot, so y 1.05 puts its bottom at 0.05, just above
            // the ground top at y 0 that every layout uses.
            go.transform.position = new Vector3(0f, 1.05f, 0f);
            // gravityScale 4 makes the hero fall four times as fast as default gravity.
            go.AddComponent<Rigidbody2D>().gravityScale = 4f;
            go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
            Animator animator = go.AddComponent<Animator>();
            PowerupController powerup = go.AddComponent<PowerupController>();
            PlayerController player = go.AddComponent<PlayerController>();
            Transform t = go.transform;

            // The trailing numbers are the child indexes. Children added later in this method
            // (NoStick and the three power-up particles) get index 8 and up, so 0–7 stay put.
            Kit.Go("Sprite", t).AddComponent<SpriteRenderer>();                         // 0
            player.CenterOfCharacter = Kit.Go("Center", t).transform;                    // 1
            GameObject damage = Kit.Go("DamageEffect", t);                              // 2
            damage.AddComponent<ParticleSystem>();
            player.DamageEffect = damage.AddComponent<ParticleController>();
            // The damage effect starts inactive and is not shown until something switches it on.
            damage.SetActive(false);
            player.Boostthund = Kit.Add<ParticleSystem>("Boostthund", t);                // 3
            Kit.Add<ParticleSystem>("ReviveParticle", t);                                // 4
            player.Dirty = Kit.Add<ParticleSystem>("Dirty", t);                          // 5
            Kit.Go("PlayerSprite", t).AddComponent<SpriteRenderer>();                   // 6
            Kit.Go("Bub", t).AddComponent<SpriteRenderer>();                            // 7
            // The center point sits half a unit above the pivot, at body height 1.55 given the
            // start y of 1.05.
            player.CenterOfCharacter.localPosition = new Vector3(0f, 0.5f, 0f);

            // Layer masks are bit fields: 1 << 8 = 256 selects only the ground layer, and 1 << 10
            // = 1024 only the touch layer. Both touch masks get that same 1024.
            player.GroundLayer = 1 << GroundLayer;
            player.InteractiveLayer = 1 << TouchLayer;
            player.AllTouchableLayer = 1 << TouchLayer;
            // Kit.Dialogs reads start/end pairs, so (13, 14) is one line from second 13 to second
            // 14 of the dialog clip.
            player.DamageDialog = Kit.Dialogs(13f, 14f);
            // Each RandomDialogs holds a 50 percent chance and a one-line clip range, one second
            // long.
            player.CrushDialogs = new RandomDialogs { ChancePercent = 50, Dialogs = Kit.Dialogs(14f, 15f) };
            player.SpringDialogs = new RandomDialogs { ChancePercent = 50, Dialogs = Kit.Dialogs(15f, 16f) };
            player.ChoobIsNull = Kit.Add<Animator>("NoStick", t);
            // Ties DieAnimationFinish to the animator's "State" parameter taking the Dead value,
            // with a time of 1; the enum is cast to int for the call.
            animator.OnParameter("State", (int)PlayerController.status.Dead, 1f, player.DieAnimationFinish);

            // The bolt mask matches the touch layer (1024) and the collectible mask matches layer
            // 11 (2048), the layer Coin gives coins.
            powerup.BoltLayer = 1 << TouchLayer;
            powerup.Collectible = 1 << CollectibleLayer;
            // A 12×5 area for the power-up controller's checks.
            powerup.CheckArea = new Vector2(12f, 5f);
            // Each power-up gets a one-element particle array. These are children 8 to 10 of the
            // hero, after the indexed ones.
            powerup.ReviveShieldParticles = new[] { Kit.Add<ParticleSystem>("ReviveShield", t) };
            powerup.ShieldParticles = new[] { Kit.Add<ParticleSystem>("Shield", t) };
            powerup.MagnetParticles = new[] { Kit.Add<ParticleSystem>("Magnet", t) };
            powerup.BoltDialogs = new RandomDialogs { ChancePercent = 50, Dialogs = Kit.Dialogs(16f, 17f) };
            powerup.DunkyDialogs = new RandomDialogs { ChancePercent = 50, Dialogs = Kit.Dialogs(17f, 18f) };

            // The rope is a sibling of the player under "Game", not its child, so it does not
            // shift the hero's child indexes. It is found by its "Rope" tag.
            GameObject rope = Kit.Go("Rope", parent);
            rope.tag = "Rope";
            rope.AddComponent<LineRenderer>();
            return player;
        }

        /// <summary>Chunks start at x -20, three ahead, scrolling at 8 units a second at most.</summary>
        static ChunkGenerator Generator(Transform parent)
        {
            // The start point is a plain object at x -20, handed to the generator inside
            // DefaultValue together with the top speed.
            ChunkGenerator generator = Kit.Add<ChunkGenerator>("ChunkGenerator", parent);
            Transform start = Kit.Go("StartPoint", parent).transform;
            start.position = new Vector3(-20f, 0f, 0f);
            generator.DefaultValue = new ChunkControllerValue { speed = 8f, startPoint = start };
            // At most three chunks live at once, out of the five the pool holds.
            generator.MaxChunkActive = 3;
            generator.ChunkAcceleration = 1f;
            // The layouts are built under "Game" too, in a holder that stays inactive.
            generator.ArrangementList = Layouts(parent);
            return generator;
        }

        static void Scenery(Transform parent, ChunkGenerator generator, GameObject cameraRoot)
        {
            // The background object follows the camera object, so the tree spawner under it moves
            // with the view.
            GameObject back = Kit.Go("Background", parent);
            FollowCamera follow = back.AddComponent<FollowCamera>();
            follow.target = cameraRoot;
            // The tree is a prefab with only a SpriteRenderer. BackgroundGenerator spawns it and
            // picks its look from SpriteList.
            GameObject tree = GameObject.CreatePrefab("Tree");
            tree.AddComponent<SpriteRenderer>();
            BackgroundGenerator background = Kit.Add<BackgroundGenerator>("Trees", back.transform);
            background.transform.localPosition = new Vector3(20f, 0f, 5f);
            // Trees scroll at 0.5 against the chunks' 8, so they drift far slower than the ground.
            background.DefaultValue = new ChunkControllerValue { speed = 0.5f };
            background.BackgroundPrefab = tree;
            background.Boundary = new Vector3(40f, 4f, 4f);
            // Trees come between 4 and 8 seconds apart.
            background.MinDelay = 4f;
            background.MaxDelay = 8f;
            background.SpriteList = new[] { Kit.Sprite("Tree_1"), Kit.Sprite("Tree_2") };
            background.RightToLeft = true;

            WeatherController weather = Kit.Add<WeatherController>("Weather", parent);
            // The ambient clip and the two intro clips are named placeholders with set lengths.
            weather.DefaultAmbient = new AudioClip { name = "Forest_Ambient", length = 30f };
            // Two weathers, rain and snow, each a particle child of the weather object with its
            // own intro sound.
            weather.Weathers = new[]
            {
                new WeatherController.ParticleProperty { WeatherParticle = Kit.Add<ParticleSystem>("Rain", weather.transform), IntroSounde = new AudioClip { name = "Rain", length = 20f } },
                new WeatherController.ParticleProperty { WeatherParticle = Kit.Add<ParticleSystem>("Snow", weather.transform), IntroSounde = new AudioClip { name = "Wind", length = 20f } }
            };
            // Every 20 seconds a weather may start, with a 50 percent chance, and it stays 10
            // seconds.
            weather.RepeatTime = 20f;
            weather.StayTime = 10f;
            weather.PercentChanse = 50f;
        }

        #endregion

        #region Pool

        /// <summary>One prefab per tag that the layouts use, plus the stick, the axe and the effects.</summary>
        static ObjectPoolManager Pool(Transform parent)
        {
            ObjectPoolManager pool = Kit.Add<ObjectPoolManager>("ObjectPoolManager", parent);
            // Order matters: the axe goes into the shooter as its bullet, and the shooter and the
            // shield-break effect both go into the shield enemy, so all three are made first.
            GameObject axe = Axe();
            GameObject shieldBreak = Effect("ShieldBreak");
            GameObject shooter = Shooter(axe);
            // Enough of each enemy for every chunk on screen (the shooters also stand in for broken
            // shields): a unit the pool grows later has no kill counter listening.
            pool.InitEnemyPrefab = new[] { Value(Shield(shooter, shieldBreak), 4), Value(shooter, 8) };
            // An empty list, not null, for the pool's initial objects.
            pool.InitObjPrefab = new ObjectValue[0];
            pool.EnemyObjPrefab = new[] { Value(Wolf(), 4), Value(Squirrel(), 4), Value(Saw(), 4), Value(Mushroom(), 4) };
            // DevTools reads this list by index: [0] Finish, [2] BoxCollider and [10] Coin.
            // Reordering it changes what the chunk maker copies.
            pool.DefaultObjPrefab = new[]
            {
                Value(Plain<StaticObjectController>("Finish", "Finish", 0), 5),
                Value(Visual("Ground"), 5),
                Value(Solid("BoxCollider", 1f, 1f), 10),
                Value(Line(), 4),
                Value(Platform(), 4),
                Value(Destructible(), 4),
                Value(Trigger<ObjectController>("DeadArea", "DeadArea", 0, 1f, 1f), 4),
                Value(Movable(), 4),
                Value(Clasp(), 4),
                Value(Spring(), 4),
                Value(Coin("Coin"), 40),
                Value(Coin("Child"), 4),
                Value(Tutorial(), 4)
            };
            pool.PowerupObjPrefab = new[] { Value(Effect("Bolt"), 6), Value(Stick(), 4) };
            pool.EnemyOtherObjPrefab = new[] { Value(axe, 6), Value(shieldBreak, 4) };
            // Every chunk is one pooled prefab tagged "Chunk", holding a kinematic body and a
            // ChunkController; the layout decides what fills it.
            GameObject chunk = GameObject.CreatePrefab("Chunk");
            chunk.tag = "Chunk";
            chunk.AddComponent<Rigidbody2D>().isKinematic = true;
            chunk.AddComponent<ChunkController>();
            pool.ChunkObjPrefab = Value(chunk, 5);
            return pool;
        }

        static ObjectValue Value(GameObject prefab, int amount)
        {
            // MaxAmount caps how many copies of this prefab the pool keeps.
            return new ObjectValue { Prefab = prefab, MaxAmount = amount };
        }

        static GameObject Prefab(string name, string tag, int layer)
        {
            // Name, tag and layer are set together. Many prefabs here reuse the tag as the name,
            // and layouts refer to prefabs by tag.
            GameObject go = GameObject.CreatePrefab(name);
            go.tag = tag;
            go.layer = layer;
            return go;
        }

        static GameObject Plain<T>(string name, string tag, int layer) where T : Component
        {
            // Adds the single controller T to a fresh prefab, for objects that need nothing else.
            GameObject go = Prefab(name, tag, layer);
            go.AddComponent<T>();
            return go;
        }

        static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
        {
            // The box is sized in local units and scales with the object, so a 1×1 box with a
            // layout scale of 30×2 covers 30×2 world units.
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(w, h);
            box.isTrigger = trigger;
            return box;
        }

        static GameObject Trigger<T>(string name, string tag, int layer, float w, float h) where T : Component
        {
            // A prefab of type T whose only collider is a trigger box of w×h.
            GameObject go = Plain<T>(name, tag, layer);
            Box(go, w, h, true);
            return go;
        }

        static GameObject Visual(string tag)
        {
            // Purely visual: on layer 0 with no collider, its controller holding the
            // SpriteRenderer on the same object.
            GameObject go = Prefab(tag, tag, 0);
            go.AddComponent<VisualObjectController>().Renderer = go.AddComponent<SpriteRenderer>();
            return go;
        }

        /// <summary>Ground: a solid unit box that the layout scales.</summary>
        static GameObject Solid(string tag, float w, float h)
        {
            // Put on layer 8 so the hero's GroundLayer mask (256) matches it.
            GameObject go = Plain<ObjectController>(tag, tag, GroundLayer);
            Box(go, w, h, false);
            return go;
        }

        /// <summary>A line of ground (a bridge) whose edge points the EdgeDetector keeps.</summary>
        static GameObject Line()
        {
            GameObject go = Plain<ObjectController>("LineCollider", "LineCollider", GroundLayer);
            // The edge runs from -0.5 to 0.5. In the Air layout, scale 4 at x 15 makes a bridge
            // from x 13 to x 17.
            go.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
            go.AddComponent<EdgeDetector>();
            return go;
        }

        /// <summary>One-way platform: a trigger until the hero lands on it.</summary>
        static GameObject Platform()
        {
            GameObject go = Prefab("Platform", "Platform", GroundLayer);
            // The platform controller gets the box it made, which starts as a trigger.
            go.AddComponent<PlatformController>().Collider = Box(go, 1f, 1f, true);
            return go;
        }

        static GameObject Destructible()
        {
            GameObject go = Plain<ObjectController>("Destructible", "Destructible", GroundLayer);
            // A trigger box on the ground layer. The layout scales it to 3×0.5 and sets its
            // LifeTime.
            Box(go, 1f, 1f, true);
            return go;
        }

        /// <summary>A log that the hero taps to send it to its station.</summary>
        static GameObject Movable()
        {
            GameObject go = Plain<MovableObjectController>("Movable", "Movable", 0);
            // The log's two boxes sit on children, while the root stays on layer 0: "Block" is
            // solid ground, and the larger "Touch" trigger is on the touch layer the hero's masks
            // select.
            Box(Child(go, "Block", "BoxCollider", GroundLayer), 1f, 1f, false);
            Box(Child(go, "Touch", "Untagged", TouchLayer), 1.5f, 1.5f, true);
            return go;
        }

        static GameObject Clasp()
        {
            // On the touch layer with a 1.5 trigger, so the hero's touch mask finds it. The hook
            // point is the clasp's own transform.
            GameObject go = Prefab("Clasp", "Clasp", TouchLayer);
            Box(go, 1.5f, 1.5f, true);
            ClaspController clasp = go.AddComponent<ClaspController>();
            clasp.MainAnimator = go.AddComponent<Animator>();
            clasp.HookPoint = go.transform;
            return go;
        }

        static GameObject Spring()
        {
            // A flat 1×0.5 trigger; its animator is added afterwards and handed to the
            // SpringController that Trigger put on.
            GameObject go = Trigger<SpringController>("Spring", "Spring", 0, 1f, 0.5f);
            go.GetComponent<SpringController>().MainAnimator = go.AddComponent<Animator>();
            return go;
        }

        static GameObject Coin(string tag)
        {
            // The same coin shape serves two tags, "Coin" and "Child", each a 0.6 trigger on layer
            // 11.
            GameObject go = Trigger<ObjectController>(tag, tag, CollectibleLayer, 0.6f, 0.6f);
            go.AddComponent<SpriteRenderer>();
            return go;
        }

        static GameObject Tutorial()
        {
            // A tall 1×6 trigger, and the controller's Trigger field is that same box.
            GameObject go = Trigger<TutorialTriggerController>("Tutorial", "Tutorial", 0, 1f, 6f);
            go.GetComponent<TutorialTriggerController>().Trigger = go.GetComponent<BoxCollider2D>();
            return go;
        }

        static GameObject Effect(string tag)
        {
            // Effects (bolt, shield break) are a particle system with a ParticleController on a
            // tagged prefab.
            GameObject go = Prefab(tag, tag, 0);
            go.AddComponent<ParticleSystem>();
            go.AddComponent<ParticleController>();
            return go;
        }

        static GameObject Stick()
        {
            // StickController's SetTarget switches the stick on, and it switches itself off on
            // arrival, which hands it back to the pool.
            GameObject go = Prefab("Stick", "Stick", 0);
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<StickController>();
            return go;
        }

        static GameObject Axe()
        {
            // The axe is a small 0.6 trigger with a BulletController, fired by the shooter from
            // its pool.
            GameObject go = Trigger<BulletController>("Axe", "Axe", 0, 0.6f, 0.6f);
            go.AddComponent<SpriteRenderer>();
            return go;
        }

        static GameObject Child(GameObject parent, string name, string tag, int layer)
        {
            // A child object with its own tag and layer, for colliders that must differ from their
            // parent's.
            GameObject go = Kit.Go(name, parent.transform);
            go.tag = tag;
            go.layer = layer;
            return go;
        }

        /// <summary>
        /// An enemy as the code reads one: the tagged body box that touches the hero, a "Touch" box on
        /// the touchable layer under it, a center, and its animator.
        /// </summary>
        static T Enemy<T>(string name, string tag, int bonus) where T : EnemyController
        {
            // Every enemy root is on layer 9, and its body box is a trigger, not a solid box.
            GameObject go = Prefab(name, tag, EnemyLayer);
            Collider2D body = Box(go, 1f, 1.5f, true);
            // The touch box, 1.6×2, is larger than the 1×1.5 body and sits on the touch layer. It
            // is child 0, then "Center" is child 1.
            Collider2D touch = Box(Child(go, "Touch", "Untagged", TouchLayer), 1.6f, 2f, true);
            T enemy = go.AddComponent<T>();
            enemy.MainAnimator = go.AddComponent<Animator>();
            enemy.CenterPivot = Kit.Go("Center", go.transform).transform;
            // Colliders keep the order body first, then touch.
            enemy.Colliders = new[] { body, touch };
            enemy.BonusCoin = bonus;
            return enemy;
        }

        static GameObject Wolf()
        {
            // The plain wolf, worth a bonus of 5.
            return Enemy<EnemyController>("Wolf_Type_1", "Wolf_Type_1", 5).gameObject;
        }

        /// <summary>The axe thrower; its attack clip throws (Shooting) half-way.</summary>
        static GameObject Shooter(GameObject axe)
        {
            ShooterEnemyController shooter = Enemy<ShooterEnemyController>("Wolf_Type_3", "Wolf_Type_3", 8);
            // The shooting point is added after Touch and Center, so it is child 2, half a unit
            // left of and one unit above the pivot.
            shooter.ShootingPoint = Kit.Go("ShootingPoint", shooter.transform).transform;
            shooter.ShootingPoint.localPosition = new Vector3(-0.5f, 1f, 0f);
            shooter.BulletPrefab = axe;
            // Starts firing within 14 units, once every 2 seconds; axes fly at 8, the chunks' top
            // speed.
            shooter.ActiveDistance = 14f;
            shooter.Cooldown = 2f;
            shooter.BulletSpeed = 8f;
            // Binds the component's Shooting method to the Attack value of "State", with a time of
            // 0.3.
            shooter.MainAnimator.OnParameter("State", (int)EnemyController.Status.Attack, 0.3f, Event(shooter, "Shooting"));
            return shooter.gameObject;
        }

        /// <summary>The shielded wolf: a stomp breaks the shield and the axe thrower comes out.</summary>
        static GameObject Shield(GameObject shooter, GameObject shieldBreak)
        {
            ShieldEnemyController shield = Enemy<ShieldEnemyController>("Wolf_Type_2", "Wolf_Type_2", 10);
            // Cannot be crushed, so a stomp does not kill it outright. After 0.5 s it is replaced
            // by the shooter prefab, with the shield-break effect.
            shield.CanCrush = false;
            shield.ChangeDelay = 0.5f;
            shield.NormalEnemyPrefab = shooter;
            shield.ChangeEffectPrefab = shieldBreak;
            // The shield enemy's center and its pivot are one transform.
            shield.CenterOfCharacter = shield.CenterPivot;
            return shield.gameObject;
        }

        /// <summary>The flying squirrel: it takes off along its curve within 16 units.</summary>
        static GameObject Squirrel()
        {
            MovableEnemyController squirrel = Enemy<MovableEnemyController>("Squirrel", "Squirrel", 4);
            squirrel.MainRigidBody = squirrel.gameObject.AddComponent<Rigidbody2D>();
            // A kinematic body moves only where the code puts it, so gravity does not pull the
            // squirrel down.
            squirrel.MainRigidBody.isKinematic = true;
            // Height offset over the flight: +0.2 at the start, 0 halfway, -0.2 at the end, a
            // gentle descent.
            squirrel.HeightCurve = new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(0.5f, 0f), new Keyframe(1f, -0.2f));
            // Moves at 6 units a second, with a locomotion time of 3 seconds.
            squirrel.MovementSpeed = 6f;
            squirrel.LocomotionTime = 3f;
            return squirrel.gameObject;
        }

        static GameObject Saw()
        {
            EnemyController saw = Enemy<EnemyController>("Saw", "Saw", 3);
            // The saw, like the shield wolf, is set not to be crushed.
            saw.CanCrush = false;
            return saw.gameObject;
        }

        /// <summary>The mushroom wakes (intro clip ending in IntroFinish) and then attacks.</summary>
        static GameObject Mushroom()
        {
            VisiualEnemyController mushroom = Enemy<VisiualEnemyController>("Mushroom", "Mushroom", 2);
            // The mushroom's IntroFinish fires on the Intro value of "State" at ClipLength, 0.5.
            mushroom.MainAnimator.OnParameter("State", (int)EnemyController.Status.Intro, ClipLength, Event(mushroom, "IntroFinish"));
            return mushroom.gameObject;
        }

        /// <summary>An animation event bound to the component itself, so the pool's copies call their own.</summary>
        static Action Event(Component target, string method)
        {
            // NonPublic in the flags lets private methods bind too. If no method has that name,
            // GetMethod returns null and CreateDelegate throws. The method must take no arguments
            // and return void to fit Action.
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return (Action)Delegate.CreateDelegate(typeof(Action), target, info);
        }

        #endregion

        #region Layouts

        /// <summary>
        /// The starter package (run in place while the boost is offered), then the forest package:
        /// each chunk 30 units long, ground top at y 0, ending in its Finish point.
        /// </summary>
        static ChunkGenaratorEntries Layouts(Transform parent)
        {
            // The holder stays inactive even after the scene root goes on, so the layout objects
            // are never live; they only hold data.
            Transform holder = Kit.Go("Layouts", parent).transform;
            holder.gameObject.SetActive(false);
            // Ground at x 15 scaled 30×2 spans x 0..30 and y -2..0, so its top is at 0. The
            // BoxCollider copy gives it collision, and the Ground copy is only its look.
            ChunkProperty start = Layout(holder, "Start",
                P("Ground", 15, -1, 30, 2), P("Finish", 30, 0),
                P("BoxCollider", 15, -1, 30, 2), P("Coin", 10, 1.5f), P("Coin", 12, 1.5f), P("Coin", 14, 1.5f));
            ChunkProperty wolves = Layout(holder, "Wolves",
                P("Ground", 15, -1, 30, 2), P("Finish", 30, 0),
                P("BoxCollider", 15, -1, 30, 2), P("Wolf_Type_1", 10, 0.75f), P("Saw", 22, 0.75f),
                Spring(16, 0.25f), P("Coin", 5, 1.5f), P("Coin", 6, 1.5f), P("Coin", 26, 1.5f), P("Tutorial", 2, 3));
            ChunkProperty shooters = Layout(holder, "Shooters",
                P("Ground", 15, -1, 30, 2), P("Finish", 30, 0),
                P("BoxCollider", 15, -1, 30, 2), P("Wolf_Type_2", 12, 0.75f), P("Wolf_Type_3", 26, 0.75f),
                P("Mushroom", 20, 0.75f), P("Coin", 4, 1.5f), P("Coin", 5, 1.5f), P("Coin", 16, 3f));
            ChunkProperty air = Layout(holder, "Air",
                P("Ground", 5, -1, 10, 2), P("Ground", 25, -1, 10, 2), P("Finish", 30, 0),
                P("BoxCollider", 5, -1, 10, 2), P("BoxCollider", 25, -1, 10, 2), P("DeadArea", 15, -3, 10, 2),
                Clasp(15, 6), P("Platform", 13, 2, 3, 0.5f), Destructible(17, 2), P("LineCollider", 15, -0.5f, 4, 1),
                Movable(11.5f, 8, 11.5f, -0.5f), P("Squirrel", 27, 3), P("Coin", 13, 3f), P("Coin", 17, 3f), P("Coin", 15, 7f));
            return new ChunkGenaratorEntries
            {
                Packages = new[]
                {
                    new ChunkGenaratorPackage { Name = "Start", MaxScore = 2, Chunks = new[] { start } },
                    new ChunkGenaratorPackage { Name = "Forest", MaxScore = 6, Chunks = new[] { wolves, shooters, air } }
                }
            };
        }

        /// <summary>A chunk layout: Finish, Ground, Background and Foreground are its static objects, the rest dynamic.</summary>
        static ChunkProperty Layout(Transform holder, string name, params ObjectProperty[] objects)
        {
            // Each layout is a ChunkProperty component on its own child of the holder.
            ChunkProperty chunk = Kit.Add<ChunkProperty>(name, holder);
            // The two filters are exact complements, compared with case, so each object lands in
            // exactly one list, and each list keeps the given order.
            ObjectProperty[] statics = Array.FindAll(objects, o => o.Tag == "Finish" || o.Tag == "Ground");
            ObjectProperty[] dynamics = Array.FindAll(objects, o => o.Tag != "Finish" && o.Tag != "Ground");
            chunk.SetProperties(statics, dynamics);
            return chunk;
        }

        static ObjectProperty P(string tag, float x, float y, float sx = 1, float sy = 1)
        {
            // Positions lie at z 0, and the scale's z stays 1. Width and height default to 1,
            // which keeps the prefab's own size.
            return new ObjectProperty { Tag = tag, Position = new Vector3(x, y, 0f), Scale = new Vector3(sx, sy, 1f) };
        }

        static ObjectProperty Spring(float x, float y)
        {
            ObjectProperty p = P("Spring", x, y);
            // Spring values: speed 1.5 and bounce power 24.
            p.Speed = 1.5f;
            p.BouncePower = 24f;
            return p;
        }

        static ObjectProperty Clasp(float x, float y)
        {
            ObjectProperty p = P("Clasp", x, y);
            // The clasp's values are a little weaker than the spring's: speed 1.2 and bounce power
            // 20.
            p.Speed = 1.2f;
            p.BouncePower = 20f;
            return p;
        }

        static ObjectProperty Destructible(float x, float y)
        {
            ObjectProperty p = P("Destructible", x, y, 3, 0.5f);
            // A flat 3×0.5 plank with a LifeTime of 0.6.
            p.LifeTime = 0.6f;
            return p;
        }

        static ObjectProperty Movable(float x, float y, float stationX, float stationY)
        {
            ObjectProperty p = P("Movable", x, y, 3, 1);
            // The station is where the log moves to, at speed 10. In Air that is 11.5,-0.5, on the
            // bridge line.
            p.Station = new Vector3(stationX, stationY, 0f);
            p.Speed = 10f;
            return p;
        }

        #endregion

        #region GUI

        static GUIController Gui(Transform canvas, InputManager input, PlayerController player)
        {
            GameObject go = Kit.Ui("GUI", canvas);
            GUIController gui = go.AddComponent<GUIController>();
            Transform t = go.transform;

            gui.Timer = Kit.Go("Timer", t, typeof(Animator));
            Animator timer = gui.Timer.GetComponent<Animator>();
            // Unscaled time keeps the timer's animation running while Time.timeScale is 0.
            timer.updateMode = AnimatorUpdateMode.UnscaledTime;
            MessageSource timerSource = gui.Timer.AddComponent<MessageSource>();
            // Three seconds after "Start" turns true, the timer sends a Play message from its
            // MessageSource.
            timer.OnParameter("Start", true, 3f, () => timerSource.MakeMessage(MessageType2.Play));
            gui.DistanceFiled = Kit.Text("Distance", t, "0");

            // Three health toggles, Hp1 to Hp3, beside the health and stick counters.
            gui.HealthField = new HealthProperty
            {
                HealthText = Kit.Text("Health", t),
                StickText = Kit.Text("Sticks", t),
                StickAnimator = Kit.Add<Animator>("StickIcon", t),
                HpFields = new[] { Kit.Toggle("Hp1", t), Kit.Toggle("Hp2", t), Kit.Toggle("Hp3", t) }
            };
            gui.CoinField = new CoinProperty { CoinText = Kit.Text("Coins", t), CoinAnimator = Kit.Add<Animator>("CoinIcon", t) };
            // Each shop button gets a MessageSource and sends Heart or Coin when clicked.
            MessageSource heartShop = Kit.Button("HeartShop", t).gameObject.AddComponent<MessageSource>();
            heartShop.GetComponent<Button>().onClick.AddListener(() => heartShop.MakeMessage(MessageType2.Heart));
            MessageSource coinShop = Kit.Button("CoinShop", t).gameObject.AddComponent<MessageSource>();
            coinShop.GetComponent<Button>().onClick.AddListener(() => coinShop.MakeMessage(MessageType2.Coin));
            // The message sources are listed in this order: timer, heart shop, coin shop.
            gui.MessageSources = new[] { timerSource, heartShop, coinShop };
            // Play dialogs are two lines back to back, 18–19 and 19–20 seconds.
            gui.PlayDialogs = Kit.Dialogs(18f, 19f, 19f, 20f);
            gui.ExitDialogs = Kit.Dialogs(20f, 21f);

            // The remaining panels are built in this order. Those that return a value are stored;
            // Boost, Gamble and Best set the GUI's fields themselves.
            gui.PauseMenu = Pause(t, gui);
            gui.TutorialMenu = Tutorial(t);
            gui.InputGUI = Jump(t, input);
            gui.PowerupMenu = Powerups(t, gui);
            Boost(t, gui);
            Gamble(t, gui);
            Best(t, gui);

            gui.ComicPanel = Kit.Go("Comic", t);
            // The comic's Skip button calls HideComic, and the comic starts hidden.
            Kit.Button("Skip", gui.ComicPanel.transform, gui.HideComic);
            gui.ComicPanel.SetActive(false);

            // The result menu comes last and is also handed to the player in Build.
            gui.ResultPanel = Result(t, gui);
            return gui;
        }

        static PauseMenuProperty Pause(Transform parent, GUIController gui)
        {
            PauseMenuProperty pause = new PauseMenuProperty();
            // The pause button swaps between the Pause and Play sprites on its own Image.
            pause.PauseButton = Kit.Button("PauseButton", parent, gui.PasueButton);
            pause.ButtonImage = pause.PauseButton.GetComponent<Image>();
            pause.PauseImage = Kit.Sprite("Pause");
            pause.PlayImage = Kit.Sprite("Play");
            pause.PausePanel = Kit.Add<Animator>("PausePanel", parent);
            // Unscaled, like the timer, so the panel still animates while the game is paused.
            pause.PausePanel.updateMode = AnimatorUpdateMode.UnscaledTime;
            Transform p = pause.PausePanel.transform;
            pause.MusicToggle = Kit.Toggle("Music", p);
            pause.EffectToggle = Kit.Toggle("Effect", p);
            pause.AvatarField = Kit.Image("Avatar", p);
            pause.NameField = Kit.Text("Name", p);
            pause.HighScoreField = Kit.Text("HighScore", p);
            Kit.Button("Resume", p, gui.Pause);
            // Home here passes false to LoadMainMenu, while the result page's Home passes true.
            Kit.Button("Home", p, () => gui.LoadMainMenu(false));
            Kit.Button("Restart", p, gui.ResetGame);
            return pause;
        }

        /// <summary>The hand tutorial: right hand (0) and left hand (1), each closed by its Ok.</summary>
        static TutorialProperty Tutorial(Transform parent)
        {
            GameObject panel = Kit.Ui("Tutorial", parent);
            UiTutorialController controller = panel.AddComponent<UiTutorialController>();
            controller.Background = Kit.Image("Background", panel.transform);
            controller.TutorialList = new UiTutorialProperty[2];
            string[] hands = { "RightHand", "LeftHand" };
            // Index 0 is the right hand and 1 the left. Each gets a "…Button", a field with a Hand
            // image, and an Ok that calls ClearTutorial.
            for (int i = 0; i < hands.Length; i++)
            {
                UiTutorialProperty item = new UiTutorialProperty();
                item.TutorialButton = (RectTransform)Kit.Button(hands[i] + "Button", panel.transform).transform;
                item.TutorialField = Kit.Ui(hands[i], panel.transform);
                Kit.Image("Hand", item.TutorialField.transform);
                Kit.Button("Ok", item.TutorialField.transform, controller.ClearTutorial);
                controller.TutorialList[i] = item;
            }
            return new TutorialProperty { Panel = panel, UiController = controller };
        }

        static GameInputProperty Jump(Transform parent, InputManager input)
        {
            // The jump button calls the input manager directly. Its two icons come after the
            // button's Text child, at child indexes 1 and 2.
            Button jump = Kit.Button("Jump", parent, input.Player_Jump);
            return new GameInputProperty
            {
                ButtonRect = (RectTransform)jump.transform,
                JumpImage = Kit.Image("JumpIcon", jump.transform),
                FallImage = Kit.Image("FallIcon", jump.transform)
            };
        }

        /// <summary>The power-up bar, its buttons in the order PowerupController indexes them: shield, bolt, dunky, magnet.</summary>
        static PowerupMenuProperty Powerups(Transform parent, GUIController gui)
        {
            // The grid layout arranges the four power-up buttons.
            GameObject bar = Kit.Ui("Powerups", parent, typeof(GridLayoutGroup));
            PowerupMenuProperty menu = new PowerupMenuProperty
            {
                PowerupMenuRect = (RectTransform)bar.transform,
                GridLayout = bar.GetComponent<GridLayoutGroup>(),
                ShieldFields = Field("Shield", bar.transform),
                BoltFields = Field("Bolt", bar.transform),
                DunkyFields = Field("Dunky", bar.transform),
                MagnetFields = Field("Magnet", bar.transform)
            };
            // The button array keeps the same shield, bolt, dunky, magnet order as the fields.
            gui.powerupsButt = new[] { menu.ShieldFields.ActionButton, menu.BoltFields.ActionButton, menu.DunkyFields.ActionButton, menu.MagnetFields.ActionButton };
            return menu;
        }

        static PowerupFields Field(string name, Transform parent)
        {
            // Each power-up button holds its Text child first, then the cooldown image, the amount
            // text and the alarm animator.
            Button button = Kit.Button(name, parent);
            return new PowerupFields
            {
                ActionButton = button,
                Cooldown = Kit.Image("Cooldown", button.transform),
                AmountField = Kit.Text("Amount", button.transform),
                AlarmAnimator = Kit.Add<Animator>("Alarm", button.transform),
                Dialogs = Kit.Dialogs(21f, 22f)
            };
        }

        /// <summary>The boost offer: two prices (1000 and 1500, later 1800 and 3500) that drop in from the top.</summary>
        static void Boost(Transform parent, GUIController gui)
        {
            gui.Boost = Kit.Rect("Boost", parent);
            // The panel starts 1000 pixels up, at the same spot as BoostStart, while BoostTarget
            // sits 500 lower, at 500.
            gui.Boost.position = new Vector3(640f, 1000f, 0f);
            foreach (string price in new[] { "1000", "1500" })
            {
                Button button = Kit.Button("Boost" + price, gui.Boost, null, price);
                // Child 0 is the Text that Kit.Button adds first. It is declared inside the loop,
                // so each button's listener gets its own label.
                Text label = button.transform.GetChild(0).GetComponent<Text>();
                button.onClick.AddListener(() => gui.Add_Point(label));
            }
            gui.StartPos = Kit.Rect("BoostStart", parent);
            gui.StartPos.position = new Vector3(640f, 1000f, 0f);
            gui.BoostTarget = Kit.Rect("BoostTarget", parent);
            gui.BoostTarget.position = new Vector3(640f, 500f, 0f);
        }

        /// <summary>The wheel of the gamble, offered between the revive and the result.</summary>
        static void Gamble(Transform parent, GUIController gui)
        {
            gui.Gambeling = Kit.Rect("Gambeling", parent);
            // x 2000 is past the right edge of a 1280-pixel screen. It moves in to 640,360 and out
            // to 640,1500.
            gui.Gambeling.position = new Vector3(2000f, 360f, 0f);
            gui.Gardoone = Kit.Go("Wheel", gui.Gambeling, typeof(Animator));
            Button rotate = Kit.Button("Rotate", gui.Gambeling);
            // The Rotate button passes itself to StartGambeling.
            rotate.onClick.AddListener(() => gui.StartGambeling(rotate));
            Kit.Button("Close", gui.Gambeling, gui.Close_Gambeling);
            gui.GambelinginPos = Kit.Rect("GambelingIn", parent);
            gui.GambelinginPos.position = new Vector3(640f, 360f, 0f);
            gui.GabelingOutPos = Kit.Rect("GambelingOut", parent);
            gui.GabelingOutPos.position = new Vector3(640f, 1500f, 0f);
            // The distance panel is an Animator on its own object, built here with the gamble
            // parts.
            gui.DistancePanel = Kit.Add<Animator>("DistancePanel", parent);
        }

        /// <summary>The rival bubble and the next record to beat.</summary>
        static void Best(Transform parent, GUIController gui)
        {
            Transform best = Kit.Go("Best", parent).transform;
            // The bubble waits by the hero (x 229 of the 1280 screen pixels) and, once passed,
            // slides off the left edge.
            gui.BestStartPoint = Kit.Rect("Start", best);
            gui.BestStartPoint.localPosition = new Vector3(250f, 0f, 0f);
            gui.BestEndPoint = Kit.Rect("End", best);
            gui.BestEndPoint.localPosition = new Vector3(-100f, 0f, 0f);
            gui.BestPlayerBubble = Kit.Rect("Bubble", best);
            Transform bubble = gui.BestPlayerBubble;
            gui.BestPlayerField = new LeaderboardProperty
            {
                AvatarField = Kit.Image("Avatar", Kit.Go("Frame", bubble).transform),
                NameField = Kit.Text("Name", bubble),
                RankField = Kit.Text("Rank", bubble),
                BestField = Kit.Text("Best", bubble)
            };
            // The title starts with GUIController.yourRec, and the record shows "..." until filled
            // in.
            gui.NextRecordTitle = Kit.Text("NextRecordTitle", parent, GUIController.yourRec);
            gui.NextRecordText = Kit.Text("NextRecord", parent, "...");
        }

        /// <summary>The end of the run: the revive offer and the result page, both off until needed.</summary>
        static ResultMenu Result(Transform parent, GUIController gui)
        {
            ResultMenu result = Kit.Add<ResultMenu>("ResultMenu", parent);
            Transform t = result.transform;
            // The coin and heart totals sit outside both panels, so they stay visible while the
            // two panels are off.
            result.TotalCoinText = Kit.Text("TotalCoin", t);
            result.TotalHeartText = Kit.Text("TotalHeart", t);

            result.RevivePanel = Kit.Go("RevivePanel", t);
            Transform r = result.RevivePanel.transform;
            result.ReviveGemText = Kit.Text("Price", r);
            result.ReviveTimeText = Kit.Text("Time", r);
            result.ReviveTimeImage = Kit.Image("TimeBar", r);
            // Three ways out of a death: pay to revive, watch a video, or give up.
            Kit.Button("Revive", r, result.Revive);
            Kit.Button("Video", r, result.Video);
            Kit.Button("GiveUp", r, result.GiveUp);
            result.RevivePanel.SetActive(false);

            result.ResultPanel = Kit.Go("ResultPanel", t);
            Transform p = result.ResultPanel.transform;
            result.DistanceText = Kit.Text("Distance", p);
            result.KillsText = Kit.Text("Kills", p);
            result.CoinText = Kit.Text("Coins", p);
            result.HighScoreText = Kit.Text("HighScore", p);
            result.NewRecord = Kit.Go("NewRecord", p);
            // Home passes true here. Replay calls the same ResetGame as Restart in the pause menu.
            Kit.Button("Home", p, () => gui.LoadMainMenu(true));
            Kit.Button("Replay", p, gui.ResetGame);
            result.ResultPanel.SetActive(false);
            return result;
        }

        #endregion

        #region Developer tools

        /// <summary>The tools of the chunk designers and testers, in the scene where they act.</summary>
        static void DevTools(Transform parent, ObjectPoolManager pool)
        {
            Transform t = Kit.Go("DevTools", parent).transform;
            Transform templates = Kit.Go("Templates", t).transform;
            // Templates stay inactive, so the log row and the label built under them never show
            // themselves.
            templates.gameObject.SetActive(false);

            DebugController debug = Kit.Ui("DebugController", t).AddComponent<DebugController>();
            Transform d = debug.transform;
            debug.ChunkNameField = Kit.Text("ChunkName", d);
            debug.DescriptionPanel = Kit.Ui("DescriptionPanel", d);
            debug.DescriptionText = Kit.InputField("Description", debug.DescriptionPanel.transform);
            Kit.Button("Submit", debug.DescriptionPanel.transform, debug.Submit);
            debug.LogPanel = Kit.Ui("LogPanel", d);
            debug.LogList = Kit.Rect("LogList", d);
            debug.Grid = debug.LogList.gameObject.AddComponent<GridLayoutGroup>();
            // Log rows are 400×40 with 5 of spacing, so each row starts 45 pixels below the last.
            debug.Grid.cellSize = new Vector2(400f, 40f);
            debug.Grid.spacing = new Vector2(0f, 5f);
            Kit.Button("Delete", debug.LogPanel.transform, debug.DeleteLogs);
            debug.LogItem = Kit.Ui("LogItem", templates);
            Kit.Text("Text", debug.LogItem.transform);
            debug.Error = Kit.Text("Error", d);
            Kit.Button("ShowLog", d, debug.ShowLog);
            // NewLog only shows the description panel, and Submit inside it calls the debug
            // controller.
            Kit.Button("NewLog", d, () => debug.DescriptionPanel.SetActive(true));

            test tester = Kit.Add<test>("test", t);
            tester.Type = test.TestType.Wolf;
            // Three time spans back to back, 0–2, 2–4.5 and 4.5–5, for the tester set to the wolf
            // type.
            tester._times = new[] { Kit.Line(0f, 2f), Kit.Line(2f, 4.5f), Kit.Line(4.5f, 5f) };

            FormiulaTest formula = Kit.Add<FormiulaTest>("FormiulaTest", t);
            formula.Line = formula.gameObject.AddComponent<LineRenderer>();
            // A line of 20 points, with a label template of a TextMesh under Templates.
            formula.Line.positionCount = 20;
            formula.Text = Kit.Go("Label", templates);
            formula.Text.AddComponent<TextMesh>();
            formula.Base = 10;
            formula.Plus = 5;
            formula.GemRequireBase = 1;
            formula.GemRequireFactor = 2;

            GameObject edge = Kit.Go("EdgeDetector", t, typeof(EdgeCollider2D));
            // The edge detector is placed at -1000,-1000, far from the play area. Its edge runs
            // (0,0), (4,1), (8,1) in local units.
            edge.transform.position = new Vector3(-1000f, -1000f, 0f);
            edge.GetComponent<EdgeCollider2D>().points = new[] { new Vector2(0f, 0f), new Vector2(4f, 1f), new Vector2(8f, 1f) };
            edge.AddComponent<EdgeDetector>();

            ChunkMaker maker = Kit.Add<ChunkMaker>("ChunkMaker", t);
            maker.ObjectPool = pool;
            Transform layer = Kit.Go("Layer_0", maker.transform).transform;
            // Copies Finish, the BoxCollider ground, a coin and the plain wolf, by their indexes
            // in the pool lists.
            foreach (GameObject prefab in new[] { pool.DefaultObjPrefab[0].Prefab, pool.DefaultObjPrefab[2].Prefab, pool.DefaultObjPrefab[10].Prefab, pool.EnemyObjPrefab[0].Prefab })
            {
                UnityEngine.Object.Instantiate(prefab, layer);
            }
            // Layer_0 is fresh, so its children are exactly the four copies in order. Finish goes
            // to x 20, the ground to x 10 scaled 20×2 (spanning 0..20 with top at 0), the coin to
            // 5,1.5 and the wolf to 12,0.75.
            layer.GetChild(0).localPosition = new Vector3(20f, 0f, 0f);
            layer.GetChild(1).localPosition = new Vector3(10f, -1f, 0f);
            layer.GetChild(1).localScale = new Vector3(20f, 2f, 1f);
            layer.GetChild(2).localPosition = new Vector3(5f, 1.5f, 0f);
            layer.GetChild(3).localPosition = new Vector3(12f, 0.75f, 0f);
            // The maker holds a single layer at depth 0 and the "MadeChunk" object as its target.
            maker.Properties = new ChunkMaker.MakerProperty
            {
                Name = "MadeChunk",
                Target = Kit.Go("MadeChunk", t),
                Layers = new[] { new ChunkMaker.ChunkLayer { LayerTransform = layer, Depth = 0 } }
            };
        }

        #endregion
    }

    public static partial class MenuScene
    {
        /// <summary>
        /// What lives on across loads (the loading system with the audio, and the shop), made as the
        /// menu makes it when a chapter is the first scene loaded.
        /// </summary>
        internal static void KeepAcrossLoads()
        {
            // FindObjectOfType sees only active objects. When the menu ran first, its loading
            // system is found and nothing new is made.
            LoadingSystem loading = UnityEngine.Object.FindObjectOfType<LoadingSystem>();
            // Loading builds the root and hands back its LoadingSystem through the out parameter.
            // The shop is found or built the same way.
            GameObject loadingRoot = loading == null ? Loading(out loading) : null;
            GameObject shopRoot = UnityEngine.Object.FindObjectOfType<ShopController>() == null ? Shop() : null;
            // The new roots are switched on first, so their Awake calls run before LoadingEvents,
            // and before Build's audio lookup.
            if (loadingRoot != null) loadingRoot.SetActive(true);
            if (shopRoot != null) shopRoot.SetActive(true);
            // LoadingEvents runs only for a loading system built here, never for one found from
            // the menu.
            if (loadingRoot != null) LoadingEvents(loading);
        }
    }
}
