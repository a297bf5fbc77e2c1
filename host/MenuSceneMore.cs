// The Main_Menu scene's other panels: chests and cards, leaderboard, credits, exceptions, tutorials.
using UnityEngine;
using UnityEngine.UI;
using Kit = Host.Build;

namespace Host
{
    public static partial class MenuScene
    {
        /// <summary>Chests bought with keys, a key by video, and the card deal; a card's show clip ends in ShowCompleted.</summary>
        static ChestPanel Chest(Transform parent)
        {
            GameObject go = Kit.Go("Chest", parent, typeof(Animator));
            ChestPanel chest = go.AddComponent<ChestPanel>();
            Transform t = go.transform;
            chest.MainAnimator = go.GetComponent<Animator>();
            chest.CloseButton = Kit.Button("Close", t, chest.Hide);
            chest.KeyField = Kit.Text("Key", t);
            chest.Timer = Kit.Text("Timer", t);
            chest.TapsellButton = Kit.Button("Video", t, chest.PlayerWantVideo);
            // The video button's transform is the parent here, so the three "Point" images sit
            // inside the button and move and hide with it.
            chest.TapsellPoints = Images("Point", chest.TapsellButton.transform, 3);
            // 60 * 9 evaluates to 540.
            chest.RestTime = 60 * 9;
            chest.VideoDialogs = Kit.Dialogs(13f, 14f);
            chest.SelectChest = Kit.Line(14f, 15f);
            chest.SelectTake = Kit.Line(15f, 16f);
            chest.ChestBackground = Kit.Image("Background", t);

            chest.ChestsPanel = Kit.Go("Chests", t);
            // Each Package call passes the sprite name, the key cost, one percent value, the
            // number of cards dealt and the card types it can deal; Chest_Medium, for example,
            // costs 3 keys, starts at 10 percent and deals 4 cards drawn from five types.
            chest.PackageList = new ChestPackage[]
            {
                Package("Chest_Small", 1, 0, 3, CardType.Coin, CardType.Stick, CardType.Shield, CardType.Magnet),
                Package("Chest_Medium", 3, 10, 4, CardType.Coin, CardType.Stick, CardType.Bolt, CardType.Dunky, CardType.Key),
                Package("Chest_Large", 5, 25, 5, CardType.Coin, CardType.Heart, CardType.Key, CardType.Bolt, CardType.Dunky, CardType.Shield)
            };
            // ChestList is sized from PackageList, so each package gets exactly one chest button
            // at the same index; a fourth package would add a fourth button with no other change
            // here.
            chest.ChestList = new ChestProperty[chest.PackageList.Length];
            for (int i = 0; i < chest.ChestList.Length; i++)
            {
                // The buttons are named Chest0, Chest1 and Chest2 under ChestsPanel; the object
                // gets Image and Button up front, so the GetComponent<Button> on the next line
                // finds the button.
                ChestProperty property = Kit.Ui("Chest" + i, chest.ChestsPanel.transform, typeof(Image), typeof(Button)).AddComponent<ChestProperty>();
                // Clicking calls Select on this chest's own ChestProperty, so the listener needs
                // no loop index and is safe from the shared loop variable.
                property.GetComponent<Button>().onClick.AddListener(property.Select);
                property.KeyField = Kit.Text("Key", property.transform);
                property.PercentField = Kit.Text("Percent", property.transform);
                property.TrueColor = Color.white;
                chest.ChestList[i] = property;
            }

            // The card deal is a separate CardsPanel object under the chest; it is filled in
            // below, switched off once it is complete and then handed to the chest as CardPanel.
            GameObject cardsGo = Kit.Go("Cards", t);
            CardsPanel cards = cardsGo.AddComponent<CardsPanel>();
            Transform ct = cardsGo.transform;
            // PercentField is only the holder object; the text that shows the chance is
            // PercentChance, inside it.
            cards.PercentField = Kit.Go("Percent", ct);
            cards.PercentChance = Kit.Text("Text", cards.PercentField.transform);
            cards.TakeButton = Kit.Button("Take", ct, cards.TakeCards).gameObject;
            cards.ResetButton = Kit.Button("Reset", ct, cards.ShowResetPnale).gameObject;
            cards.PopupPanel = Kit.Go("Popup", ct);
            cards.DescriptionField = Kit.Text("Description", cards.PopupPanel.transform);
            // The popup's close button is not stored; only its click through to HidePopup is
            // needed.
            Kit.Button("Close", cards.PopupPanel.transform, cards.HidePopup);
            // The reset confirmation has its own Animator; Yes goes to ResetChest, No goes to
            // CloseResetPanel, and HeartField is a text inside it.
            cards.ResetPanel = Kit.Add<Animator>("ResetPanel", ct);
            cards.HeartField = Kit.Text("Heart", cards.ResetPanel.transform);
            Kit.Button("Yes", cards.ResetPanel.transform, cards.ResetChest);
            Kit.Button("No", cards.ResetPanel.transform, cards.CloseResetPanel);
            cards.ResetPrice = 5;
            cards.RollingCards = Kit.Line(16f, 17f);
            cards.CompletedShowCards = Kit.Line(17f, 18f);
            cards.SelectReset = Kit.Line(18f, 19f);

            // This second object named "Cards" sits inside cardsGo and holds only the grid of card
            // slots.
            cards.CardsLayout = Kit.Go("Cards", ct).AddComponent<GridLayoutGroup>();
            // Five slots are built, which equals the largest CardAmount in PackageList
            // (Chest_Large's 5).
            cards.Cards = new CardProperty[5];
            for (int i = 0; i < cards.Cards.Length; i++)
            {
                GameObject cardGo = Kit.Ui("Card" + i, cards.CardsLayout.transform, typeof(Animator), typeof(Image), typeof(Button));
                CardProperty card = cardGo.AddComponent<CardProperty>();
                card.MainAnimator = cardGo.GetComponent<Animator>();
                card.SelectButton = cardGo.GetComponent<Button>();
                card.SelectButton.onClick.AddListener(card.Open);
                card.ItemField = Kit.Image("Item", cardGo.transform);
                card.Combo = Kit.Text("Combo", cardGo.transform);
                // Each card registers its own ShowCompleted on its Animator's Show parameter
                // becoming true, with ClipLength passed as the timing.
                card.MainAnimator.OnParameter("Show", true, ClipLength, card.ShowCompleted);
                cards.Cards[i] = card;
            }

            cards.ItemLayout = Kit.Go("Items", ct).AddComponent<GridLayoutGroup>();
            // Items follow the declaration order of the CardType names, so Items[i] belongs to the
            // i-th name.
            string[] names = System.Enum.GetNames(typeof(CardType));
            cards.Items = new ChestItemProperty[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Copying i into index gives each popup lambda its own value; a lambda that
                // captured the for variable itself would see its final value, names.Length, in
                // every button.
                int index = i;
                // The cast (CardType)i matches names[i] only while CardType's values run 0, 1, 2
                // and so on, in declaration order.
                cards.Items[i] = new ChestItemProperty
                {
                    Name = names[i],
                    CardImage = Kit.Sprite("Card_" + names[i]),
                    ItemField = Kit.Button(names[i], cards.ItemLayout.transform, () => cards.ShowPopup(index)).gameObject,
                    ComboList = Combos((CardType)i)
                };
            }
            // The card panel is switched off only after all of its parts exist, so it starts
            // hidden.
            cardsGo.SetActive(false);

            chest.CardPanel = cards;
            chest.MessagePanel = Message("Message", t);
            return chest;
        }

