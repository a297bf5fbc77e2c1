// The Main_Menu scene's panels: profile, registry, settings, chapters, pre-play, upgrades, shop.
using UnityEngine;
using UnityEngine.UI;
using Kit = Host.Build;

namespace Host
{
    public static partial class MenuScene
    {
        /// <summary>
        /// This order sets the order of the PrePlay power-up rows and the indices in PowerupFields.
        /// </summary>
        static readonly string[] Powerups = { "Shield", "Bolt", "Dunky", "Magnet" };

        static ProfilePanelController Profile(Transform parent)
        {
            GameObject go = Kit.Go("Profile", parent, typeof(Animator));
            ProfilePanelController profile = go.AddComponent<ProfilePanelController>();
            Transform t = go.transform;
            profile.MainProfile = Kit.Go("MainProfile", t);
            Transform head = profile.MainProfile.transform;
            profile.AvatarField = Kit.Image("Avatar", head);
            profile.NameField = Kit.Text("Name", head);
            profile.NameField.gameObject.AddComponent<SetPersian>();
            profile.CoinField = Kit.Text("Coin", head);
            profile.GemField = Kit.Text("Gem", head);
            profile.StatusToggle = Kit.Toggle("StatusTab", head);
            profile.AchievementToggle = Kit.Toggle("AchievementTab", head);
            profile.DoneToggle = Kit.Toggle("DoneTab", head);
            // Each tab's Animator is added onto its toggle's own game object.
            profile.StatusTab = profile.StatusToggle.gameObject.AddComponent<Animator>();
            profile.AchievementTab = profile.AchievementToggle.gameObject.AddComponent<Animator>();
            profile.DoneTab = profile.DoneToggle.gameObject.AddComponent<Animator>();
            Group(profile.StatusToggle, profile.AchievementToggle, profile.DoneToggle);
            // All three toggles call the same SetTab, which gets only the bool and not which
            // toggle changed.
            profile.StatusToggle.onValueChanged.AddListener(profile.SetTab);
            profile.AchievementToggle.onValueChanged.AddListener(profile.SetTab);
            profile.DoneToggle.onValueChanged.AddListener(profile.SetTab);
            Kit.Button("Open", t, profile.Click);
            profile.NewAchiveField = Kit.Go("NewAchive", t);

            // MainPanel holds the status, achievement and done pages, while the tabs and the Open
            // button sit elsewhere under the profile root.
            profile.MainPanel = Kit.Go("Main", t);
            Transform main = profile.MainPanel.transform;
            // PlayerStatusUi is made with new rather than added as a component; its fields point
            // at the texts built under its Content rect.
            PlayerStatusUi status = new PlayerStatusUi();
            status.Panel = Kit.Go("Status", main);
            status.StatusContentFrame = Kit.Rect("Content", status.Panel.transform);
            Transform s = status.StatusContentFrame;
            status.HighScoreField = Kit.Text("HighScore", s);
            status.TotalCoinField = Kit.Text("TotalCoin", s);
            status.TotalBreakStickField = Kit.Text("TotalBreakStick", s);
            status.TotalKillField = Kit.Text("TotalKill", s);
            status.WolfTypeOneKillField = Kit.Text("WolfTypeOneKill", s);
            status.WolfTypeTwoKillField = Kit.Text("WolfTypeTwoKill", s);
            status.WolfTypeThreeKillField = Kit.Text("WolfTypeThreeKill", s);
            status.SquirrelKillField = Kit.Text("SquirrelKill", s);
            status.SawKillField = Kit.Text("SawKill", s);
            status.MushroomKillField = Kit.Text("MushroomKill", s);
            profile.StatusPanel = status;

            PlayerAchievementUi achievements = new PlayerAchievementUi();
            // The only NewAchive image is an Image added onto NewAchiveField itself.
            achievements.NewAchiveImages = new Image[] { profile.NewAchiveField.AddComponent<Image>() };
            // The foreground sits under the profile root t, not inside MainPanel.
            achievements.Forgraound = Kit.Go("Foreground", t);
            achievements.CoinImage = Kit.Sprite("Reward_Coin");
            achievements.HeartImage = Kit.Sprite("Reward_Heart");
            achievements.KeyImage = Kit.Sprite("Reward_Key");
            achievements.Panel = Kit.Go("Achievements", main);
            achievements.AchievementContentFrame = Kit.Rect("Content", achievements.Panel.transform);
            achievements.AchievementContentGride = achievements.AchievementContentFrame.gameObject.AddComponent<GridLayoutGroup>();
            achievements.AchievementMaxItemInRow = 1;
            // The row prefab is built once here and stored for the list; the done list below gets
            // its own prefab the same way.
            achievements.AchievementFieldPrefab = AchievementPrefab();
            achievements.DonePanel = Kit.Go("Done", main);
            achievements.DoneContentFrame = Kit.Rect("Content", achievements.DonePanel.transform);
            achievements.DoneContentGride = achievements.DoneContentFrame.gameObject.AddComponent<GridLayoutGroup>();
            achievements.DoneMaxItemInRow = 1;
            achievements.DoneFieldPrefab = DonePrefab();
            profile.AchievementPanel = achievements;
            return profile;
        }

