// The Main_Menu scene: what Unity's scene file holds for the menu (objects, the game's components,
// inspector values, animation events), built in code. Art is blank named placeholders.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Kit = Host.Build;

namespace Host
{
    public static partial class MenuScene
    {
        /// <summary>Length of the menus' show, hide and move clips, in seconds.</summary>
        const float ClipLength = 0.5f;

        /// <summary>
        /// Builds the scene as Unity loads one: every object inactive until all fields are set, then
        /// switched on together so that each Awake finds the others. The loading system (with the
        /// audio controller under it) and the shop live on across scene loads: a later load keeps them.
        /// </summary>
        public static void Build()
        {
            // A LoadingSystem that is already present was built by an earlier load. In that case
            // loadingRoot stays null, and it is neither activated nor given its events again.
            LoadingSystem loading = UnityEngine.Object.FindObjectOfType<LoadingSystem>();
            GameObject loadingRoot = loading == null ? Loading(out loading) : null;
            GameObject shopRoot = UnityEngine.Object.FindObjectOfType<ShopController>() == null ? Shop() : null;

            GameObject canvas = Kit.Root("Canvas");
            Transform c = canvas.transform;

            // The leaderboard's tabs come first: their Start must run before the menu's Start switches the panel off.
            Menu menu = new Menu();
            // The leaderboard's CurrencyAnimator is only filled in further down, because the
            // currency animator is created by Welcome.
            LeaderboardController board = Leaderboard(c, menu);
            // Both halves of the menu carry an AudioManager on the same object.
            menu.Static = Kit.Go("MainMenuStatic", c, typeof(MainMenuStatic), typeof(AudioManager)).GetComponent<MainMenuStatic>();
            menu.Dynamic = Kit.Go("MainMenuDynamic", c, typeof(MainMenuDynamic), typeof(AudioManager)).GetComponent<MainMenuDynamic>();
            Services(c);
            Controller(c);
            Welcome(c, menu.Static);
            // The main panel must exist before MainMenuStatic can be given the panel and its
            // animator.
            menu.Main = MainPanel(c);
            menu.Static.MainMenuPanel = menu.Main;
            menu.Static.MainMenu = menu.Main.MainAnimator;
            Kit.Text("Version", c);
            Rate(c, menu.Static);
            menu.Dynamic.ProfilePanel = Profile(c);
            // The registry panel is given the profile panel's name field, so Profile has to be
            // built first.
            menu.Dynamic.RegistryPanel = Registry(c, menu.Dynamic.ProfilePanel.NameField);
            menu.Dynamic.SettingPanel = Setting(c);
            menu.Static.ChapterPanel = Chapters(c);
            menu.Dynamic.PrePlayPanel = PrePlay(c, menu.Dynamic);
            menu.Static.UpgradePanel = Upgrade(c);
            menu.Dynamic.ChestsPanel = Chest(c);
            menu.Static.LeaderboardPanel = board;
            board.CurrencyAnimator = menu.Static.CurrencyAnimator;
            menu.Static.CreditsPanel = Credits(c);
            menu.Dynamic.ExceptionPanel = Exception(c);
            menu.Dynamic.TutorialPanel = Tutorial(c, menu);
            TutorialSteps(c, menu.Main.gameObject);
            DevTools(c);

            // SetActive runs Awake at once, so the persistent loading root and the shop wake
            // before any component under the canvas.
            if (loadingRoot != null) loadingRoot.SetActive(true);
            if (shopRoot != null) shopRoot.SetActive(true);
            canvas.SetActive(true);

            // The load screen's events are attached only on the first build, after its Animator is
            // active.
            if (loadingRoot != null) LoadingEvents(loading);
        }

        /// <summary>
        /// Bundles the two menu halves and the main panel for the builders that need more than one
        /// of them.
        /// </summary>
        class Menu
        {
            public MainMenuStatic Static;
            public MainMenuDynamic Dynamic;
            public MainMenuPanel Main;
        }

        #region Loading and audio