        static ChestPackage Package(string image, uint key, int percent, int cards, params CardType[] items)
        {
            // The single percent argument is written to both ChancePercent and DisplayPercent, so
            // the two start equal.
            return new ChestPackage { ChestImage = Kit.Sprite(image), Key = key, ChancePercent = percent, DisplayPercent = percent, CardAmount = cards, ItemsList = items };
        }

        /// <summary>Amounts a card of the type can carry, with cumulative chances up to 100.</summary>
        static ComboValue[] Combos(CardType type)
        {
            int[] values;
            // Coin cards carry 50, 100 or 250, Stick cards 5, 10 or 20, and every other type 1, 2
            // or 3.
            switch (type)
            {
                case CardType.Coin: values = new[] { 50, 100, 250 }; break;
                case CardType.Stick: values = new[] { 5, 10, 20 }; break;
                default: values = new[] { 1, 2, 3 }; break;
            }
            // Read as running totals, these give shares of 60, 30 and 10 percent; a Coin card, for
            // example, carries 50 in 60 percent of cases, 100 in 30 and 250 in 10.
            float[] chances = { 60f, 90f, 100f };
            // The result is sized from values, so chances must have at least as many entries; here
            // both arrays have three.
            ComboValue[] combos = new ComboValue[values.Length];
            for (int i = 0; i < combos.Length; i++)
            {
                combos[i] = new ComboValue { Value = values[i], Chance = chances[i] };
            }
            return combos;
        }