        /// <summary>A row of the achievement list; its reward button pays the reward.</summary>
        static GameObject AchievementPrefab()
        {
            GameObject go = GameObject.CreatePrefab("AchievementField");
            AchievementField field = go.AddComponent<AchievementField>();
            Transform t = go.transform;
            field.NameField = Kit.Text("Name", t);
            field.DescriptionField = Kit.Text("Description", t);
            field.AmountBlackField = Kit.Text("AmountBlack", t);
            field.AmountWhiteField = Kit.Text("AmountWhite", t);
            field.ImageField = Kit.Image("Image", t);
            field.SubImage = Kit.Image("Level", t);
            field.AmountBar = Kit.Slider("Amount", t);
            field.RewardButton = Kit.Button("Reward", t, field.PressRewardButton);
            // RewardField is the first Text found under the reward button, searching inactive
            // children too; the RewardImage added next is an Image, so it cannot take that place.
            field.RewardField = field.RewardButton.GetComponentInChildren<Text>(true);
            field.RewardImageField = Kit.Image("RewardImage", field.RewardButton.transform);
            // The label and the reward image are gathered as one Graphic array.
            field.RewardButtonChild = new Graphic[] { field.RewardField, field.RewardImageField };
            // Mid grey at full opacity: 0.5 for each colour channel, 1 for alpha.
            field.DisableColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            return go;
        }

        static GameObject DonePrefab()
        {
            GameObject go = GameObject.CreatePrefab("DoneField");
            DoneField field = go.AddComponent<DoneField>();
            field.NameField = Kit.Text("Name", go.transform);
            field.DescriptionField = Kit.Text("Description", go.transform);
            field.ImageField = Kit.Image("Image", go.transform);
            field.SubImage = Kit.Image("Level", go.transform);
            return go;
        }

