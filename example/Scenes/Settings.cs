// Scene 4, "settings": settingsAnimationHandler on the camera; the section buttons (buttonsController on
// themeTxt/tilesTxt/audioTxt, pressed and released through the scene's event triggers), their holders, the
// audio switches, vibration, accounts and privacy, the reset-data popup, the colour themes (themeSpriteSelector),
// the tile set picker (TilesetDragScript, tilesSettingHandler on its arrows) and the consent panel prefab
// (WriteExternalRequestScript). Back by tapping the title.
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Baikoh.Example
{
    static class Settings
    {
        /// <summary>
        /// Builds scene 4. The order matters at the end: the theme loop reads the section labels,
        /// the vibration text, the audio switch texts found by path, the arrows and the reset
        /// popup, so all of these must already exist when it runs.
        /// </summary>
        public static void Build()
        {
            Camera cam = B.Cam();
            B.BackKey();
            settingsAnimationHandler h = cam.gameObject.AddComponent<settingsAnimationHandler>();
            GameObject bg = B.Go("Background");
            // The background's SpriteRenderer serves both as skyboxColor's Panel and, through
            // GetComponent further down, as each theme selector's BgPanel.
            bg.AddComponent<skyboxColor>().Panel = bg.AddComponent<SpriteRenderer>();
            RectTransform c = B.Canvas();
            B.Banner(cam, c, "S E T T I N G S");

            // The sections stack 150 units apart, from 520 down to -380. Theme alone has no
            // animateSettingsIntro.
            h.themeButton = Section(c, "themeButton", "themeTxt", "THEME", 520f, false);
            h.tilesButton = Section(c, "tilesButton", "tilesTxt", "TILES", 370f, true);
            h.audioButton = Section(c, "audioButton", "audioTxt", "AUDIO", 220f, true);
            // Passing a null label makes Section return the bare image, so the vibration text
            // added next carries SettingsVibrate instead of a buttonsController.
            h.wordInputButton = Section(c, "vibrationBtn", null, null, 70f, true);
            SettingsVibrate vibrate = B.Txt("VibrateTxt", h.wordInputButton.transform, "VIBRATION").gameObject.AddComponent<SettingsVibrate>();
            B.On(vibrate.gameObject, vibrate.Press, vibrate.UnPress, vibrate.Exit);
            h.toggleAccountsBtn = Section(c, "accountsBtn", null, "ACCOUNTS", -80f, true);
            // Accounts and privacy have a label but no text name, so they get no
            // buttonsController. They reach the handler through B.On, with index 0 for accounts
            // and 1 for privacy.
            B.On(h.toggleAccountsBtn, () => h.BtnPressed(0), () => h.BtnUnPressed(0), () => h.BtnExit(0));
            h.togglePrivacyBtn = Section(c, "privacyBtn", null, "PRIVACY", -230f, true);
            B.On(h.togglePrivacyBtn, () => h.BtnPressed(1), () => h.BtnUnPressed(1), () => h.BtnExit(1));
            h.ResetBtn = Section(c, "ResetBtn", null, "RESET DATA", -380f, true);

            // The holders the sections slide open (tiles from the side, the others from below), and the masks
            // that block clicks through them.
            h.themeHolder = B.Ui("themeHolder", c, 0f, -2000f).gameObject;
            // Tiles starts 1300 to the side and 300 down, while theme and audio start 2000 below
            // the centre.
            h.tilesHolder = B.Ui("tilesHolder", c, 1300f, -300f).gameObject;
            h.audioHolder = B.Ui("audioHolder", c, 0f, -2000f).gameObject;
            // These object and text names must match the "musicBtn/musicText" and "sfxBtn/sfxText"
            // paths that the theme loop finds.
            Switch(h.audioHolder.transform, "sfxBtn", "sfxText", "SFX", -200f);
            Switch(h.audioHolder.transform, "musicBtn", "musicText", "MUSIC", 200f);
            h.themeMask = Mask(c, "themeMask");
            h.tilesMask = Mask(c, "tilesMask");
            h.audioMask = Mask(c, "audioMask");

            h.AccountsHolder = B.Ui("AccountsHolder", c, 0f, -2000f).gameObject;
            // The accounts and privacy holders start with a CanvasGroup that is non-interactive
            // and lets raycasts through.
            h.AccountsGroup = Group(h.AccountsHolder);
            h.FbLoginBtn = B.Img("FbLoginBtn", h.AccountsHolder.transform, 0f, 80f).rectTransform;
            h.FbLoginBtn.gameObject.AddComponent<FbLoginBtn>().MyTxt = B.Txt("Text", h.FbLoginBtn, "");
            h.GoogleLoginBtn = B.Img("GoogleLoginBtn", h.AccountsHolder.transform, 0f, -80f).rectTransform;
            TitlescreenGoogleLogin google = h.GoogleLoginBtn.gameObject.AddComponent<TitlescreenGoogleLogin>();
            google.MyTxt = B.Txt("Text", h.GoogleLoginBtn, "");
            // The Google button is driven by its own pointer handlers through B.On, not by a
            // Button.
            B.On(google.gameObject, google.OnPointerDown, google.OnPointerUp, google.OnPointerExit);
            h.PrivacyHolder = B.Ui("PrivacyHolder", c, 0f, -2000f).gameObject;
            h.PrivacyGroup = Group(h.PrivacyHolder);
            h.PrivacyConsentBtn = B.Btn("PrivacyConsentBtn", h.PrivacyHolder.transform, "CONSENT", h.OnPrivacyBtnPressed, 0f, 80f).GetComponent<RectTransform>();
            h.externalStorageBtn = B.Btn("StorageBtn", h.PrivacyHolder.transform, "STORAGE", h.OnStorageBtnPressed, 0f, -80f).GetComponent<RectTransform>();

            // The reset-data popup: a blocker behind it (a tap on it dismisses), the popup, its wipe button.
            SettingsPopupBlocker block = B.Img("PopupBlock", c, 0f, 0f, false).gameObject.AddComponent<SettingsPopupBlocker>();
            h.PopupBlocker = block;
            // The popup starts at y -1400, below the view.
            Image popup = B.Img("Popup", c, 0f, -1400f);
            SettingsPopup p = popup.gameObject.AddComponent<SettingsPopup>();
            p.Title = B.Txt("Title", popup.transform, "R E S E T   D A T A", 0f, 250f);
            p.Desc = B.Txt("Desc", popup.transform, "This will erase all your progress on this device. Are you sure?", 0f, 0f);
            // The wipe button gets a null label and no click handler. Its text is added separately
            // so it can be stored as the popup's Btn.
            Button wipe = B.Btn("WipeBtn", popup.transform, null, null, 0f, -230f);
            wipe.gameObject.AddComponent<ResetWebData>().Blocker = block;
            p.Btn = B.Txt("Text", wipe.transform, "RESET");
            // Dismissing with X calls the same AndroidBack handler on the blocker.
            p.dismissBtn = B.Btn("DismissBtn", popup.transform, "X", block.AndroidBack, -418f, -230f).GetComponent<RectTransform>();
            // The blocker holds the popup, its description and the button text's rect, the same
            // objects that SettingsPopup holds.
            block.Popup = popup;
            block.Desc = p.Desc;
            block.BtnTxt = p.Btn.rectTransform;
            // The reset section opens the popup through SettingsPanelCall, which is given the
            // blocker's rect and the popup.
            SettingsPanelCall call = h.ResetBtn.AddComponent<SettingsPanelCall>();
            call.PopupBlock = block.GetComponent<RectTransform>();
            call.Popup = popup;
            B.On(h.ResetBtn, call.Press, call.Release, call.Exit);

            // The tile set picker: the tile shown (dragged aside to change), the one that slides in, the arrows.
            Image tile = B.Img("Tile", h.tilesHolder.transform);
            // The second tile waits 1100 units to the right of the shown one.
            Image other = B.Img("OtherTile", h.tilesHolder.transform, 1100f, 0f);
            TilesetDragScript drag = tile.gameObject.AddComponent<TilesetDragScript>();
            drag.TheOtherTile = other.gameObject;
            drag.prevBtn = Arrow(h.tilesHolder.transform, "ThemePrev", "<", -454f, tile, other, false).gameObject;
            // Both arrows get the same shown and other tile. Only their position, label and the
            // handler they call differ.
            drag.nextBtn = Arrow(h.tilesHolder.transform, "ThemeNext", ">", 454f, tile, other, true).gameObject;
            // A press starts the drag, Drag follows it and release ends it, all on the shown tile.
            EventTrigger t = tile.gameObject.AddComponent<EventTrigger>();
            B.Trigger(t, EventTriggerType.PointerDown, drag.OnTouchBegin);
            B.Trigger(t, EventTriggerType.Drag, drag.OnTouchDragged);
            B.Trigger(t, EventTriggerType.PointerUp, drag.OnTouchExited);

            // The colour themes, each a button with its check mark; a choice re-themes the scene's parts.
            RectTransform darkCheck = B.Img("Check", null).rectTransform, lightCheck = B.Img("Check", null).rectTransform;
            themeSpriteSelector dark = Theme(h.themeHolder.transform, "darkTheme", "DARK", -250f, darkCheck, lightCheck);
            themeSpriteSelector light = Theme(h.themeHolder.transform, "lightTheme", "LIGHT", 250f, lightCheck, darkCheck);
            // Both selectors receive identical references, so either choice re-themes the same set
            // of parts.
            foreach (themeSpriteSelector s in new[] { dark, light })
            {
                s.themeBtn = h.themeButton.GetComponentInChildren<TextMeshProUGUI>();
                s.TilesBtn = h.tilesButton.GetComponentInChildren<TextMeshProUGUI>();
                s.AudioBtn = h.audioButton.GetComponentInChildren<TextMeshProUGUI>();
                // The vibration text object itself carries SettingsVibrate, so GetComponent
                // returns its TextMeshPro label.
                s.VibeBtn = vibrate.GetComponent<TextMeshProUGUI>();
                s.Music = h.audioHolder.transform.Find("musicBtn/musicText").GetComponent<TextMeshProUGUI>();
                s.Sfx = h.audioHolder.transform.Find("sfxBtn/sfxText").GetComponent<TextMeshProUGUI>();
                // The arrows are legacy UI Text, built by Arrow, so they are read as Text rather
                // than TextMeshPro.
                s.ThemePrev = drag.prevBtn.GetComponent<Text>();
                s.ThemeNext = drag.nextBtn.GetComponent<Text>();
                s.ResetBtn = h.ResetBtn.GetComponent<Image>();
                s.Popup = popup;
                s.BgPanel = bg.GetComponent<SpriteRenderer>();
                s.darkTile = dark.gameObject;
                s.lightTile = light.gameObject;
            }

            // The privacy consent and storage permission panel the privacy section opens.
            h.ConsentPanelPrefab = ConsentPanel;
        }

        static GameObject consentPanel;

        /// <summary>
        /// Unity's overloaded null comparison treats a destroyed cached object as null, so in that
        /// case the panel is built again.
        /// </summary>
        static GameObject ConsentPanel => consentPanel != null ? consentPanel : consentPanel = EngineHost.MakePrefab(BuildConsentPanel());

        /// <summary>
        /// One Panel holds both the consent page and the storage page, side by side, with shared
        /// Accept and Decline buttons. No click listener is added to either button here.
        /// </summary>
        static GameObject BuildConsentPanel()
        {
            RectTransform root = B.Canvas("ConsentPanel");
            WriteExternalRequestScript w = root.gameObject.AddComponent<WriteExternalRequestScript>();
            w.Panel = B.Img("Panel", root).rectTransform;
            w.ConsentContent = B.Ui("Consent", w.Panel).gameObject;
            B.Txt("Title", w.ConsentContent.transform, "P R I V A C Y", 0f, 250f);
            B.Txt("Desc", w.ConsentContent.transform, "Baikoh and its partners use data from your device to show ads that suit you and to improve the game. Do you agree?");
            w.StorageContent = B.Ui("Storage", w.Panel).gameObject;
            B.Txt("Title", w.StorageContent.transform, "S T O R A G E", 0f, 250f);
            B.Txt("Desc", w.StorageContent.transform, "Baikoh needs to write to your device's storage to keep your recorded games. Do you allow it?");
            w.AcceptBtn = B.Btn("AcceptBtn", w.Panel, "ACCEPT", null, 200f, -250f);
            w.DeclineBtn = B.Btn("DeclineBtn", w.Panel, "DECLINE", null, -200f, -250f);
            return root.gameObject;
        }

        // An arrow of the tile set picker: a Text with the picker's handler and a button calling it.
        static Text Arrow(Transform holder, string name, string label, float x, Image tile, Image other, bool next)
        {
            Text t = B.Ui<Text>(name, holder, x, 0f);
            t.text = label;
            tilesSettingHandler h = t.gameObject.AddComponent<tilesSettingHandler>();
            h.ShownTile = tile.rectTransform;
            h.OtherTile = other.rectTransform;
            // next picks OnNext and anything else picks OnPrev.
            t.gameObject.AddComponent<Button>().onClick.AddListener(next ? h.OnNext : h.OnPrev);
            return t;
        }

        static themeSpriteSelector Theme(Transform holder, string name, string label, float x, RectTransform check, RectTransform other)
        {
            Image img = B.Img(name, holder, x, 0f);
            B.Txt("Text", img.transform, label);
            // The check mark is moved under this button and hidden until a theme is chosen.
            check.SetParent(img.transform, false);
            check.gameObject.SetActive(false);
            themeSpriteSelector s = img.gameObject.AddComponent<themeSpriteSelector>();
            s.MyCheck = check;
            s.OtherCheck = other;
            // The theme buttons are driven through B.On, not by a Button component.
            B.On(img.gameObject, s.onPressedButton, s.onUnPressedButton, s.onExitButton);
            return s;
        }

        // A settings button: its image, animateSettingsIntro when it slides in, and its label; a named label
        // is a section switch (buttonsController, dispatched by the label's name).
        static GameObject Section(Transform c, string name, string txtName, string label, float y, bool intro)
        {
            // Example: Section(c, "accountsBtn", null, "ACCOUNTS", …) gives an image with a child
            // text named "Text" and no buttonsController. A null label, as with vibrationBtn,
            // stops at the image.
            Image img = B.Img(name, c, 0f, y);
            if (intro) img.gameObject.AddComponent<animateSettingsIntro>();
            if (label == null) return img.gameObject;
            TMPro.TextMeshProUGUI t = B.Txt(txtName ?? "Text", img.transform, label);
            if (txtName != null)
            {
                // The buttonsController goes on the label, not on the image, and its press
                // handlers are wired to the label's object.
                buttonsController b = t.gameObject.AddComponent<buttonsController>();
                B.On(t.gameObject, b.onPressedButton, b.onUNPressedButton, b.onExitButton);
            }
            return img.gameObject;
        }

        static void Switch(Transform parent, string name, string txtName, string label, float x)
        {
            // The switch behaviour and its pointer handlers sit on the text, a child of the image
            // named by name.
            buttonSwitchController s = B.Txt(txtName, B.Img(name, parent, x, 0f).transform, label).gameObject.AddComponent<buttonSwitchController>();
            B.On(s.gameObject, s.onPressedButton, s.onUNPressedButton, s.onExitButton);
        }

        static GameObject Mask(Transform c, string name)
        {
            GameObject m = B.Ui(name, c).gameObject;
            // A mask starts with blocksRaycasts off, so clicks pass through it until that flag is
            // changed.
            m.AddComponent<CanvasGroup>().blocksRaycasts = false;
            return m;
        }

        static CanvasGroup Group(GameObject holder)
        {
            // The group starts non-interactive and transparent to raycasts. Whatever opens the
            // holder has to change both flags.
            CanvasGroup g = holder.AddComponent<CanvasGroup>();
            g.interactable = false;
            g.blocksRaycasts = false;
            return g;
        }
    }
}