        static GameObject Loading(out LoadingSystem loading)
        {
            GameObject root = Kit.Root("LoadingSystem");
            // Its clips run on unscaled time: a paused run (timeScale 0) can still leave for the menu.
            root.AddComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            loading = root.AddComponent<LoadingSystem>();
            loading.LoadScreenImage = Kit.Image("LoadScreen", root.transform, "LoadScreen");
            loading.SplashScreen = Kit.Go("Splash", root.transform);
            AudioClip menuMusic = Clip("Menu_Music", 120f);
            // The menu scene comes first and is the only entry with SleepMode set.
            loading.SceneInfo = new LoadingSystem.SceneTimers[]
            {
                new LoadingSystem.SceneTimers { SceneName = "Main_Menu", WaitingTime = 1f, WaitingExitTime = 1f, SleepMode = true, Musics = new AudioClip[] { menuMusic } }
            };
            // One entry is added per chapter in the chapter resource, each with its own music clip
            // named after the scene plus _Music.
            foreach (Chapter chapter in Resources.Load<ChapterProperty>(ChapterProperty.ResourcePath).Chapters)
            {
                // The array grows by one for each chapter, so three chapters give four entries
                // with Main_Menu at index 0.
                Array.Resize(ref loading.SceneInfo, loading.SceneInfo.Length + 1);
                loading.SceneInfo[loading.SceneInfo.Length - 1] = new LoadingSystem.SceneTimers
                {
                    SceneName = chapter.SceneName, WaitingTime = 1f, WaitingExitTime = 1f, Musics = new AudioClip[] { Clip(chapter.SceneName + "_Music", 120f) }
                };
            }
            // The audio controller sits under the loading root, so it lasts across loads together
            // with it.
            Audio(root.transform, menuMusic);
            return root;
        }

        /// <summary>The load screen shows as the scene opens; its hide clip ends in LoadScreenDissmised, its show clip in LoadNextScene.</summary>
        static void LoadingEvents(LoadingSystem loading)
        {
            Animator animator = loading.GetComponent<Animator>();
            // State is set to Show at once, so the load screen covers the scene as it opens.
            animator.SetInteger("State", (int)ScreenStatus.Show);
            // Reaching either None or Hide reports the screen as dismissed, and reaching Show asks
            // for the next scene.
            animator.OnParameter("State", (int)ScreenStatus.None, ClipLength, () => EngineLoop.Send(loading, "LoadScreenDissmised"));
            animator.OnParameter("State", (int)ScreenStatus.Hide, ClipLength, () => EngineLoop.Send(loading, "LoadScreenDissmised"));
            animator.OnParameter("State", (int)ScreenStatus.Show, ClipLength, () => EngineLoop.Send(loading, "LoadNextScene"));
        }

        static void Audio(Transform parent, AudioClip music)
        {
            GameObject go = Kit.Go("AudioController", parent);
            go.tag = "AudioController";
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = music;
            // The menu music loops and starts on Awake, which happens when the loading root is
            // activated in Build.
            source.loop = true;
            source.playOnAwake = true;
            // The three mixer volumes start at 0 before the controller receives the mixer.
            AudioMixer mixer = new AudioMixer { name = "Mixer" };
            mixer.SetFloat("MusicVol", 0f);
            mixer.SetFloat("EffectVol", 0f);
            mixer.SetFloat("SubEffect", 0f);
            AudioController audio = go.AddComponent<AudioController>();
            audio.Mixer = mixer;
            audio.GrandomClip = Clip("Grandom_Dialogs", 60f);
            audio.EnemiesClip = Clip("Enemies_Dialogs", 60f);
            audio.ChestClip = Clip("Chest_Dialogs", 60f);
            // The dialog source starts with the Grandom clip. The enemies and chest clips are held
            // separately on the controller.
            audio.DialogSource = Source("Dialog", go.transform, audio.GrandomClip);

            EffectPackage e = new EffectPackage();
            // Effect sources are split under two child objects, UI sounds and in-game sounds. Each
            // source gets a one-second clip of its own name.
            e.UISoundsPanel = Kit.Go("UISounds", go.transform);
            Transform ui = e.UISoundsPanel.transform;
            e.Button = Source("Button", ui);
            e.Paper = Source("Paper", ui);
            e.Congratulation = Source("Congratulation", ui);
            e.Coin = Source("Coin", ui);
            e.Gem = Source("Gem", ui);
            e.Stick = Source("Stick", ui);
            e.CoinScroll = Source("CoinScroll", ui);
            e.GemScroll = Source("GemScroll", ui);
            e.StickScroll = Source("StickScroll", ui);
            e.Fail = Source("Fail", ui);
            e.Take = Source("Take", ui);
            e.Put = Source("Put", ui);
            e.InGameSoundsPanel = Kit.Go("InGameSounds", go.transform);
            Transform game = e.InGameSoundsPanel.transform;
            e.Timer = Source("Timer", game);
            e.Break_Shield = Source("Break_Shield", game);
            e.Saw_Off = Source("Saw_Off", game);
            e.Clasp_Jump = Source("Clasp_Jump", game);
            e.Spring_Jump = Source("Spring_Jump", game);
            e.Stick_Shoot = Source("Stick_Shoot", game);
            e.Stick_Hit = Source("Stick_Hit", game);
            e.Collected_Coin = Source("Collected_Coin", game);
            e.Ambient = Source("Ambient", game);
            audio.EffectList = e;
        }