        /// <summary>Nickname and avatar screens; the submit buttons refuse what the code marks not interactable.</summary>
        static RegistryController Registry(Transform parent, Text profileName)
        {
            GameObject go = Kit.Go("Registry", parent, typeof(Animator));
            RegistryController registry = go.AddComponent<RegistryController>();
            registry.RegistryAnimator = go.GetComponent<Animator>();
            // A nickname is bounded to 3 to 12 characters.
            registry.NicknameMinLimit = 3;
            registry.NicknameMaxLimit = 12;
            registry.MaxItemInRow = 3;

            Transform nick = Kit.Go("Nickname", go.transform).transform;
            registry.NicknameField = Kit.InputField("Field", nick);
            // CheckNicknameField runs on every edit of the field's text.
            registry.NicknameField.onValueChanged.AddListener(registry.CheckNicknameField);
            // NickNameText is the input field's child named "Text"; if that child is missing, Find
            // returns null and GetComponent throws.
            registry.NickNameText = registry.NicknameField.transform.Find("Text").GetComponent<Text>();
            registry.NickNameTextTemp = Kit.Text("Shown", nick);
            registry.NicknameSubmitButton = Kit.Button("Submit", nick, registry.SubmitNickname);
            registry.NicknameCloseButton = Kit.Button("Close", nick, registry.Hide);
            registry.NicknameLoading = Kit.Go("Loading", nick);
            registry.NicknameLoading.SetActive(false);
            registry.NicknameAlert = Kit.Go("Alert", nick);
            Kit.Text("Text", registry.NicknameAlert.transform, "This nickname is not allowed");
            registry.NicknameAlert.SetActive(false);
            // The registry keeps the Text passed in by the caller as namefild.
            registry.namefild = profileName;

            Transform avatar = Kit.Go("Avatar", go.transform).transform;
            registry.AvatarPreview = Kit.Image("Preview", avatar);
            registry.ContentFrame = Kit.Rect("Content", avatar);
            registry.ContentGride = registry.ContentFrame.gameObject.AddComponent<GridLayoutGroup>();
            Kit.Button("Submit", avatar, registry.SubmitAvatar);
            GameObject field = GameObject.CreatePrefab("AvatarField");
            field.AddComponent<Image>();
            // Setting targetGraphic to the field's own Image makes the button's colour transitions
            // tint that image.
            field.AddComponent<Button>().targetGraphic = field.GetComponent<Image>();
            registry.AvatarFieldPrefab = field;
            return registry;
        }

        static SettingController Setting(Transform parent)
        {
            GameObject go = Kit.Go("Setting", parent, typeof(Animator));
            SettingController setting = go.AddComponent<SettingController>();
            setting.MainAnimator = go.GetComponent<Animator>();
            PanelEvents(setting, setting.MainAnimator);
            setting.MusicSwitch = Kit.Toggle("Music", go.transform);
            setting.EffectSwitch = Kit.Toggle("Effect", go.transform);
            // Of the four toggles, only RightHand gets the extra true argument.
            setting.RightHand = Kit.Toggle("RightHand", go.transform, true);
            setting.LeftHand = Kit.Toggle("LeftHand", go.transform);
            Group(setting.RightHand, setting.LeftHand);
            // Only LeftHand is wired to SetHand, so SetHand receives LeftHand's state and nothing
            // from RightHand.
            setting.LeftHand.onValueChanged.AddListener(setting.SetHand);
            Kit.Button("Close", go.transform, setting.Hide);
            return setting;
        }

        /// <summary>One item per chapter; an item's hide clip ends in HideCompleted.</summary>
        static ChapterController Chapters(Transform parent)
        {
            GameObject go = Kit.Go("Chapters", parent);
            ChapterController chapters = go.AddComponent<ChapterController>();
            // The chapter count comes from a Resources asset; if none is found at
            // ChapterProperty.ResourcePath, Load returns null and this line throws.
            int count = Resources.Load<ChapterProperty>(ChapterProperty.ResourcePath).Chapters.Length;
            chapters.Items = new ChapterItemProperty[count];
            for (int i = 0; i < count; i++)
            {
                // Items are named Item0, Item1 and so on, one for each chapter in that asset.
                GameObject itemGo = Kit.Go("Item" + i, go.transform, typeof(Animator));
                ChapterItemProperty item = itemGo.AddComponent<ChapterItemProperty>();
                item.MainAnimator = itemGo.GetComponent<Animator>();
                item.NameField = Kit.Text("Name", itemGo.transform);
                item.HighScoreField = Kit.Text("HighScore", itemGo.transform);
                item.PreviewField = Kit.Image("Preview", itemGo.transform);
                Kit.Button("Play", itemGo.transform, item.Play);
                Kit.Button("Leaderboard", itemGo.transform, item.Leaderboard);
                // Each item registers HideCompleted on its Show parameter becoming false, with
                // ClipLength passed as the timing.
                item.MainAnimator.OnParameter("Show", false, ClipLength, item.HideCompleted);
                chapters.Items[i] = item;
            }
            // Buttons holds only the close button.
            chapters.Buttons = new Button[] { Kit.Button("Close", go.transform, chapters.Hide) };
            return chapters;
        }