        /// <summary>The leaderboard's podiums, score-band tabs and player rows.</summary>
        static LeaderboardController Leaderboard(Transform parent, Menu menu)
        {
            GameObject go = Kit.Go("Leaderboard", parent, typeof(Animator));
            LeaderboardController board = go.AddComponent<LeaderboardController>();
            Transform t = go.transform;
            board.CloseButton = Kit.Button("Close", t, board.Hide);
            board.ProfileAnimator = Kit.Add<Animator>("ProfileTab", t);
            board.PlayerIcon = Kit.Image("PlayerIcon", t);
            // PlayerFileds is the local player's own row, built with the same Row helper as the
            // list rows.
            board.PlayerFileds = Row("Player", t);
            // Both exception arrays are set to empty arrays rather than left null.
            board.ExceptionsFields = new LeaderboardProperty[0];
            board.ExceptionPlayerObjectFields = new GameObject[0];

            board.BlackMessageBox = Kit.Image("MessageBox", t);
            // The two texts inside the message box are not stored, and the box is switched off
            // before the board first shows.
            Kit.Text("Black", board.BlackMessageBox.transform);
            Kit.Text("Light", board.BlackMessageBox.transform);
            board.BlackMessageBox.gameObject.SetActive(false);

            Transform tabs = Kit.Go("Tabs", t).transform;
            board.ScoreRangeToggleTabs = new Toggle[9];
            // Entry i calls the i-th SetScoreGroup setter, so tab i+1 drives group i+1; the table
            // and the nine tabs must stay the same length.
            System.Action<MainMenuStatic, bool>[] groups =
            {
                (m, on) => m.SetScoreGroup1(on), (m, on) => m.SetScoreGroup2(on), (m, on) => m.SetScoreGroup3(on),
                (m, on) => m.SetScoreGroup4(on), (m, on) => m.SetScoreGroup5(on), (m, on) => m.SetScoreGroup6(on),
                (m, on) => m.SetScoreGroup7(on), (m, on) => m.SetScoreGroup8(on), (m, on) => m.SetScoreGroup9(on)
            };
            LeaderboardToggleAnim[] anims = new LeaderboardToggleAnim[groups.Length];
            for (int i = 0; i < groups.Length; i++)
            {
                board.ScoreRangeToggleTabs[i] = Kit.Toggle("Tab" + (i + 1), tabs);
                anims[i] = Kit.Add<LeaderboardToggleAnim>("Anim", board.ScoreRangeToggleTabs[i].transform);
                // Moving the animation object to sibling index 0 makes Unity UI draw it first,
                // behind the toggle's other children.
                anims[i].transform.SetSiblingIndex(0);
                Images("Part", anims[i].transform, 3);
            }
            // The nine tabs are grouped only after all of them exist, and their listeners are
            // attached in the next loop.
            Group(board.ScoreRangeToggleTabs);
            for (int i = 0; i < groups.Length; i++)
            {
                // Copying groups[i] gives each lambda its own setter; menu.Static is read only
                // when a tab changes, not while the board is built.
                System.Action<MainMenuStatic, bool> group = groups[i];
                board.ScoreRangeToggleTabs[i].onValueChanged.AddListener(on => group(menu.Static, on));
                // anims[i] is read now and bound as a method group, so this line has no capture
                // problem.
                board.ScoreRangeToggleTabs[i].onValueChanged.AddListener(anims[i].OnValueChange);
            }
            // Added last among the tabs, the cover is drawn above all nine of them.
            Kit.Image("Cover", tabs);

            board.Sakoo = Kit.Go("Podium", t).transform;
            board.GoldSakoo = Kit.Go("GoldPodium", t);
            board.GoldSakoo.SetActive(false);
            board.TopPlayerProfiles = Kit.Go("TopPlayers", t);
            board.TopsFields = Rows("Top", board.TopPlayerProfiles.transform, 3);
            // Top icons sit under the podium, while the King icons below sit under GoldSakoo,
            // which starts switched off.
            board.TopPlayerIcons = Images("TopIcon", board.Sakoo, 3);
            board.KingPlayerProfiles = Kit.Go("KingPlayers", t);
            board.KingsFields = Rows("King", board.KingPlayerProfiles.transform, 3);
            board.KingPlayerIcons = Images("KingIcon", board.GoldSakoo.transform, 3);

            board.Scroll = Kit.Go("Scroll", t).transform;
            board.ScrollLeft = Kit.Go("Left", board.Scroll).transform;
            board.ScrollRight = Kit.Go("Right", board.Scroll).transform;
            board.ScrollViewLeft = Kit.Go("ViewLeft", t).transform;
            board.ScrollViewRight = Kit.Go("ViewRight", t).transform;
            // The two view anchors are placed 250 units to either side of the board's origin.
            board.ScrollViewLeft.localPosition = new Vector3(-250f, 0f, 0f);
            board.ScrollViewRight.localPosition = new Vector3(250f, 0f, 0f);
            board.OtherPlayerProfiles = Kit.Go("OtherPlayers", board.Scroll);
            // Ten winner rows and ten loser rows share OtherPlayerProfiles, while their icons are
            // kept separately under Scroll.
            board.WinnersFields = Rows("Winner", board.OtherPlayerProfiles.transform, 10);
            board.LosersFields = Rows("Loser", board.OtherPlayerProfiles.transform, 10);
            board.WinnerIcons = Images("WinnerIcon", board.Scroll, 10);
            board.LoserIcons = Images("LoserIcon", board.Scroll, 10);
            // OtherPlayerIcons holds only the local player's icon.
            board.OtherPlayerIcons = new Image[] { board.PlayerIcon };
            return board;
        }