        #endregion

        #region Menu frame

        static void Services(Transform parent)
        {
            Transform services = Kit.Go("Services", parent).transform;
            Kit.Go("TapsellPlugin", services, typeof(TapsellPlugin));
            Kit.Go("GameCenter", services, typeof(GameCenter));
            GetVersion version = Kit.Add<GetVersion>("GetVersion", services);
            // Both update panels sit under the canvas, not under Services. They are switched off
            // only after their buttons are wired.
            version.GameUpdatePanel = Kit.Go("UpdatePanel", parent);
            Kit.Button("Download", version.GameUpdatePanel.transform, version.OpenUrl);
            // Later passes false to Exit, while the forced panel's Exit button passes true.
            Kit.Button("Later", version.GameUpdatePanel.transform, () => version.Exit(false));
            version.GameUpdatePanel.SetActive(false);
            version.GameForceUpdatePanel = Kit.Go("ForceUpdatePanel", parent);
            Kit.Button("Download", version.GameForceUpdatePanel.transform, version.OpenUrl);
            Kit.Button("Exit", version.GameForceUpdatePanel.transform, () => version.Exit(true));
            version.GameForceUpdatePanel.SetActive(false);
        }

        /// <summary>The menu camera rig: each move clip ends in MoveFinished.</summary>
        static void Controller(Transform parent)
        {
            GameObject go = Kit.Go("Menu", parent, typeof(Animator));
            MainMenuController controller = go.AddComponent<MainMenuController>();
            // The fish animator is a child of the rig, and the controller holds it in its
            // FishAnimator field.
            controller.FishAnimator = Kit.Add<Animator>("Fish", go.transform);
            go.GetComponent<Animator>().OnParameter("State", null, ClipLength, () => EngineLoop.Send(controller, "MoveFinished"));
        }

        static void Welcome(Transform parent, MainMenuStatic menu)
        {
            menu.WelcomeAnimator = Kit.Add<Animator>("Welcome", parent);
            Kit.Button("Touch", menu.WelcomeAnimator.transform, menu.PlayerTouched);
            // The welcome and open-shop sets take four numbers and the rest take two. The numbers
            // run on from one set to the next, from 0 up to 11.
            menu.WelcomeDialogs = Kit.Dialogs(0f, 2f, 2f, 4f);
            menu.SettingDialogs = Kit.Dialogs(4f, 5f);
            menu.CoinShopDialogs = Kit.Dialogs(5f, 6f);
            menu.GemShopDialogs = Kit.Dialogs(6f, 7f);
            menu.OpenShopDialogs = Kit.Dialogs(7f, 8f, 8f, 9f);
            menu.PlayChapterDialogs = Kit.Dialogs(9f, 10f);
            menu.OpenUpgradeDialogs = Kit.Dialogs(10f, 11f);

            // This currency animator is the one handed to the leaderboard later in Build.
            menu.CurrencyAnimator = Kit.Add<Animator>("Currency", parent);
            menu.CoinField = Kit.Text("Coin", menu.CurrencyAnimator.transform);
            menu.HeartField = Kit.Text("Heart", menu.CurrencyAnimator.transform);

            Button tapligh = Kit.Button("TaplighButton", parent, menu.ShowTapsell);
            // The Tapligh button gets its own Animator, and its GameObject is kept in TaplighButt.
            tapligh.gameObject.AddComponent<Animator>();
            menu.TaplighButt = tapligh.gameObject;
        }

        static MainMenuPanel MainPanel(Transform parent)
        {
            GameObject go = Kit.Go("MainMenu", parent, typeof(Animator));
            MainMenuPanel panel = go.AddComponent<MainMenuPanel>();
            panel.MainAnimator = go.GetComponent<Animator>();
            PanelEvents(panel, panel.MainAnimator);
            // The panel is switched off only after its events are wired, so it starts hidden.
            go.SetActive(false);
            return panel;
        }