        /// <summary>Pre-play: power-up list, two slots, the mini shop and the stick panel.</summary>
        static PrePlayController PrePlay(Transform parent, MainMenuDynamic dynamic)
        {
            GameObject go = Kit.Go("PrePlay", parent, typeof(Animator));
            PrePlayController prePlay = go.AddComponent<PrePlayController>();
            Transform t = go.transform;
            PanelEvents(prePlay, go.GetComponent<Animator>());
            prePlay.PreviewAnimator = Kit.Add<Animator>("Preview", t);
            prePlay.ImageField = Kit.Image("Image", prePlay.PreviewAnimator.transform);
            prePlay.TitleField = Kit.Text("Title", prePlay.PreviewAnimator.transform);
            prePlay.DescriptionField = Kit.Text("Description", prePlay.PreviewAnimator.transform);

            Transform shop = Kit.Go("MiniShop", t).transform;
            prePlay.PriceField = Kit.Text("Price", shop);
            prePlay.AmountField = Kit.Text("Amount", shop);
            prePlay.BuyButton = Kit.Button("Buy", shop, prePlay.ItemBuy);
            prePlay.SliderField = Kit.Slider("Slider", shop, 1, 1, 10);
            // wholeNumbers makes the slider snap to integer values.
            prePlay.SliderField.wholeNumbers = true;
            prePlay.SliderField.onValueChanged.AddListener(prePlay.SliderChange);
            prePlay.LocalCursor = Kit.Image("Cursor", t);

            Transform fields = Kit.Go("Powerups", t).transform;
            // PowerupFields gets one entry per Powerups name, in the same order.
            prePlay.PowerupFields = new PowerupFieldProperty[Powerups.Length];
            for (int i = 0; i < Powerups.Length; i++)
            {
                PowerupFieldController field = Kit.Add<PowerupFieldController>(Powerups[i], fields);
                field.ImageField = Kit.Image("Image", field.transform);
                field.AmountField = Kit.Text("Amount", field.transform);
                field.EmptyField = Kit.Image("Empty", field.transform);
                prePlay.PowerupFields[i].Controller = field;
            }
            Transform slots = Kit.Go("Slots", t).transform;
            // Two slots are built, Slot0 and Slot1.
            prePlay.SelectFields = new SelectFieldController[2];
            for (int i = 0; i < prePlay.SelectFields.Length; i++)
            {
                SelectFieldController slot = Kit.Add<SelectFieldController>("Slot" + i, slots);
                slot.ImagePanel = Kit.Go("Panel", slot.transform).transform;
                slot.ImageField = Kit.Image("Image", slot.ImagePanel);
                slot.AmountField = Kit.Text("Amount", slot.ImagePanel);
                prePlay.SelectFields[i] = slot;
            }
            // dynamic must not be null here, because the PlayGame method group is bound when this
            // line runs.
            Kit.Button("Play", t, dynamic.PlayGame);
            // Closing hides the panel, then hands back to the chapter list.
            Kit.Button("Close", t, prePlay.Hide).onClick.AddListener(prePlay.Closed);
            // The Stick button opens the stick panel with true, and the panel's Back button closes
            // it with false.
            Kit.Button("Stick", t, () => prePlay.ShowStickPanel(true));
            Kit.Button("Upgrade", t, prePlay.ShowUpgradeMenu);

            // The stick panel is created under parent, not under the pre-play panel, so the two
            // are siblings.
            GameObject stickGo = Kit.Go("StickPanel", parent, typeof(Animator));
            MainMenuPanel stick = stickGo.AddComponent<MainMenuPanel>();
            stick.MainAnimator = stickGo.GetComponent<Animator>();
            PanelEvents(stick, stick.MainAnimator);
            // The show clip switches the panel's parts back on (its hide end switches them off).
            stick.MainAnimator.OnParameter("Show", true, 0f, () =>
            {
                // Every direct child of the stick panel is switched back on, but not deeper
                // descendants that were switched off on their own.
                for (int i = 0; i < stickGo.transform.childCount; i++) stickGo.transform.GetChild(i).gameObject.SetActive(true);
            });
            prePlay.StickPanel = stick;
            prePlay.PriceCoinField = Kit.Text("PriceCoin", stickGo.transform);
            prePlay.StickAmountField = Kit.Text("StickAmount", stickGo.transform);
            prePlay.StickFactorField = Kit.Text("StickFactor", stickGo.transform);
            prePlay.BuyWithCoinButton = Kit.Button("Buy", stickGo.transform, prePlay.BuyStickWithCoin);
            // SliderLimit is read once, here, so a later change to it does not move the slider's
            // maximum.
            prePlay.StickSliderField = Kit.Slider("Slider", stickGo.transform, 1, 1, prePlay.SliderLimit);
            prePlay.StickSliderField.wholeNumbers = true;
            prePlay.StickSliderField.onValueChanged.AddListener(prePlay.StickSliderChange);
            Kit.Button("Back", stickGo.transform, () => prePlay.ShowStickPanel(false));
            // The stick panel starts switched off until the Stick button asks for it.
            stickGo.SetActive(false);
            return prePlay;
        }