        static LeaderboardProperty[] Rows(string prefix, Transform parent, int count)
        {
            LeaderboardProperty[] rows = new LeaderboardProperty[count];
            for (int i = 0; i < count; i++)
            {
                // Names join the prefix and the index; Rows("Top", ..., 3) gives Top0, Top1 and
                // Top2.
                rows[i] = Row(prefix + i, parent);
            }
            return rows;
        }

        /// <summary>A player row; the avatar's parent is the row, which HideFields switches off.</summary>
        static LeaderboardProperty Row(string name, Transform parent)
        {
            // All four fields are children of this one row object, so switching the row off hides
            // every field at once.
            Transform row = Kit.Go(name, parent).transform;
            return new LeaderboardProperty
            {
                AvatarField = Kit.Image("Avatar", row),
                NameField = Kit.Text("Name", row),
                RankField = Kit.Text("Rank", row),
                BestField = Kit.Text("Best", row)
            };
        }

        static CreditsController Credits(Transform parent)
        {
            GameObject go = Kit.Go("Credits", parent);
            CreditsController credits = go.AddComponent<CreditsController>();
            // The three texts are fixed strings placed in Content, and MaxVerticalPos is set to
            // 600.
            credits.Content = Kit.Rect("Content", go.transform);
            Kit.Text("Title", credits.Content, "Credits");
            Kit.Text("Team", credits.Content, "Design, code and art: the game's team");
            Kit.Text("Thanks", credits.Content, "Thanks for playing");
            credits.MaxVerticalPos = 600f;
            credits.CloseButton = Kit.Button("Close", go.transform, credits.Hide);
            return credits;
        }

        static ExceptionController Exception(Transform parent)
        {
            GameObject go = Kit.Go("Exception", parent);
            ExceptionController exception = go.AddComponent<ExceptionController>();
            exception.MainPanel = Kit.Go("Main", go.transform);
            // The message panel sits inside MainPanel rather than directly under the exception
            // root.
            exception.MessagePanel = Message("Message", exception.MainPanel.transform);
            return exception;
        }

        /// <summary>The help of the chapter, pre-play and upgrade panels: each opens by itself the first time its panel shows.</summary>
        static UiTutorialController Tutorial(Transform parent, Menu menu)
        {
            GameObject go = Kit.Go("Tutorial", parent);
            UiTutorialController tutorial = go.AddComponent<UiTutorialController>();
            tutorial.Background = Kit.Image("Background", go.transform);
            // The three panels are read from menu.Static and menu.Dynamic, so those panels must
            // already be built, or panels[i].transform throws.
            UiPanel[] panels = { menu.Static.ChapterPanel, menu.Dynamic.PrePlayPanel, menu.Static.UpgradePanel };
            tutorial.TutorialList = new UiTutorialProperty[panels.Length];
            for (int i = 0; i < panels.Length; i++)
            {
                UiTutorialProperty item = new UiTutorialProperty();
                item.Panel = panels[i];
                // The help button is added onto the panel itself; the cast to RectTransform throws
                // InvalidCastException if the button's transform is a plain Transform.
                item.TutorialButton = (RectTransform)Kit.Button("Help", panels[i].transform).transform;
                // The help page sits under the tutorial background and takes its name from the
                // panel, so a panel named X gets a page named XHelp.
                item.TutorialField = Kit.Go(panels[i].name + "Help", tutorial.Background.transform);
                Kit.Text("Text", item.TutorialField.transform, "How the " + panels[i].name + " panel works");
                // Every help page's close button calls the same ClearTutorial.
                Kit.Button("Close", item.TutorialField.transform, tutorial.ClearTutorial);
                tutorial.TutorialList[i] = item;
            }
            return tutorial;
        }