        static void Rate(Transform parent, MainMenuStatic menu)
        {
            menu.RatePanel = Kit.Go("Rate", parent);
            menu.RateBtn = Kit.Button("RateButton", menu.RatePanel.transform, menu.Rate_Exit).gameObject;
            menu.ExitBtn = Kit.Button("ExitButton", menu.RatePanel.transform, menu.Exit).gameObject;
            // The rate panel's exit button starts hidden, while its rate and close buttons stay
            // visible.
            menu.ExitBtn.SetActive(false);
            Kit.Button("Close", menu.RatePanel.transform, () => menu.RatePanel.SetActive(false));
            // A second, separate rate panel for the menu has only rate and close buttons.
            menu.RatePanelinmainmenu = Kit.Go("RateInMenu", parent);
            Kit.Button("RateButton", menu.RatePanelinmainmenu.transform, menu.Rate);
            Kit.Button("Close", menu.RatePanelinmainmenu.transform, () => menu.RatePanelinmainmenu.SetActive(false));
        }

        #endregion

        #region Helpers

        static AudioClip Clip(string name, float length)
        {
            // Clips carry only a name and a length in seconds.
            return new AudioClip { name = name, length = length };
        }

        static AudioSource Source(string name, Transform parent, AudioClip clip = null)
        {
            AudioSource source = Kit.Add<AudioSource>(name, parent);
            // Without a clip, the source gets a one-second clip named after the source.
            source.clip = clip ?? Clip(name, 1f);
            return source;
        }


        /// <summary>The show clip of bool "Show" ends in ShowPanelCompleted, the hide clip in HidePanelCompleted.</summary>
        static void PanelEvents(UiPanel panel, Animator animator)
        {
            animator.OnParameter("Show", true, ClipLength, panel.ShowPanelCompleted);
            animator.OnParameter("Show", false, ClipLength, panel.HidePanelCompleted);
        }

        /// <summary>
        /// What a ToggleGroup does: switching one on switches the others off. Made before the toggles'
        /// other listeners, so that, as with the group, the ones switched off hear of it first.
        /// </summary>
        static void Group(params Toggle[] toggles)
        {
            foreach (Toggle toggle in toggles)
            {
                // Each listener compares against its own toggle when it switches the others off.
                Toggle on = toggle;
                on.onValueChanged.AddListener(value =>
                {
                    // Switching off does nothing, so the listeners of the toggles turned off
                    // return at once. With A, B and C and B on, turning A on sets B and C off, and
                    // both listeners return.
                    if (!value) return;
                    foreach (Toggle other in toggles)
                    {
                        if (other != on) other.isOn = false;
                    }
                });
            }
        }

        static MessageController Message(string name, Transform parent)
        {
            GameObject go = Kit.Go(name, parent, typeof(Animator));
            MessageController message = go.AddComponent<MessageController>();
            message.MainAnimator = go.GetComponent<Animator>();
            message.MainPanel = Kit.Go("Panel", go.transform);
            Transform p = message.MainPanel.transform;
            message.LoadingTitleField = Kit.Text("Loading", p);
            message.TitleField = Kit.Text("Title", p);
            // The outline field and the title field are the same Text.
            message.TitleOutline = message.TitleField;
            message.DescriptionField = Kit.Text("Description", p);
            message.OkButton = Kit.Button("Ok", p);
            message.CancelButton = Kit.Button("Cancel", p);
            message.AgainButton = Kit.Button("Again", p);
            message.OkMode = new Color(0f, 1f, 0f, 1f);
            message.AgainMode = Color.yellow;
            message.CancelMode = Color.red;
            // Only the inner panel starts hidden; the object holding the controller and its
            // Animator stays active.
            message.MainPanel.SetActive(false);
            return message;
        }

        static Image[] Images(string prefix, Transform parent, int count)
        {
            Image[] images = new Image[count];
            for (int i = 0; i < count; i++)
            {
                // Images are named with the prefix and their index, so the prefix Slot with a
                // count of 3 gives Slot0, Slot1 and Slot2.
                images[i] = Kit.Image(prefix + i, parent);
            }
            return images;
        }

        #endregion
    }
}