        /// <summary>Upgrade rows for the four power-ups and the heart, and the buy popup.</summary>
        static UpgradeController Upgrade(Transform parent)
        {
            GameObject go = Kit.Go("Upgrade", parent, typeof(Animator));
            UpgradeController upgrade = go.AddComponent<UpgradeController>();
            Transform t = go.transform;
            upgrade.CloseButton = Kit.Button("Close", t, upgrade.Hide);
            upgrade.ItemsScroll = Kit.Ui("Items", t).AddComponent<ScrollRect>();
            upgrade.ItemsScroll.content = Kit.Rect("Content", upgrade.ItemsScroll.transform);
            // Rows are named after the four power-ups plus Heart, and this order sets the indices
            // in PowerupFieldList.
            string[] rows = { "Shield", "Bolt", "Dunky", "Magnet", "Heart" };
            upgrade.PowerupFieldList = new UpgradeField[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                GameObject rowGo = Kit.Ui(rows[i], upgrade.ItemsScroll.content, typeof(Image), typeof(Button));
                UpgradeField row = rowGo.AddComponent<UpgradeField>();
                row.ButtonField = rowGo.GetComponent<Button>();
                row.ButtonField.onClick.AddListener(row.Selecting);
                row.ImageField = Kit.Image("Image", rowGo.transform);
                row.PriceField = Kit.Text("Price", rowGo.transform);
                row.CompletedField = Kit.Image("Completed", rowGo.transform);
                // Each row has six level markers, Level0 to Level5, each with its own Check image
                // at the same index in CheckField.
                row.LevelField = new GameObject[6];
                row.CheckField = new Image[6];
                for (int j = 0; j < row.LevelField.Length; j++)
                {
                    row.LevelField[j] = Kit.Go("Level" + j, rowGo.transform);
                    row.CheckField[j] = Kit.Image("Check", row.LevelField[j].transform);
                }
                upgrade.PowerupFieldList[i] = row;
            }
            // The buy popup is an Animator child named Popup; its fields and buttons are built
            // inside it.
            upgrade.DisplayTarget = Kit.Add<Animator>("Popup", t);
            Transform popup = upgrade.DisplayTarget.transform;
            upgrade.ImageField = Kit.Image("Image", popup);
            upgrade.NameField = Kit.Text("Name", popup);
            upgrade.DescriptionField = Kit.Text("Description", popup);
            upgrade.PriceField = Kit.Text("Price", popup);
            upgrade.BuyButton = Kit.Button("Buy", popup, upgrade.UpgradeItem);
            Kit.Button("Close", popup, upgrade.ClosePopup);
            return upgrade;
        }

