// Scene 6's badge parts: the bar (six badges on their slot backgrounds, each with its cooldown timer and
// boost mark), the badge panel's content (18 badge slots on two pages that a swipe turns, with their bullets, the
// equip flag, the badge title, the info button and card, the boost button, the slot and badge unlock popup, the gift
// badge's peek and banner), BadgeManager's ad panel (free badge, boost, last chance) and the flag it raises, and the
// badges' objects in the round: the tank with its fire button and ammo, the pinball's flippers, the chomp, the big
// boom's radius and the cutter's blades.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Baikoh.Example
{
    static class GameBadges
    {
        static readonly float[] BarX = { -390f, -235f, -77f, 77f, 235f, 390f };

        // The bar slides up to -966 from its anchor at the start (animateSingleplayerIntro).
        public static Image Bar(RectTransform canvas, BadgeManager badges)
        {
            Image bar = B.Img("BadgesBar", B.Ui("BadgesAnchor", canvas, 0f, 170f), 0f, -1175f);
            GameObject chomp = Body("Chomp");
            chomp.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 1f);
            chomp.AddComponent<SpriteRenderer>();
            chomp.AddComponent<ChompScript>();
            chomp = EngineHost.MakePrefab(chomp);
            for (int i = 1; i <= 6; i++)
            {
                Image slot = B.Img("Bslot" + i, bar.transform, BarX[i - 1], 0f);
                Image b = B.Img("b" + i, slot.transform);
                b.gameObject.layer = 5; // UI: how a word knows the wild card in it
                badgeSelectionController sel = b.gameObject.AddComponent<badgeSelectionController>();
                sel.BvText = B.Ui<Text>("BvText", b.transform, 0f, 60f);
                sel.Timer = B.Img("Timer", slot.transform);
                b.gameObject.AddComponent<BadgeBehavior>().Chomp = chomp;
                b.gameObject.AddComponent<fillBadges>();
                B.On(b.gameObject, sel.BadgeClickDown, sel.badgeClickUp, sel.BadgeClickExit);
                typeof(BadgeManager).GetField("b" + i).SetValue(badges, b.gameObject);
                typeof(BadgeManager).GetField("Bslot" + i).SetValue(badges, slot);
                typeof(BadgeManager).GetField("BoostIco0" + i).SetValue(badges, B.Txt("BoostIco", slot.transform, "BOOSTED", 0f, -70f, false).gameObject);
            }
            RectTransform peek = B.Btn("GiftPeek", bar.transform, null, badges.GiftBadgePeekPressed, 0f, -105f, false).GetComponent<RectTransform>();
            badges.GiftPeek = peek;
            badges.GiftPeekIcon = B.Img("GiftPeekIcon", peek).gameObject;
            return bar;
        }

        public static void Build(gameConstructor gc, BadgeManager badges, RectTransform panel, RectTransform canvas, badgeDoneButtonScript done, animateSingleplayerIntro intro)
        {
            // The panel: the coins to spend, the flag, the badge title, the slots, the info button, the boost.
            badges.BaikoinsText = B.Ui<Text>("Baikoins", panel, 0f, 700f);
            badges.TopFlag = B.Img("TopFlag", panel, 0f, 780f);
            badges.TopFlag.sprite = B.Art("BlueFlag");
            badges.FlagTitle = B.Txt("FlagTitle", badges.TopFlag.transform, "EQUIP BADGES");
            TMPro.TextMeshProUGUI title = B.Txt("BadgeTitle", panel, "", 0f, 400f);
            GameObject desc = B.Ui("BadgeDesc", panel, 0f, 340f).gameObject;
            badges.BadgesBg = panel.gameObject;
            badges.BadgeTitle = B.Ui<Text>("ThemeText", title.transform).gameObject; // ChangeTheme's handle on the title (the slots write its TMP text; one Graphic to an object)
            badges.BadgeDesc = desc;
            desc.AddComponent<Text>();
            GameObject confeti = SingleplayerGame.Fx("SlotConfeti");
            BadgesDragHandler pages = panel.gameObject.AddComponent<BadgesDragHandler>();
            pages.Slide1 = Page("Slide1", panel, pages, true);
            pages.Slide2 = Page("Slide2", panel, pages, false);
            pages.Bullet1 = B.Img("Bullet1", panel, -30f, -280f);
            pages.Bullet1.sprite = pages.BulletOn;
            pages.Bullet2 = B.Img("Bullet2", panel, 30f, -280f);
            pages.Bullet2.sprite = pages.BulletOff;
            for (int i = 1; i <= 18; i++)
            {
                int j = (i - 1) % 9;
                BadgeSlotComponent slot = B.Ui<BadgeSlotComponent>("Slot" + i, i <= 9 ? pages.Slide1 : pages.Slide2, -300f + 300f * (j % 3), 150f - 150f * (j / 3));
                slot.BadgeType = i;
                slot.BadgeSlot = B.Img("Badge", slot.transform).gameObject;
                B.On(slot.BadgeSlot, slot.BadgePress, slot.BadgeRelease, slot.Exit);
                slot.BadgeValueText = B.Ui<Text>("Value", slot.transform, 0f, -60f);
                slot.Mark = B.Img("Mark", slot.transform);
                slot.TitleText = title;
                slot.DescText = desc;
                slot.ConfetiPrefab = confeti;
                typeof(BadgeManager).GetField("Slot" + i).SetValue(badges, slot);
            }
            Button info = B.Btn("MoreInfoBtn", panel, "MORE INFO", () => badges.MoreInfoBtnPress(), 300f, 250f, false);
            badges.MoreInfoBtn = info.gameObject;
            badges.MoreInfoSlot = B.Img("MoreInfoSlot", info.transform, -150f, 0f);
            badges.BadgeInfo = Panels.Info(canvas, "BadgeInfo");
            Button boost = B.Btn("BoostBtn", panel, "BOOST", badges.BoostBtn, 350f, -600f);
            badges.BoostBtnObj = boost.gameObject;
            done.BoostBtn = intro.BoostBtn = boost.GetComponent<RectTransform>();
            badges.PlayBtnTxt = done.GetComponent<RectTransform>();
            badges.BadgeSelectInputBlocker = B.Img("BadgeSelectInputBlocker", panel, 0f, 0f, false).gameObject;
            Gift(badges, panel);
            Desc(badges.UnlockDescPop, gc.Blob);
            AdPanel(badges, canvas);

            // The flags: the lucky face, the shield's and the life saver's bars (the rest placeholders).
            badges.MainCanvas = canvas.gameObject;
            badges.LuckyB = B.Img("LuckyFace", canvas, 0f, 420f, false).gameObject;
            GameObject flag = B.Img("BadgeBar", null).gameObject;
            flag.AddComponent<BadgeBarScript>();
            badges.BadgeBar = EngineHost.MakePrefab(flag);

            Tank(gc, canvas);
            Flippers(gc, canvas);
            GameObject boom = B.Go("BigBoomRadius", null, 0f, 0f, false);
            boom.layer = 23;
            boom.transform.position = new Vector3(0f, 0f, -1f); // in front of the letters: a tap finds it first
            boom.AddComponent<SpriteRenderer>();
            boom.AddComponent<SphereCollider>().radius = 1.5f;
            gc.BoomRadius = boom.AddComponent<BRadiusScript>();
            gc.BoomRadius.Radial = B.Go("Radial", boom.transform, 0f, 0f, false).AddComponent<ParticleSystem>();
            RectTransform cutter = B.Ui("Cutter", canvas);
            B.Img("UpperBlade", cutter, 0f, 220f);
            B.Img("LowerBlade", cutter, 0f, -220f);
            B.Ui("Light", cutter).gameObject.AddComponent<Animation>();
            gc.CutterBlades = cutter.gameObject.AddComponent<Cutter>();
        }

        // A page of the panel's slots, on a background that turns the pages when swiped.
        static RectTransform Page(string name, RectTransform panel, BadgesDragHandler pages, bool active)
        {
            RectTransform page = B.Ui(name, panel, 0f, 0f, active);
            B.Img("SlideBg", page).gameObject.AddComponent<BadgeSlideBg>().DragHandler = pages;
            return page;
        }

        // The gift badge: the peek on the bar opens the banner, whose video button equips a free badge.
        static void Gift(BadgeManager badges, RectTransform panel)
        {
            RectTransform banner = B.Img("GiftBadgeBanner", B.Ui("GiftBanner", panel, 0f, 560f, false), 0f, 220f).rectTransform;
            badges.GiftBadgeBanner = banner;
            badges.GiftBadgeBannerBg = banner.GetComponent<Image>();
            badges.GiftBadgeAdBannerTxt = B.Txt("GiftBannerTxt", banner, "", 0f, 40f);
            badges.GiftBadgeBannerIcon = B.Img("GiftIcon", banner, -400f, 0f);
            Button ad = B.Btn("GiftAdBtn", banner, null, () => badges.GiftBannerBtnPressed(1), 300f, -40f);
            badges.GiftBadgeBannerBtn = ad.GetComponent<Image>();
            badges.GiftBadgeAdIco = B.Img("GiftAdIco", ad.transform).rectTransform;
            badges.GiftBadgeAdLines = Lines(ad.transform);
            B.Btn("GiftCloseBtn", banner, "X", () => badges.GiftBannerBtnPressed(0), 450f, 60f);
            GameObject confeti = B.Go("GiftConfeti");
            confeti.AddComponent<ParticleSystem>();
            badges.GiftConfetiPrefab = EngineHost.MakePrefab(confeti);
            badges.GiftRibbonPrefab = EngineHost.MakePrefab(B.Img("GiftRibbon", null).gameObject);
        }

        // BadgesDescHandler's popup: a locked badge's requirement, or a slot to unlock for its price.
        static void Desc(BadgesDescHandler d, TextBlobScript blob)
        {
            Transform t = d.transform;
            d.Topping = B.Img("Topping", t, 0f, 300f);
            d.BadgeNameTxt = B.Txt("BadgeName", d.Topping.transform, "");
            d.BadgeDesc = B.Txt("Desc", t, "", 0f, 150f);
            d.UnlockDescLeft = B.Txt("UnlockLeft", t, "", -150f, 0f);
            d.UnlockDescCenter = B.Txt("UnlockCenter", t, "", 0f, 0f);
            d.UnlockDescRight = B.Txt("UnlockRight", t, "", 150f, 0f);
            d.Coin = B.Img("Coin", t, -60f, 0f, false);
            d.BuyBg = B.Img("BuyBg", t, 0f, -200f);
            Button ok = B.Btn("DescBtn", t, null, () => d.DismissBadgesDesc(true), 0f, -200f);
            d.DismissBtn = ok.GetComponent<RectTransform>();
            d.DismissTxt = B.Txt("Text", ok.transform, "OK");
            d.DismissBackBtn = B.Btn("DescBackBtn", t, "BACK", () => d.DissmissBadgesBack(true), -300f, -200f, false).gameObject;
            d.RestoreBtn = B.Btn("RestoreBtn", t, "RESTORE", d.RestorePurchases, 300f, -200f, false).gameObject;
            d.Confeti = B.Go("Confeti", t).AddComponent<ParticleSystem>();
            d.Blob = blob;
        }

        // The ad panel slides up to -913 from the top of the screen (its anchor); its button pays, PlayBtn plays
        // the video, DismissBtn closes it (on the last chance: gives up).
        static void AdPanel(BadgeManager badges, RectTransform canvas)
        {
            RectTransform panel = B.Img("AdPanel", canvas, 0f, 960f, false).rectTransform;
            badges.AdPanel = panel;
            RectTransform bg = B.Img("AdPanelBg", panel, 0f, -1900f).rectTransform;
            badges.AdPanelBg = bg;
            badges.AdTopping = B.Img("AdTopping", bg).rectTransform;
            badges.AdPanelTitle = B.Txt("AdPanelTitle", bg, "");
            badges.AdPanelDesc = B.Txt("AdPanelDesc", bg, "");
            badges.BadgeImg = B.Img("BadgeImg", bg);
            badges.AdPanelCoin = B.Img("AdPanelCoin", bg);
            B.Img("RedBar", badges.AdPanelCoin.transform);
            badges.AdPanelBaikoins = B.Txt("AdPanelBaikoins", bg, "", 0f, 250f, false);
            badges.RestTxt = B.Txt("RestTxt", bg, "-50", 250f, 250f, false).rectTransform;
            RectTransform price = B.Ui("BoostpriceDesc", bg, 0f, 0f, false);
            badges.BoostpriceDesc = price.gameObject;
            B.Img("PriceIcon", price, 80f, 0f);
            badges.ContinuePrice = B.Txt("ContinuePrice", price, "50");
            badges.AdBarImg = B.Img("AdBar", bg);
            badges.AdBar = badges.AdBarImg.rectTransform;
            badges.AdBarDescTop = B.Txt("AdBarDescTop", badges.AdBar, "", -50f, 25f);
            badges.AdBarDescBottom = B.Txt("AdBarDescBottom", badges.AdBar, "", -50f, -25f);
            Button play = B.Btn("PlayBtn", badges.AdBar, null, badges.StartAd, 380f, 0f);
            badges.PlayBtn = play.GetComponent<RectTransform>();
            badges.AdBtnImg = play.GetComponent<Image>();
            badges.AdLines = Lines(play.transform);
            badges.AdBottomBtn = B.Txt("AdBottomBtn", bg, "");
            badges.AdPanelBtnRect = badges.AdBottomBtn.rectTransform;
            badges.AdPanelBtnRaycastBox = B.Btn("AdPanelBtn", bg, null, badges.AdPanelBtn).GetComponent<RectTransform>();
            badges.DismissBtn = B.Btn("DismissBtn", bg, "X", badges.DismissAdPanel).gameObject;
        }

        static AdBtnLinesAnim Lines(Transform parent)
        {
            GameObject go = B.Ui("AdLines", parent).gameObject;
            go.AddComponent<UILineRenderer>();
            return go.AddComponent<AdBtnLinesAnim>();
        }

        // The tank over the well fires down it (TankFire on its fire button, TankAnimation on the tank).
        static void Tank(gameConstructor gc, RectTransform canvas)
        {
            GameObject body = B.Go("Tank", null, 0f, gc.TankHeight);
            TankAnimation anim = body.AddComponent<TankAnimation>();
            anim.TankAudioFx = body.AddComponent<AudioSource>();
            anim.Turret = B.Go("Turret", body.transform);
            anim.Cannon1 = B.Go("Cannon1", anim.Turret.transform, -0.15f, -0.3f);
            anim.Cannon2 = B.Go("Cannon2", anim.Turret.transform, 0.15f, -0.3f);
            anim.MuzzleFlash = B.Go("MuzzleFlash", anim.Turret.transform, 0f, -0.6f, false);
            Image fire = B.Img("FireBtn", canvas, 0f, -600f, false);
            B.Txt("Text", fire.transform, "FIRE");
            TankFire tank = fire.gameObject.AddComponent<TankFire>();
            B.On(fire.gameObject, tank.PressedD, tank.PressedU, tank.PressedE);
            tank.TankBody = body;
            tank.Turret = anim.Turret;
            tank.FirePos = B.Go("FirePos", anim.Turret.transform, 0f, -0.5f);
            tank.FireSprite = anim.MuzzleFlash;
            tank.ShowBulletType = anim.ShowBullet = B.Img("ShowBullet", fire.transform, 0f, -220f);
            tank.Bullet = Ammo("Bullet");
            tank.Basket = Ammo("Basket");
            tank.Pinball = Ammo("Pinball");
            gc.Tank = tank;
        }

        static GameObject Ammo(string name)
        {
            GameObject ammo = Body(name);
            ammo.AddComponent<SphereCollider>().radius = 0.2f;
            ammo.AddComponent<Bullet>();
            return EngineHost.MakePrefab(ammo);
        }

        // A body falling down its column on layer 12 (the letters do not stand on it).
        static GameObject Body(string name)
        {
            GameObject go = B.Go(name);
            go.layer = 12;
            go.AddComponent<Rigidbody>().constraints = SingleplayerGame.Column;
            return go;
        }

        // The pinball's flippers: buttons at the bottom that swing the flippers' colliders in front of the well's
        // lower corners (where only the pinball meets them).
        static void Flippers(gameConstructor gc, RectTransform canvas)
        {
            RectTransform flippers = B.Ui("Flippers", canvas, 0f, -700f, false);
            gc.Flippers = flippers.gameObject;
            foreach (string side in new[] { "L", "R" })
            {
                float x = side == "L" ? -1f : 1f;
                Image img = B.Img("Flipper" + side, flippers, 250f * x, 0f);
                FlipperBehavior f = img.gameObject.AddComponent<FlipperBehavior>();
                f.FlipperAudioSource = img.gameObject.AddComponent<AudioSource>();
                f.FlipCol = B.Go("FlipCol" + side, null, 2f * x, -2.9f);
                f.FlipCol.transform.position = new Vector3(2f * x, -2.9f, -0.66f);
                GameObject col = B.Go("Collider", f.FlipCol.transform);
                col.layer = 25; // out of the touches' way
                col.AddComponent<BoxCollider>().size = new Vector3(1.4f, 0.2f, 0.2f);
                col.AddComponent<FlipperCollider>();
                B.On(img.gameObject, f.Tdown, f.Tup, f.Exit);
            }
        }
    }
}