        /// <summary>
        /// The step-by-step guide: "Welcome" shows the free-key button when the main menu first
        /// appears and passes on its click; "Shop" shows the currency fields when ShowStep asks.
        /// </summary>
        static void TutorialSteps(Transform parent, GameObject mainMenu)
        {
            GameObject go = Kit.Go("TutorialUI", parent);
            TutorialManagerUI manager = go.AddComponent<TutorialManagerUI>();
            manager.EnableTutorial = true;
            manager.TransparentLayer = Kit.Image("Layer", go.transform);
            // For the layer only the Image component is disabled, while the touch icon and the
            // message box have their whole game objects switched off.
            manager.TransparentLayer.enabled = false;
            manager.TouchIcon = Kit.Image("Touch", go.transform).gameObject;
            manager.TouchIcon.SetActive(false);
            // The three sprites are stored in the order Hi, Attention, What.
            manager.IconList = new Sprite[] { Kit.Sprite("Icon_Hi"), Kit.Sprite("Icon_Attention"), Kit.Sprite("Icon_What") };
            TutorialMessageBox box = Kit.Ui("MessageBox", go.transform, typeof(Image)).AddComponent<TutorialMessageBox>();
            box.MessageBox = box.GetComponent<Image>();
            box.FrameImage = Kit.Image("Frame", box.transform);
            box.MessageIcon = Kit.Image("Icon", box.transform);
            box.MessageText = Kit.Text("Text", box.transform);
            box.gameObject.SetActive(false);
            manager.MessageBoxDown = box;

            // Transform.Find returns null when parent has no such child, and .gameObject then
            // throws, so the button must be built under parent before this method runs.
            GameObject tapligh = parent.Find("TaplighButton").gameObject;
            manager.Steps = new TutorialStepUI[]
            {
                new TutorialStepUI
                {
                    // The Welcome step uses the same button for the highlighted object, the click
                    // pass-through and the touch icon target.
                    Name = "Welcome", UsedObjectList = new Transform[] { tapligh.transform }, EnableObject = mainMenu,
                    ClickPassObject = tapligh, TouchObject = tapligh, Message = "Open a chest with keys: watch a video for a free key", MessageIconType = TutorialMessageIconType.Hi
                },
                new TutorialStepUI
                {
                    Name = "Shop", UsedObjectList = new Transform[] { parent.Find("Currency") },
                    Message = "Your coins and hearts: buy more in the shop", MessageIconType = TutorialMessageIconType.Attention
                }
            };
        }

        /// <summary>The testers' panel: a log, and an amount of a currency or a status given to the player.</summary>
        static void DevTools(Transform parent)
        {
            Transform t = Kit.Go("DevTools", parent).transform;
            DebuggerLog debug = Kit.Ui("DebuggerLog", t).AddComponent<DebuggerLog>();
            Transform d = debug.transform;
            debug.LogField = Kit.Text("Log", d);
            // AmountField is the input field's child Text named "Text", not the input field
            // itself.
            debug.AmountField = Kit.InputField("Amount", d).transform.Find("Text").GetComponent<Text>();
            debug.OptionList = Dropdown("Option", d, debug.SetOption, "Currency", "Status");
            // Options come from the enum names, so a dropdown index matches the enum's declaration
            // order.
            debug.CurrencyList = Dropdown("Currency", d, debug.SetCurrencyItem, System.Enum.GetNames(typeof(CurrencyType)));
            debug.StatusList = Dropdown("Status", d, debug.SetStatusItem, System.Enum.GetNames(typeof(PlayerStatusModel)));
            Kit.Button("Submit", d, debug.Submit);
            Kit.Button("Clear", d, debug.Reset);
        }

        static Dropdown Dropdown(string name, Transform parent, UnityEngine.Events.UnityAction<int> onChange, params string[] options)
        {
            Dropdown list = Kit.Ui(name, parent, typeof(Image)).AddComponent<Dropdown>();
            foreach (string option in options)
            {
                // Options are appended in argument order, so option i is the string at index i of
                // options.
                list.options.Add(new Dropdown.OptionData(option));
            }
            list.onValueChanged.AddListener(onChange);
            return list;
        }
    }
}
