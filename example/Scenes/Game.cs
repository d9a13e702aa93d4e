// Scene 6, "singleplayerGame": the round. The camera holds gameConstructor and its neighbours; the world holds
// the well (floor on layer 8, walls on layer 9), the tile pool's holder and the prefabs (tiles on layer 0, the
// word bar's letters on layer 13); the canvas holds the score, the word bar's buttons, the badge bar, the badge
// panel with its Done button, the pause menu with its sound, music and vibration switches and the game-over panel;
// MainGameTheme on the camera turns them light. Parts of the panels this round does not show are left inactive
// (FillRest).
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class SingleplayerGame
    {
        // What falls down its column of the well: the tiles, the badges' bodies (GameBadges).
        internal const RigidbodyConstraints Column = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        static readonly Type[] Filled = { typeof(GameObject), typeof(RectTransform), typeof(Transform), typeof(Image), typeof(Text), typeof(TextMeshProUGUI), typeof(CanvasGroup), typeof(ParticleSystem), typeof(Animator) };

        public static void Build()
        {
            Camera cam = B.Cam();
            GameObject c = cam.gameObject;
            RectTransform canvas = B.Canvas();
            gameConstructor gc = c.AddComponent<gameConstructor>();
            TilesController tiles = c.AddComponent<TilesController>();
            c.AddComponent<OpTilesController>();
            selectedController word = c.AddComponent<selectedController>();
            StackManager stack = c.AddComponent<StackManager>();
            c.AddComponent<TilesetManager>();
            NewMouseTouch touch = c.AddComponent<NewMouseTouch>();
            LostHandler lost = c.AddComponent<LostHandler>();
            BadgeManager badges = c.AddComponent<BadgeManager>();
            gc.BetC = c.AddComponent<BetController>();
            animateSingleplayerIntro intro = c.AddComponent<animateSingleplayerIntro>();
            gc.Drums = c.AddComponent<AudioSource>();

            // The well, the tiles and the word bar's letters.
            Collider("Floor", 0f, -3.45f, new Vector3(6f, 0.5f, 1f), 8);
            Collider("WallL", -2.85f, 0f, new Vector3(0.3f, 14f, 1f), 9);
            Collider("WallR", 2.85f, 0f, new Vector3(0.3f, 14f, 1f), 9);
            tiles.TilesHolder = B.Go("TilesHolder");
            tiles.TilePrefab = Tile();
            gc.BoomMask = 1 << 0;
            touch.TouchesMask = 1 << 0 | 1 << 13 | 1 << 23 | 1 << 29;
            stack.StackLayers = 1 << 0;
            GameObject letter = B.Go("Selected", null, 0f, 0f, false);
            letter.layer = 13;
            letter.tag = "selected";
            letter.AddComponent<SpriteRenderer>();
            letter.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.6f, 1f);
            letter.AddComponent<touchController>();
            word.selectedDefault = EngineHost.MakePrefab(letter);
            touch.SimpleTile = Fx<SpriteRenderer>("SimpleTile");
            touch.SimpleLetter = Fx<SpriteRenderer>("SimpleLetter");
            gc.MagnetSparks = B.Go("MagnetSparks", null, 0f, 0f, false);
            gc.MagnetSparks.AddComponent<ParticleSystem>();

            // The top: score, skill bar, pause button, tier change and speed-up signs.
            RectTransform top = B.Ui("TopUI", canvas, 0f, 1217f);
            RectTransform skill = B.Img("SkillHolder", top, 0f, -40f).rectTransform;
            skill.sizeDelta = new Vector2(600f, 15f);
            gc.SkillBar = B.Img("SkillBar", skill).gameObject.AddComponent<SkillBarScript>();
            RectTransform score = B.Ui("ScoreHolder", canvas, 0f, 760f);
            word.scoreText = B.Ui<Text>("Score", score);
            word.scoreText.text = "0";
            gc.gameScore = word.scoreText;
            word.PlusPoints = B.Ui<Text>("PlusPoints", canvas, 0f, -1150f);
            gc.TierAnim = B.Ui<TierAnimHandler>("TierAnim", canvas, 0f, 0f, false);
            gc.TierAnim.gameObject.AddComponent<Animator>();
            FillRest(gc.TierAnim, gc.TierAnim.transform, true);
            gc.FasterSign = B.Ui<FasterSignHandler>("FasterSign", canvas, 0f, 300f, false);
            gc.FasterSign.gameObject.AddComponent<Animator>();
            gc.FasterSign.BigArrow = B.Img("BigArrow", gc.FasterSign.transform).rectTransform;
            gc.BombRadial = B.Img("BombRadial", canvas, 0f, 0f, false);
            gc.Blob = B.Ui<TextBlobScript>("TxtBlob", canvas, 0f, 0f, false);

            // The bottom: the word bar's erase button, the badge bar; the length banner and the colour flash.
            GameObject bottom = B.Img("BottomUI", canvas, 0f, -1100f).gameObject;
            RectTransform buttons = B.Ui("ButtonUI", canvas, 0f, -1100f);
            Image erase = B.Img("EraseBtn", buttons, 420f, 0f);
            clearUIscript clear = erase.gameObject.AddComponent<clearUIscript>();
            B.On(erase.gameObject, clear.OnButtonDown, clear.OnButtonUp, clear.OnButtonExit);
            Image bar = GameBadges.Bar(canvas, badges);
            tiles.LengthBanner = B.Ui("LengthBanner", canvas, 0f, 620f, false);
            tiles.BannerImg = B.Img("BannerImg", tiles.LengthBanner);
            tiles.BannerTxt = B.Txt("BannerTxt", tiles.LengthBanner, "");
            tiles.TypeCandyCirc = B.Img("TypeCandyCirc", B.Ui("TypeCandy", canvas, 0f, 0f, false));
            FillRest(tiles, canvas, false);
            tiles.LengthEmmiter1.AddComponent<ParticleSystem>();
            tiles.LengthEmmiter2.AddComponent<ParticleSystem>();
            stack.StackObject = B.Img("Stack", B.Ui("StackHolder", canvas, -460f, -600f, false));
            B.Img("Timer", stack.StackObject.transform.parent);
            FillRest(stack, stack.StackObject.transform.parent, false);
            stack.FireParent.AddComponent<AudioSource>();
            stack.FireParent.AddComponent<Animator>();

            // The badge panel (its badges, GameBadges) and its Done button.
            RectTransform panel = B.Img("BadgeSelector", canvas, 0f, -1800f).rectTransform;
            Button done = B.Btn("DoneBtn", panel, "DONE", null, 0f, -600f);
            badgeDoneButtonScript doneScript = done.gameObject.AddComponent<badgeDoneButtonScript>();
            done.onClick.AddListener(doneScript.DoneBtnPressed);
            doneScript.badgeSelectGroupObject = panel.gameObject;
            doneScript.DoneBtnText = done.GetComponentInChildren<TextMeshProUGUI>();
            doneScript.TopUI = top.gameObject;
            doneScript.BadgesDescPop = B.Ui("BadgesDescPop", canvas, 0f, 0f, false).gameObject;
            badges.UnlockDescPop = doneScript.BadgesDescPop.AddComponent<BadgesDescHandler>();
            GameBadges.Build(gc, badges, panel, canvas, doneScript, intro);
            doneScript.CoinBg01 = B.Ui("CoinBg01", B.Ui("CoinBg", top, 400f, 0f));
            FillRest(doneScript, top, false);
            FillRest(badges, canvas, false);
            intro.badgeSelector = panel.gameObject;
            intro.bottomUI = bottom;
            intro.buttonUI = buttons.gameObject;
            intro.BadgesUi = bar.gameObject;
            intro.DoneBtn = doneScript;
            intro.TxtBlob = gc.Blob;
            FillRest(intro, canvas, false);

            // The pause button, its options (restart and quit ask again before they act; a versus round goes on
            // behind them) and the solo pause menu (last word, suggest, resume), the game-over panel with
            // retry and back; the device's back key pauses the round, or leaves the badge panel and the end.
            RectTransform anchor = B.Ui("Top", canvas, 0f, 960f);
            MoreOptionsToggle pause = B.Img("PauseBtn", anchor, -370f, 70f).gameObject.AddComponent<MoreOptionsToggle>();
            B.On(pause.gameObject, pause.TouchedDown, pause.TouchedUp, pause.TouchedExit);
            gc.PauseBtn = pause;
            pause.MoreOptions = B.Img("PauseOptions", anchor, 0f, -30f).gameObject;
            pause.HideGame = B.Img("HideGame", canvas, 0f, 0f, false);
            pause.TouchBlock = B.Ui<CanvasGroup>("TouchBlock", canvas, 0f, 0f, false);
            pause.PauseMenu = B.Ui<CanvasGroup>("PauseMenu", canvas, 0f, 0f, false);
            pause.PauseMenu.alpha = 0f;
            pause.lastWord = B.Txt("LastWord", pause.PauseMenu.transform, "-", 0f, 300f);
            pause.SuggestBtnTxt = B.Btn("SuggestBtn", pause.PauseMenu.transform, "SUGGEST WORD", pause.SuggestWord, 0f, 150f).GetComponentInChildren<TextMeshProUGUI>(true);
            B.Btn("ResumeBtn", pause.PauseMenu.transform, "RESUME", () => pause.ResumeFromBtn(0), 0f, 0f);
            FillRest(pause, canvas, false);
            // The sound, music and vibration switches in the pause options (each label pressed and released through
            // the scene's event trigger; the sound one mutes the traps, the tank, the flippers and the stack's fire).
            string[] switches = { "sfxText", "SFX", "musicText", "MUSIC", "VibrateText", "VIBRATION" };
            Text[] switchTexts = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                Image btn = B.Img(switches[2 * i].Replace("Text", "Btn"), pause.MoreOptions.transform, -300f + 300f * i, -200f);
                TextMeshProUGUI label = B.Txt(switches[2 * i], btn.transform, switches[2 * i + 1]);
                switchTexts[i] = label.gameObject.AddComponent<Text>(); // MainGameTheme's handle on the switch
                buttonSwitchControllerForSingleplayer s = label.gameObject.AddComponent<buttonSwitchControllerForSingleplayer>();
                B.On(label.gameObject, s.onPressedButton, s.onUNPressedButton, s.onExitButton);
                s.Tank = gc.Tank.TankBody;
                s.Flipper1 = gc.Flippers.transform.Find("FlipperL").gameObject;
                s.Flipper2 = gc.Flippers.transform.Find("FlipperR").gameObject;
                s.FireAudio = stack.FireParent.GetComponent<AudioSource>();
            }
            TextMeshProUGUI confirm = B.Txt("QuitConfirmTxt", B.Ui("ConfirmHolder", canvas, 0f, 600f), "", 0f, 660f);

            RectTransform lostGroup = LostPanel(lost, canvas, pause.gameObject, erase, bar);
            GameChallenges.Build(gc, canvas, lost, badges);
            backButtonScript quit = null;
            string[] names = { "BackBtn", "RetryBtn", "RestartBtn", "QuitBtn", "BadgesBackBtn" };
            Transform[] parents = { lostGroup, lostGroup, pause.MoreOptions.transform, pause.MoreOptions.transform, panel };
            for (int type = 0; type < names.Length; type++)
            {
                backButtonScript back = BackButton(names[type], parents[type], type, type % 2 == 1 ? 200f : -200f);
                back.uiBottom = bottom;
                back.uiButton = buttons.gameObject;
                back.scoreTextHolder = score.gameObject;
                back.TopUi = top.gameObject;
                back.BadgesBar = bar.gameObject;
                back.BadgesPopup = panel.gameObject;
                back.LostPopup = lostGroup.gameObject;
                back.Mot = pause;
                back.QuitConfirmTxt = confirm;
                if (type == 3) quit = back;
            }
            B.Go("AndroidBackBtn").AddComponent<AndroidBackBtn>().GameBackBtn = quit;
            GameVersus.Build(cam, canvas);
            Theme(c.AddComponent<MainGameTheme>(), canvas, switchTexts, word.PlusPoints);
        }

        // MainGameTheme's parts: what the light theme gives its sprites and dark texts (the secret popup, which no
        // script opens, hidden), the top bar's circles and their mesh. The bet panel's dark texts sit under its TMP
        // labels, as Unity takes one Graphic to an object.
        static void Theme(MainGameTheme t, RectTransform canvas, Text[] switches, Text plus)
        {
            t.LostPop = canvas.Find("LostGroup").GetComponent<Image>();
            t.ExtrasUi = canvas.Find("Top/PauseOptions").GetComponent<Image>();
            t.ExtrasUiBtn = canvas.Find("Top/PauseBtn").GetComponent<Image>();
            t.BadgesBottom = canvas.Find("BadgesAnchor/BadgesBar").GetComponent<Image>();
            t.Erase = canvas.Find("ButtonUI/EraseBtn").GetComponent<Image>();
            t.BottomUi = canvas.Find("BottomUI").gameObject;
            t.TopUiCircMesh = B.Img("TopUiCirc", canvas.Find("TopUI"));
            t.TopUiMesh = B.Go("TopUiMesh", null, 0f, 4.4f).AddComponent<MeshRenderer>();
            t.Sfx = switches[0];
            t.Music = switches[1];
            t.Vibrate = switches[2];
            t.PlusText = plus;
            t.SecretPopBg = B.Img("SecretPop", canvas, 0f, 0f, false);
            t.SecretPopDesc = B.Ui<Text>("SecretPopDesc", t.SecretPopBg.transform);
            Transform bet = canvas.Find("BetPanel");
            t.BetBg = bet.GetComponent<Image>();
            t.BetTitle = B.Ui<Text>("ThemeText", bet.Find("Title"));
            t.BetDesc = B.Ui<Text>("ThemeText", bet.Find("OpOffer/Text"));
            t.YourBetTxt = B.Ui<Text>("ThemeText", bet.Find("MyBet"));
            t.AcceptBetTxt = B.Ui<Text>("ThemeText", bet.Find("OpOffer/AcceptBet/Text"));
            t.DeclineBetTxt = B.Ui<Text>("ThemeText", bet.Find("OpOffer/DeclineBet/Text"));
        }

        static void Collider(string name, float x, float y, Vector3 size, int layer)
        {
            GameObject go = B.Go(name, null, x, y);
            go.layer = layer;
            go.AddComponent<BoxCollider>().size = size;
        }

        // A prefab of one component (the effects that remove themselves carry their script).
        static GameObject Fx<T>(string name) where T : Component
        {
            GameObject go = B.Go(name);
            go.AddComponent<T>();
            if (typeof(T) != typeof(SpriteRenderer)) go.AddComponent<SpriteRenderer>();
            return EngineHost.MakePrefab(go);
        }

        internal static GameObject Fx(string name) { return EngineHost.MakePrefab(B.Go(name)); }

        // The letter tile: its child "sprite" draws it; the traps' effects are its prefabs.
        static GameObject Tile()
        {
            GameObject tile = B.Go("Tile", null, 0f, 0f, false);
            tile.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1.4f, 1f);
            tile.AddComponent<Rigidbody>().constraints = Column;
            GameObject sprite = B.Go("sprite", tile.transform);
            sprite.AddComponent<SpriteRenderer>();
            tile.AddComponent<letterProperties>();
            touchController tc = tile.AddComponent<touchController>();
            tc.ChildSprite = sprite;
            tc.TilePop = Fx<TilePopScript>("TilePop");
            tc.IceKillPart = Fx<IceKilledScript>("IceKill");
            tc.PunchedAnim = Fx<IcePunchedScript>("Punched");
            tc.MagnetKill = Fx<MagnetKill>("MagnetKill");
            tc.BoomKillAnim = tc.BulletKillAnim = tc.CuttedSprite = tc.TilePop;
            GameObject spy = B.Go("SpyKill");
            spy.AddComponent<SpyKillAnim>().SpyAudio = spy.AddComponent<AudioSource>();
            tc.SpyKillAnim = EngineHost.MakePrefab(spy);
            changeTileset ts = tile.AddComponent<changeTileset>();
            ts.ChildSprite = sprite;
            foreach (string f in new[] { "TrapLetterPrefab", "BombFlag", "SpyFace", "SummonPress", "PillShineVoc", "PillShineCons", "RedCross", "SummonFire", "SummonPartic", "SummonSmoke" })
                typeof(changeTileset).GetField(f).SetValue(ts, Fx<SpriteRenderer>(f));
            GameObject dots = B.Go("IceDots");
            foreach (string side in new[] { "left", "right", "up", "down" }) B.Go(side, dots.transform, 0f, 0f, false);
            ts.IceDotsObject = EngineHost.MakePrefab(dots);
            ts.BigFace = Fx<Animator>("BigFace");
            ts.MagnetLoop = Fx<Animator>("MagnetLoop");
            ts.BigPunchPartPrefab = Fx<ParticleSystem>("BigPunchPart");
            ts.IcePunchPrefab = Fx<ParticleSystem>("IcePunch");
            ts.IceLoop = Fx("IceLoop");
            ts.SummonSwap = Fx<SummonBasicScript>("SummonSwap");
            ObstacleBehavior ob = tile.AddComponent<ObstacleBehavior>();
            ob.ObsMask = 1 << 0;
            ob.BigFx = Fx<ParticleSystem>("BigFx");
            ob.BigDeathFx = Fx<GigantDeathScript>("BigDeath");
            ob.IceFreezeFx = Fx<FreezeAnimScript>("IceFreeze");
            GameObject tap = B.Ui("BigTapTxt", null).gameObject;
            tap.AddComponent<TextMeshPro>().text = "TAP";
            ob.BigTapTxtPrefab = (RectTransform)EngineHost.MakePrefab(tap).transform;
            return EngineHost.MakePrefab(tile);
        }

        // LostHandler's panel: the round's figures, the coins and the buttons; hidden below the screen.
        static RectTransform LostPanel(LostHandler lost, RectTransform canvas, GameObject pause, Image erase, Image bar)
        {
            RectTransform g = B.Img("LostGroup", canvas, 0f, -1900f, false).rectTransform;
            lost.LostGroup = g;
            lost.MoreOptions = pause;
            lost.TopUI = canvas.Find("TopUI").gameObject;
            lost.EraseBtn = erase;
            lost.BadgesUi = bar;
            lost.BottomDown = canvas.Find("BottomUI").gameObject;
            lost.TitleText = B.Txt("Title", g, "", 0f, 700f);
            lost.TitleBannerText = B.Txt("Subtitle", g, "", 0f, 600f);
            lost.GameScore = B.Ui<Text>("Score", g, 0f, 450f);
            lost.BestWordHolder = B.Ui("BestWordHolder", g, 0f, 300f);
            lost.BestWord = B.Ui<Text>("BestWord", lost.BestWordHolder);
            string[] rows = { "TilesText", "TilesValue", "TrapsText", "TrapsValue", "TypedText", "TypedValue" };
            for (int i = 0; i < rows.Length; i++)
            {
                Component t = i % 2 == 0 ? B.Txt(rows[i], g, "", -200f, 150f - 60f * (i / 2)) : B.Ui<Text>(rows[i], g, 250f, 150f - 60f * (i / 2));
                typeof(LostHandler).GetField(rows[i]).SetValue(lost, t);
            }
            lost.TotalScoreText = B.Ui<Text>("TotalCoins", g, 0f, -100f);
            B.Img("Coin", lost.TotalScoreText.transform, -120f, 0f);
            lost.BaikoinsWonTxt = B.Ui<Text>("CoinsWon", g, 0f, -180f);
            lost.RematchBtn = B.Txt("RematchTxt", g, "", 200f, -400f);
            lost.ScoreToCoin = B.Go("ScoreToCoin", g, 0f, 450f, false).AddComponent<ParticleSystem>();
            lost.ScoreToCoin.gameObject.AddComponent<ParticleSystemRenderer>(); // as every particle system has (the bet's coins change its material)
            lost.Confeti = B.Go("Confeti", g, 0f, 0f, false);
            lost.Confeti.AddComponent<ParticleSystem>();
            lost.BadgeUnlockScript = B.Ui<GameOverBadgeUnlock>("BadgeUnlock", g, 0f, 0f, false);
            FillRest(lost.BadgeUnlockScript, lost.BadgeUnlockScript.transform, true);
            lost.BadgeUnlockScript.BadgeSprites = bar.GetComponentInChildren<fillBadges>();
            lost.BadgeUnlockScript.Confeti.AddComponent<ParticleSystem>();
            lost.SkullBg = B.Img("SkullBg", g, 0f, 900f, false).gameObject;
            // The share row: Share slides in the share buttons, whose Facebook button shares the score.
            lost.SocialBtns = B.Ui("SocialBtns", g, 0f, -280f);
            B.Btn("ShareBtn", lost.SocialBtns, "SHARE", () => lost.ShowShareBtns(true));
            lost.ShareBtns = B.Ui("ShareBtns", g, 1190f, -280f, false);
            ShareBtnScript fb = B.Img("FacebookShare", lost.ShareBtns, -150f, 0f).gameObject.AddComponent<ShareBtnScript>();
            B.On(fb.gameObject, fb.Down, () => { fb.Up(); lost.ShowShareDialog(1); }, fb.Exit);
            B.Btn("ShareBack", lost.ShareBtns, "<", () => lost.ShowShareBtns(false), 150f, 0f);
            FillRest(lost, g, false);
            return g;
        }

        // A backButtonScript button (0 back, 1 retry, 2 restart, 3 quit, 4 the badge panel's back).
        static backButtonScript BackButton(string name, Transform parent, int type, float x)
        {
            Image img = B.Img(name, parent, x, -400f);
            B.Txt("Text", img.transform, name.Replace("Badges", "").Replace("Btn", "").ToUpperInvariant());
            backButtonScript b = img.gameObject.AddComponent<backButtonScript>();
            B.On(img.gameObject, () => b.TouchedDown(type), b.TouchedUp, b.TouchedExit);
            return b;
        }

        // Every reference field of c still unset (of the kinds in Filled) gets an object of its own under
        // parent, inactive unless active is set: the parts of a panel this round does not show.
        static void FillRest(Component c, Transform parent, bool active)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (Array.IndexOf(Filled, f.FieldType) >= 0 && (UnityEngine.Object)f.GetValue(c) == null) B.Set(c, f, parent, active);
        }
    }
}