        /// <summary>The shop: coin, heart and free pages, the social rewards and its message box; it lives on across loads.</summary>
        static GameObject Shop()
        {
            // Kit.Root takes no parent, unlike the panels built from the scene's parent.
            GameObject go = Kit.Root("Shop");
            go.AddComponent<Animator>();
            ShopController shop = go.AddComponent<ShopController>();
            go.AddComponent<AudioManager>();
            // AddComponent already returns the new AudioManager; it is fetched again here with
            // GetComponent.
            AudioManager sound = go.GetComponent<AudioManager>();
            Transform t = go.transform;
            shop.TargetMarket = ShopController.MARKET.CafeBazar;
            shop.PurchaseDialogs = Kit.Dialogs(11f, 12f, 12f, 13f);
            // The title text carries a Translator with the tag "Shop".
            Kit.Text("Title", t, "Shop").gameObject.AddComponent<Translator>().TranslateTag = "Shop";
            Kit.Button("Close", t, () => shop.Show(false));

            Transform tabs = Kit.Go("Tabs", t).transform;
            shop.CoinToggle = Kit.Toggle("Coin", tabs);
            shop.HeartToggle = Kit.Toggle("Heart", tabs);
            shop.FreeToggle = Kit.Toggle("Free", tabs);
            Group(shop.CoinToggle, shop.HeartToggle, shop.FreeToggle);
            // Each tab toggle calls both SetTab and the sound's ChangeTab, in that order.
            foreach (Toggle toggle in new[] { shop.CoinToggle, shop.HeartToggle, shop.FreeToggle })
            {
                toggle.onValueChanged.AddListener(shop.SetTab);
                toggle.onValueChanged.AddListener(sound.ChangeTab);
            }

            shop.CoinPanel = Kit.Go("CoinPanel", t);
            shop.CoinFrame = Kit.Rect("Frame", shop.CoinPanel.transform);
            shop.HeartPanel = Kit.Go("HeartPanel", t);
            shop.HeartFrame = Kit.Rect("Frame", shop.HeartPanel.transform);
            for (int i = 1; i <= 6; i++)
            {
                // Copying i into pack gives each buy lambda its own pack number, 1 to 6; capturing
                // i would give 7 to every button.
                int pack = i;
                // The coin frame and the heart frame each get six buttons named Pack1 to Pack6, so
                // the names repeat across the two frames.
                Kit.Button("Pack" + i, shop.CoinFrame, () => shop.BuyCoinPackage(pack));
                Kit.Button("Pack" + i, shop.HeartFrame, () => shop.BuyHeartPackage(pack));
            }
            shop.FreePanel = Kit.Go("FreePanel", t);
            shop.FreeFrame = Kit.Rect("Frame", shop.FreePanel.transform);
            SocialType[] socials = { SocialType.Facebook, SocialType.Instagram, SocialType.Telegram };
            shop.SocialItem = new SocialService[socials.Length];
            for (int i = 0; i < socials.Length; i++)
            {
                // Every social entry rewards 100 coins; only AddressType differs.
                SocialService social = new SocialService();
                social.AddressType = socials[i];
                social.RewardType = CurrencyType.Coin;
                social.RewardValue = 100;
                // MainButton gets no listener here; its Stay and Done children are built inside
                // it.
                social.MainButton = Kit.Button(socials[i].ToString(), shop.FreeFrame);
                social.StayPanel = Kit.Go("Stay", social.MainButton.transform);
                social.DonePanel = Kit.Go("Done", social.MainButton.transform);
                shop.SocialItem[i] = social;
            }
            // All three pages start switched off.
            shop.CoinPanel.SetActive(false);
            shop.HeartPanel.SetActive(false);
            shop.FreePanel.SetActive(false);
            shop.MessagePanel = Message("Message", t);
            return go;
        }
    }
}
