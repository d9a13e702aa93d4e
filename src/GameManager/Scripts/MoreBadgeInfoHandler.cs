/*
 * Fills and animates an info popup for badges (positive ids) and traps (negative ids).
 * GenerateAssets must run first: it picks the fonts, builds the type labels and clones ten Image
 * and ten Text templates into pools under ImageDescParent. ShowMoreInfo passes the id to PutInfo,
 * which takes free pool slots and lays out each sprite and label for that id, then slides the
 * popup in; UnlockPanel then reopens input and starts the OK button pulse. DimissMoreInfo or
 * ForceDismiss slide it out, and DismissComplete frees every slot so the next id starts from an
 * empty layout. The CanMove flag blocks a show or close while a tween is running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;
using System;
using System.Collections.Generic;

public class MoreBadgeInfoHandler : MonoBehaviour
{
	/// <summary>
	/// Set true when a popup starts showing and false in DismissComplete. ForceDismiss does nothing
	/// while it is false.
	/// </summary>
	public bool BadgeInfoOut;
    public GameObject LaurelTopR, LaurelTopL, LaurelBtmR, LaurelBtmL;
    public Image TopIcon;
    public TextMeshProUGUI Title, TypeTxt, TopDesc, BottomDesc;
    public RectTransform Popup, TopBanner, ImageDescParent, OKbtn, TopIconTransform;
    public Sprite manualIco, autoIco;
    public Image BaseImg;
    public Text BaseTxt;
    public UILineRenderer Line01, Line02;
    /// <summary>
    /// Sprites that PutInfo lays out for each id. Many ids reuse the same tile sprites at different
    /// positions and sizes.
    /// </summary>
    public Sprite Ctile, Btile, Atile, Baikoin, Ice, IceLetterI, Itile, Etile, Ghost, Bomb, BombLetterB, Big, BigCracked, BigFace, BigFaceFrame49, Mag, MagLetterM, Spy, WhiteCirc, TankBolt, TankCannon1, TankCannon2, TankFire, TankBullet, BulletFire, Ntile, Ttile, Utile, Ktile, Ftile, Ytile, Gtile, Pinball, Flipper, Basket, RoundedDot, Chomp, Stile, Ltile, ChompParticles, ChompParticles07, ChompedG, Otile, Mtile, TilePop, BoxSlash, Stack00, Stack01, Stack02, Stack03, StackFire, Shield, Cutter, YtileP, UtileP, GtileP, PunchHit3, PunchHit6, BombFlag, DeathCirc, BoomCirc, BoomStar, IcedSquare, IcedCirc, IceDot, IceLetterF, IceLetterM, IceLetterU, IceLetterN, IcedSquareCrack, IceCirc, GhostOpen, Ghosted, GhostedP, SkullSprite, MagWave9, MagSpark, SpyCirc, SpyCircSad, RedBanner, BombExp11, BombedSquare, BombedCirc, BombedL, BombedF, BombedU, BombedN;
    public Font QuickRegRef, QuickRegBold, BloggerRegRef;
    /// <summary>
    /// These are static, so every instance and the nested TxtDict share them. GenerateAssets
    /// assigns them from the references above, and the last call by any instance decides which
    /// fonts TxtDict applies.
    /// </summary>
    private static Font QuickRegular, QuickBold;
    /// <summary>
    /// PopIn plays when the show slide starts; PopOut plays when either dismissal begins.
    /// </summary>
    public AudioClip PopIn, PopOut;
    
	/// <summary>
	/// Pools of reusable UI elements. Entries are only added, never removed, so each pool keeps the
	/// largest size any id has needed so far.
	/// </summary>
	private List<ImgDict> Imgs;
	private List<TxtDict> Txts;
    /// <summary>
    /// Built by GenerateAssets. The leading TextMeshPro sprite tag picks sprite 0 or 1 from the
    /// label's sprite asset, and SetBadgeType copies one of these strings into TypeTxt.
    /// </summary>
    private string manualTxt;
    private string autoTxt;
    /// <summary>
    /// Cached by the first ShowMoreInfo from this object's own RectTransform. The show and dismiss
    /// tweens fade it, and DismissComplete deactivates it.
    /// </summary>
    private RectTransform BackPanel;
    /// <summary>
    /// TrapLayoutSet records that the one-time trap layout in ShowMoreInfo has been applied.
    /// </summary>
    private bool TrapLayoutSet, tutoMode;
    /// <summary>
    /// Tween duration passed to the latest ShowMoreInfo. The dismiss methods reuse it so the slide
    /// out matches the slide in. A value of zero or less, including the default -1, falls back to
    /// 0.3 s.
    /// </summary>
    private float tweenTime;
    /// <summary>
    /// CurInfo is the id on screen, read by UnlockPanel. scene caches the build index at
    /// GenerateAssets time. curLang is the language index that PutInfo uses to choose banner widths
    /// and a few literals.
    /// </summary>
    private int CurInfo, scene, curLang;
    /// <summary>
    /// Looked up only when the scene index is 6, and UnlockPanel reads it only under the same
    /// condition.
    /// </summary>
    private BadgeManager badgeManager;
    /// <summary>
    /// Set by ShowMoreInfoTankTuto. While true, the show skips the back panel fade. The first
    /// dismissal then runs TankTutoCallback once and clears both fields.
    /// </summary>
    private bool ForTankTuto;
    private Action TankTutoCallback;
    
	/// <summary>
	/// One pooled Image. used marks a slot taken by the current popup. GetFreeImg hands out only
	/// slots with used false, and DismissComplete frees all of them through Hide.
	/// </summary>
	private class ImgDict
	{
		public bool used;
		public Image myImg;

		public ImgDict() {}

		/// <summary>
		/// The call is ignored when the slot is already taken, so a slot must go through Hide
		/// before it can be set again. Sprite, position and size are overwritten every time, which
		/// is why Hide does not reset them.
		/// </summary>
		public void Set(Sprite s, Vector2 pos, Vector2 size)
		{
			if (used) return;
			used = true;
			myImg.sprite = s;
			myImg.rectTransform.anchoredPosition = pos;
			myImg.rectTransform.sizeDelta = size;
			myImg.gameObject.SetActive(true);
		}

        /// <summary>
        /// SetColor, SetRot, SetSliced and SetTiled do not check used. PutInfo calls them on the
        /// slot it just set, and Hide reverts each of them.
        /// </summary>
        public void SetColor(Color c)
        {
            myImg.color = c;
        }

        public void SetRot(Vector3 v)
        {
            myImg.rectTransform.localRotation = Quaternion.Euler(v);
        }

        /// <summary>
        /// Sliced keeps the sprite's borders unscaled while the centre stretches. This lets one
        /// RoundedDot sprite draw bars of any length, such as 7 by 112, with intact rounded ends.
        /// </summary>
        public void SetSliced()
        {
            myImg.type = Image.Type.Sliced;
        }

        /// <summary>
        /// Tiled repeats the sprite across the rect instead of stretching it. Fat Burner uses it
        /// for a 670.6-wide strip.
        /// </summary>
        public void SetTiled()
        {
            myImg.type = Image.Type.Tiled;
        }

		/// <summary>
		/// Returns the slot to hidden, white, Simple and unrotated. Without these resets, a slot
		/// reused by the next id would keep the previous id's tint, rotation or slicing. Each
		/// property is written only when it differs from that default.
		/// </summary>
		public void Hide()
		{
			used = false;
			myImg.gameObject.SetActive(false);
            if (myImg.color != Color.white) myImg.color = Color.white;
            if (myImg.type != Image.Type.Simple) myImg.type = Image.Type.Simple;
            if (myImg.rectTransform.localRotation.eulerAngles != Vector3.zero) myImg.rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
		}
	}

	/// <summary>
	/// One pooled legacy UI Text, handled with the same used-flag rules as ImgDict.
	/// </summary>
	private class TxtDict
	{
		public bool used;
		public Text myTxt;

		public TxtDict() {}

		/// <summary>
		/// Follows the same taken-slot rule as ImgDict.Set. A fontSize of zero or less keeps the
		/// current size. Hide never resets the size, so such a slot would keep its previous size;
		/// every call in PutInfo passes a positive value.
		/// </summary>
		public void Set(string s, Vector2 pos, Vector2 size, int fontSize)
		{
			if (used) return;
			used = true;
			myTxt.text = s;
			myTxt.rectTransform.anchoredPosition = pos;
			myTxt.rectTransform.sizeDelta = size;
            if (fontSize > 0) myTxt.fontSize = fontSize;
			myTxt.gameObject.SetActive(true);
		}

        public void SetColor(Color c)
        {
            myTxt.color = c;
        }

        /// <summary>
        /// Uses the shared static font chosen by GenerateAssets. Set leaves the font alone, so this
        /// works before or after Set, and PutInfo does both.
        /// </summary>
        public void SetRegularFont ()
        {
            myTxt.font = QuickRegular;
        }

        /// <summary>
        /// Set does not change this flag either, so PutInfo may enable it before Set, as it does
        /// for the Credit and Punch labels.
        /// </summary>
        public void SetRichTxt()
        {
            myTxt.supportRichText = true;
        }

		/// <summary>
		/// Restores the bold font, plain text and white colour, so the next id starts from these
		/// values. Font size is left as it is.
		/// </summary>
		public void Hide()
		{
			used = false;
			myTxt.gameObject.SetActive(false);
            if (myTxt.font != QuickBold) myTxt.font = QuickBold;
            if (myTxt.supportRichText) myTxt.supportRichText = false;
            if (myTxt.color != Color.white) myTxt.color = Color.white;
		}
	}

    /// <summary>
    /// Prepares everything PutInfo reads and must run before the first ShowMoreInfo. curLang and
    /// the scene index are fixed at this moment, so a later language change takes effect only after
    /// another call. Each call creates new pools of ten clones of each kind.
    /// </summary>
    public void GenerateAssets()
    {
        manualTxt = "<sprite=0> " + LangManager.instance.GetText("BadgeManual");
        autoTxt = "<sprite=1> " + LangManager.instance.GetText("BadgeAuto");

        curLang = DataControl.Instance.GetLang();
        // Language 2 uses BloggerRegRef for both weights, so SetRegularFont and Hide change
        // nothing visible there. Other languages switch between QuickRegRef and QuickRegBold.
        if (curLang.Equals(2))
        {
            QuickRegular = BloggerRegRef;
            QuickBold = BloggerRegRef;
        }
        else
        {
            QuickRegular = QuickRegRef;
            QuickBold = QuickRegBold;
        }

        // Setting the template before it is cloned makes every clone start with the bold font, the
        // same state TxtDict.Hide restores.
        if (BaseTxt.font != QuickBold) BaseTxt.font = QuickBold;   // Adding custom font

        Imgs = new List<ImgDict>();
        Txts = new List<TxtDict>();

        GameObject m;

        // Build index 6 enables the BadgeManager lookup here, the trap panel position in
        // ShowMoreInfo and the early dismissal in UnlockPanel.
        scene = SceneManager.GetActiveScene().buildIndex;
        if (scene.Equals(6))
        {
            // Camera.main is the camera tagged MainCamera, so the BadgeManager must be a component
            // on that object.
            badgeManager = Camera.main.GetComponent<BadgeManager>();
        }

        // Ten slots of each kind are made up front, and GetFreeImg and GetFreeTxt clone more on
        // demand. SetParent with false keeps the template's local layout values rather than its
        // world position.
        for (int i = 0; i < 10; i++)
        {
            ImgDict img = new ImgDict();
            m = Instantiate(BaseImg.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
            m.transform.SetParent(ImageDescParent, false);
            img.used = false;
            img.myImg = m.GetComponent<Image>();
            Imgs.Add(img);
        }
        // Texts are cloned after the images, and SetParent appends each clone as the last child.
        // These ten texts therefore draw over the first ten images, and any slot added later draws
        // over everything made before it.
        for (int i = 0; i < 10; i++)
        {
            TxtDict txt = new TxtDict();
            m = Instantiate(BaseTxt.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
            m.transform.SetParent(ImageDescParent, false);
            txt.used = false;
            txt.myTxt = m.GetComponent<Text>();
            Txts.Add(txt);
        }
    }


	/// <summary>
	/// Returns the first slot with used false, scanning from index 0, so lower slots are reused
	/// first. Only Set raises the flag, so two calls without a Set between them return the same
	/// slot. Example: Chomp (id 4) places 23 images, so with ten free slots this appends 13 clones,
	/// and the pool keeps all 23.
	/// </summary>
	private ImgDict GetFreeImg()
	{
		for (int i=0; i<Imgs.Count; i++)
		{
			if (!Imgs[i].used) return Imgs[i];
		}

		// No free slot was found, so the template is cloned into the same parent and appended. The
		// new slot is the last list entry.
		GameObject m = Instantiate(BaseImg.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		m.transform.SetParent(ImageDescParent, false);
		ImgDict img = new ImgDict();
		img.used = false;
		img.myImg = m.GetComponent<Image>();
		Imgs.Add(img);

		return Imgs[Imgs.Count-1];
	}

	/// <summary>
	/// Works like GetFreeImg, for texts. Example: Double, Quad and BigBoom each place 12 texts, so
	/// the first of them shown grows the pool from ten to twelve.
	/// </summary>
	private TxtDict GetFreeTxt()
	{
		for (int i=0; i<Txts.Count; i++)
		{
			if (!Txts[i].used) return Txts[i];
		}

		GameObject m = Instantiate(BaseTxt.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		m.transform.SetParent(ImageDescParent, false);
		TxtDict txt = new TxtDict();
		txt.used = false;
		txt.myTxt = m.GetComponent<Text>();
		Txts.Add(txt);

        return Txts[Txts.Count - 1];
	}

    /// <summary>
    /// The flag and callback are stored before the show. They stay stored even if ShowMoreInfo
    /// returns early because CanMove is false; the callback then runs at the next dismissal of
    /// whatever popup is open.
    /// </summary>
    public void ShowMoreInfoTankTuto(int badge, Sprite s, Action callback)
    {
        ForTankTuto = true;
        TankTutoCallback = callback;
        ShowMoreInfo(badge, s);
    }

    /// <summary>
    /// badge above zero is a badge whose icon is s; zero or below takes the trap path, and s is not
    /// shown. omitBackPanel skips the back panel fade but still activates the panel. withTweenTime
    /// of zero or less means 0.3 s, and withDelay postpones both tweens and the PopIn sound.
    /// </summary>
    public void ShowMoreInfo(int badge, Sprite s, bool omitBackPanel=false, float withTweenTime = -1f, float withDelay = 0f)
    {
        // Rejects the call while a show or dismiss tween is running. UnlockPanel and
        // DismissComplete set the flag back to true.
        if (!CanMove) return;
        CanMove = false;
        if (BackPanel == null) BackPanel = GetComponent<RectTransform>();

        tweenTime = withTweenTime;
        // PutInfo takes only free slots, so everything placed for the previous id must already
        // have been freed by DismissComplete.
        PutInfo(badge, s);
        CurInfo = badge;

        if (badge > 0)
        {
            TopIcon.sprite = s;
        }
        else
        {
            // Applied once per instance, on the first trap. The popup grows to 978 by 1274, the
            // banner turns red, the laurels and type label are hidden, and two skulls are added.
            // Nothing in this class undoes these changes, so badges shown later on the same
            // instance keep this layout.
            if (!TrapLayoutSet)
            {
                TrapLayoutSet = true;
                // Target y of the popup: -47 in scene 6 and -32 elsewhere. This replaces the
                // default of 60 that badges use.
                ShowPanelPos = scene.Equals(6) ? -47 : -32;

                Popup.sizeDelta = new Vector2(978f, 1274f);
                TopBanner.anchoredPosition = new Vector2(0f, 515f);
                TopBanner.GetComponent<Image>().sprite = RedBanner;
                Title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 500f);
                OKbtn.anchoredPosition = new Vector2(0f, -542f);
                TopDesc.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 318f);
                BottomDesc.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -385f);
                // For a trap this only hides TypeTxt. The trap cases in PutInfo never call
                // SetBadgeType themselves.
                SetBadgeType(BadgeType.trap);

                LaurelTopR.SetActive(false);
                LaurelTopL.SetActive(false);
                LaurelBtmR.SetActive(false);
                LaurelBtmL.SetActive(false);

                // The skulls are cloned directly rather than taken from the pool. DismissComplete
                // never hides them, so they stay on the panel for every later popup.
                GameObject skull = Instantiate(BaseImg.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
                Image skullImg = skull.GetComponent<Image>();
                RectTransform skullRect = skull.GetComponent<RectTransform>();
                skull.transform.SetParent(ImageDescParent, false);
                skullRect.anchoredPosition = new Vector2(-397f, 534f);
                skullRect.sizeDelta = new Vector2(85f, 85f);
                skullRect.localRotation = Quaternion.Euler(0, 0, 45f);
                skullImg.sprite = SkullSprite;
                skullImg.color = new Color(0.2f, 0.2f, 0.2f, 1f);
                skull.SetActive(true);

                // Cloning the finished first skull copies its sprite, size and dark tint. Only
                // position and rotation change: x 397 and 315 degrees, against -397 and 45.
                GameObject skull2 = Instantiate(skull, Vector3.zero, Quaternion.identity) as GameObject;
                RectTransform skull2Rect = skull2.GetComponent<RectTransform>();
                skull2.transform.SetParent(ImageDescParent, false);
                skull2Rect.anchoredPosition = new Vector2(397f, 534f);
                skull2Rect.localRotation = Quaternion.Euler(0, 0, 315f);
            }

            // Traps take their top icon from fields here, not from s. Any id not listed, including
            // 0, leaves TopIcon with its last sprite.
            switch (badge)
            {
                case -1:
                    TopIcon.sprite = IceCirc;
                    break;
                case -2:
                    TopIcon.sprite = Big;
                    break;
                case -3:
                    TopIcon.sprite = Ghost;
                    break;
                case -4:
                    TopIcon.sprite = Mag;
                    break;
                case -5:
                    TopIcon.sprite = Spy;
                    break;
                case -6:
                    TopIcon.sprite = Bomb;
                    break;
            }
        }

        // The flag is raised before the tweens start, so ForceDismiss can act during the slide in.
        BadgeInfoOut = true;
        BackPanel.gameObject.SetActive(true);
        // Fades only the back panel's own graphic to 0.4 alpha over 0.3 s. setRecursive(false)
        // leaves its children's alpha untouched.
        if (!ForTankTuto && !omitBackPanel) LeanTween.alpha(BackPanel, 0.4f, 0.3f).setRecursive(false).setDelay(withDelay);
        // Slides the popup to ShowPanelPos with a fast start and slow finish. PopIn plays when the
        // slide actually starts, after any delay, and UnlockPanel runs once it lands.
        LeanTween.moveY(Popup, ShowPanelPos, withTweenTime > 0 ? withTweenTime : 0.3f).setEase(LeanTweenType.easeOutQuart).setDelay(withDelay).setOnStart(() => 
        { 
            AudioManager.Instance.PlaySingle(PopIn); 
        }
        ).setOnComplete(UnlockPanel);
    }

    /// <summary>
    /// Runs when the slide in ends. In scene 6, a badge popup that lands after the BadgeManager
    /// reports its selection done is closed at once, and CanMove stays false until that close
    /// completes. Otherwise input reopens, and the OK button first pulses after 1.4 s and then
    /// every 2.3 s.
    /// </summary>
    private void UnlockPanel ()
    {
        if (CurInfo > 0 && scene.Equals(6) && badgeManager.BadgeSelectDone)
        {
            ForceDismiss();
        }
        else
        {
            CanMove = true;
            InvokeRepeating("ButtonAnim", 1.4f, 2.3f);
        }
    }

    /// <summary>
    /// Closes without checking CanMove, so it can cut into a running slide in; its only guard is
    /// BadgeInfoOut. A tank tutorial callback runs here at the start of the slide out, before
    /// DismissComplete.
    /// </summary>
    public void ForceDismiss()
    {
        if (!BadgeInfoOut) return;
        CanMove = false;
        AudioManager.Instance.PlaySingle(PopOut);
        // The fade always takes 0.3 s, while the slide reuses the show duration.
        LeanTween.alpha(BackPanel, 0f, 0.3f).setRecursive(false);
        LeanTween.moveY(Popup, -1800f, tweenTime > 0 ? tweenTime : 0.3f).setEase(LeanTweenType.easeInCubic).setOnComplete(DismissComplete);
        CancelInvoke("ButtonAnim");
        if (ForTankTuto) 
        {
            if (TankTutoCallback != null) TankTutoCallback();
            TankTutoCallback = null;
            ForTankTuto = false;
        }
    }


	/// <summary>
	/// Unlike ForceDismiss, this is ignored while CanMove is false, so it has no effect until the
	/// slide in has finished.
	/// </summary>
	public void DimissMoreInfo()
	{
        if (!CanMove) return;
        CanMove = false;
        AudioManager.Instance.PlaySingle (PopOut);
        LeanTween.alpha (BackPanel, 0f, 0.3f).setRecursive (false);
        // -1800 is the y the popup slides down to. DismissComplete runs when the popup arrives
        // there.
        LeanTween.moveY (Popup, -1800f, tweenTime>0?tweenTime:0.3f).setEase(LeanTweenType.easeInCubic).setOnComplete(DismissComplete);
        CancelInvoke("ButtonAnim");
        if (ForTankTuto) 
        {
            if (TankTutoCallback != null) TankTutoCallback();
            TankTutoCallback = null;
            ForTankTuto = false;
        }
	}

	/// <summary>
	/// Runs after the slide out. It frees every pool slot and resets its look, hides both lines,
	/// deactivates the back panel and reopens input. Slots stay in the pools for reuse, and nothing
	/// is destroyed here.
	/// </summary>
	private void DismissComplete()
	{
		for (int i=0; i<Imgs.Count; i++)
		{
			Imgs [i].Hide ();
		}
		for (int i=0; i<Txts.Count; i++)
		{
			Txts [i].Hide ();
		}
        if (Line01.gameObject.activeSelf) Line01.gameObject.SetActive(false);
        if (Line02.gameObject.activeSelf) Line02.gameObject.SetActive(false);

        BackPanel.gameObject.SetActive(false);
        BadgeInfoOut = false;
        CanMove = true;
        // In scene 6 the gameConstructor on the main camera is told the panel closed, but only
        // while it reports the trap tutorial as running. This reads the scene through DataControl
        // rather than the cached scene field.
        if (DataControl.Instance.GetCurSceneIndex().Equals(6))
        {
            gameConstructor cons = Camera.main.GetComponent<gameConstructor>();
            if (cons.onTrapTuto) cons.TrapTutoInfoPanelDismissed();
        }
        // Stops a pulse still in progress and snaps the OK button back to scale one, so the next
        // popup starts with the button at normal size.
        if (LeanTween.isTweening(AnimId))
        {
            LeanTween.cancel(AnimId);
            OKbtn.localScale = Vector3.one;
        }
	}

	/// <summary>
	/// Input gate shared by ShowMoreInfo, UnlockPanel, both dismiss methods and DismissComplete. It
	/// is true when idle or when a shown popup is ready for input.
	/// </summary>
	private bool CanMove = true;
    /// <summary>
    /// Popup y used for badges. The first trap popup replaces it for the rest of this instance's
    /// life.
    /// </summary>
    private float ShowPanelPos = 60f;

    /// <summary>
    /// Text and tint colours used by PutInfo. RedTxt also tints the smaller BigBoom star.
    /// </summary>
    private Color YellowTxt = new Color32(244, 170, 98, 255);
    private Color YellowTapTxt = new Color32(255, 160, 21, 255);
    private Color RedTxt = new Color32(229, 76, 88, 255);
    private Color GreenTxt = new Color32(43, 165, 113, 255);
    private Color BlueTxt = new Color32(127, 165, 218, 255);

    /// <summary>
    /// Endpoint pairs for Line02, each symmetric about the origin. Shield uses this longer line at
    /// 38 thick, and Life Saver uses the shorter one below at 29. Line01 is only switched on, never
    /// given points here, so it shows whatever it was set up with.
    /// </summary>
    private Vector2[] Line2ForHealing = new Vector2[2] {
        new Vector2 (169,187),
        new Vector2 (-169,-187),
    };

    private Vector2[] Line2ForBoom = new Vector2[2] {
        new Vector2 (137,151),
        new Vector2 (-137,-151),
    };

	/// <summary>
	/// Fills the popup for one id. Each case sets title and descriptions from LangManager keys,
	/// picks a banner width for the current language, sets the type label, then places pooled
	/// images and texts by anchored position and size. Free slots are taken from index 0 up and
	/// sibling order follows creation order, so within one pool a later Set draws over an earlier
	/// one. Ids without a case, such as 0 or anything outside -6 to 18, add nothing.
	/// </summary>
	private void PutInfo(int badge, Sprite Bsprite)
	{
		switch(badge)
		{
		case 1: // Wild card
			Title.text = LangManager.instance.GetText ("WildCardTitle");
            // Example: language 4 gets an 820-wide banner and every other language 640. The height
            // is 160 in every case.
            if (curLang.Equals(4)) TopBanner.sizeDelta = new Vector2(820, 160);
            else TopBanner.sizeDelta = new Vector2(640, 160);
            SetBadgeType (BadgeType.manual);
            TopDesc.text = LangManager.instance.GetText ("WildCardDesc");
            BottomDesc.text = LangManager.instance.GetText ("WildCardDesc2");
            // The first slot shows the badge's own sprite at size 100, followed by three tiles to
            // its right with an equals sign between.
            ImgDict img = GetFreeImg();
            
            img.Set(Bsprite, new Vector2(-153f, 106f), new Vector2(100f, 100f));
            img = GetFreeImg();
            img.Set(Ctile, new Vector2(160f, 106f), new Vector2(110f, 110f));
            img = GetFreeImg();
            img.Set(Btile, new Vector2(106f, 106f), new Vector2(110f, 110f));
            img = GetFreeImg();
            img.Set(Atile, new Vector2(48f, 106f), new Vector2(110f, 110f));

            // The equals sign is a literal, not localised, and is drawn in the regular weight;
            // other labels keep the bold font.
            TxtDict txt = GetFreeTxt();
            txt.Set("=", new Vector2(-49f, 109f), new Vector2(70f, 90f), 70);
            txt.SetRegularFont();

            // Three small copies of the badge sprite step down and to the right, one per row. Each
            // row's localised text parts are placed around its copy.
            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(-139f, -43f), new Vector2(65f, 65f));
            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(-43f, -162f), new Vector2(65f, 65f));
            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(52f, -282f), new Vector2(65f, 65f));

            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoWildLine1"), new Vector2(53f, -42f), new Vector2(260f, 90f), 60);

            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoWildLine2a"), new Vector2(-146f, -162f), new Vector2(70f, 90f), 60);

            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoWildLine2b"), new Vector2(102f, -162f), new Vector2(175f, 90f), 60);

            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoWildLine3a"), new Vector2(-91f, -282f), new Vector2(175f, 90f), 60);

            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoWildLine3b"), new Vector2(151f, -282f), new Vector2(70f, 90f), 60);

            break;

        // Double shares this layout and the 'a' keys with Quad (id 8). Only the right-hand keys,
        // the highlight colour and the banner widths differ.
        case 2: // Double
            Title.text = LangManager.instance.GetText ("DoubleTitle");
            if (curLang.Equals(4) || curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(760f, 160f);
            else TopBanner.sizeDelta = new Vector2(730f, 160f);
            SetBadgeType (BadgeType.auto);
			TopDesc.text = LangManager.instance.GetText ("DoubleDesc");
			BottomDesc.text = LangManager.instance.GetText ("DoubleDesc2");

            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(55f, -17f), new Vector2(90f, 90f));
            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(55f, -257f), new Vector2(90f, 90f));

            // Four equals signs at x 159 split the four rows, at y 105, -15, -135 and -255, into a
            // left label and a right value.
            txt = GetFreeTxt();
            txt.Set("=", new Vector2(159f, 105f), new Vector2(70f, 90f), 60);
            txt.SetRegularFont();
            txt = GetFreeTxt();
            txt.Set("=", new Vector2(159f, -15f), new Vector2(70f, 90f), 60);
            txt.SetRegularFont();
            txt = GetFreeTxt();
            txt.Set("=", new Vector2(159f, -135f), new Vector2(70f, 90f), 60);
            txt.SetRegularFont();
            txt = GetFreeTxt();
            txt.Set("=", new Vector2(159f, -255f), new Vector2(70f, 90f), 60);
            txt.SetRegularFont();

            txt = GetFreeTxt();
			txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine1a"), new Vector2(-20f, 105f), new Vector2(220f, 60f), 40);
			txt = GetFreeTxt();
			txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine2a"), new Vector2(-152f, -15f), new Vector2(293f, 60f), 40);
			txt = GetFreeTxt();
			txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine3a"), new Vector2(-70f, -135f), new Vector2(310f, 60f), 40);
			txt = GetFreeTxt();
			txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine4a"), new Vector2(-204f, -255f), new Vector2(385f, 60f), 40);

			txt = GetFreeTxt();
			txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine1b"), new Vector2(293f, 105f), new Vector2(130f, 60f), 40);
			txt = GetFreeTxt();
			txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine2b"), new Vector2(291f, -15f), new Vector2(130f, 60f), 40);
            // Rows two and four are highlighted in blue; they are also the rows that carry a badge
            // sprite at x 55.
            txt.SetColor(BlueTxt);
            txt = GetFreeTxt();
			txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine3b"), new Vector2(284f, -135f), new Vector2(130f, 60f), 40);
			txt = GetFreeTxt();
			txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine4b"), new Vector2(280f, -255f), new Vector2(130f, 60f), 40);
            txt.SetColor(BlueTxt);
            break;

        // Three trap icons run down the left, the badge sits in the middle and three tiles run
        // down the right, with a plus and an equals sign between the columns. Each letter sprite
        // is placed right after its circle so it draws on top.
        case 3: // FirstAid
            Title.text = LangManager.instance.GetText ("FirstAidTitle");
            // Example: language 5 gets 870, language 3 gets 950, language 2 gets 620, and any
            // other language 850.
            if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(870f, 160f);
            else if (curLang.Equals(3)) TopBanner.sizeDelta = new Vector2(950f, 160f);
            else if (curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(620f, 160f);
            else TopBanner.sizeDelta = new Vector2(850f, 160f);
            SetBadgeType (BadgeType.manual);
            TopDesc.text = LangManager.instance.GetText ("FirstAidDesc");
			BottomDesc.text = LangManager.instance.GetText ("FirstAidDesc2");

            img = GetFreeImg();
            img.Set(Ice, new Vector2(-220f, 75f), new Vector2(135f, 135f));
            img = GetFreeImg();
            img.Set(IceLetterI, new Vector2(-220f, 75f), new Vector2(76f, 76f));
            img = GetFreeImg();
            img.Set(Ghost, new Vector2(-220f, -82f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Bomb, new Vector2(-220f, -238f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(BombLetterB, new Vector2(-220f, -240f), new Vector2(80f, 80f));

            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(0f, -78f), new Vector2(135f, 135f));

            img = GetFreeImg();
            img.Set(Itile, new Vector2(220f, 76f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Etile, new Vector2(220f, -78f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Btile, new Vector2(220f, -238f), new Vector2(146f, 146f));

			txt = GetFreeTxt();
			txt.Set("=", new Vector2(113f, -78f), new Vector2(45f, 90f), 60);
            txt.SetRegularFont();
            txt = GetFreeTxt();
			// The plus sign keeps the bold font and a smaller size, unlike the equals sign beside
			// it.
			txt.Set("+", new Vector2(-110f, -78f), new Vector2(45f, 60f), 40);
			break;

		// Shows the chomp sprite above a grid of 13 letter tiles, with two groups of rounded bars
		// and two particle sprites.
		case 4: // Chomp
			Title.text = LangManager.instance.GetText ("ChompTitle");
            TopBanner.sizeDelta = new Vector2(640f, 160f);
            SetBadgeType (BadgeType.manual);
			TopDesc.text = LangManager.instance.GetText ("ChompDesc");
			BottomDesc.text = LangManager.instance.GetText ("ChompDesc2");

            img = GetFreeImg();
			img.Set(ChompedG, new Vector2(0f, 49f), new Vector2(80f, 80f));
            img = GetFreeImg();
            img.Set(Chomp, new Vector2(0f, 115f), new Vector2(110f, 110f));
            img = GetFreeImg();
			img.Set(Ytile, new Vector2(0f, -35f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ntile, new Vector2(0f, -117f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Stile, new Vector2(-81f, -117f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Etile, new Vector2(-161f, -197f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Btile, new Vector2(-81f, -197f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Ttile, new Vector2(0f, -197f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(81f, -197f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Ltile, new Vector2(161f, -197f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Utile, new Vector2(-161f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Ktile, new Vector2(-81f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Ftile, new Vector2(0f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Ytile, new Vector2(81f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Gtile, new Vector2(161f, -277f), new Vector2(82f, 82f));

            // Rounded dots
            img = GetFreeImg();
			// Each group is a 7-wide vertical bar with two 22-long bars at 45 and 135 degrees
			// meeting under it, at x -117 and 117. Slicing keeps the rounded ends when they are
			// stretched.
			img.Set(RoundedDot, new Vector2(-117f, 97f), new Vector2(7f, 112f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-123f, 46f), new Vector2(7f, 22f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-111f, 46f), new Vector2(7f, 22f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(117f, 97f), new Vector2(7f, 112f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(111f, 46f), new Vector2(7f, 22f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(123f, 46f), new Vector2(7f, 22f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();

            img = GetFreeImg();
            // The second particle sprite is turned 180 degrees about y, which mirrors it
            // horizontally.
            img.Set(ChompParticles, new Vector2(-35f, 65f), new Vector2(128f, 128f));
            img = GetFreeImg();
            img.Set(ChompParticles, new Vector2(35f, 65f), new Vector2(128f, 128f));
            img.SetRot(new Vector3(0f, 180f, 0f));
            break;
            
        // Two concentric circles, grey 102 under a darker 52, sit behind the tank parts, which all
        // share a 30-degree tilt.
        case 5: // Viking Tank
			Title.text = LangManager.instance.GetText ("TankTitle");
            TopBanner.sizeDelta = new Vector2(640f, 160f);
            SetBadgeType (BadgeType.manual);
			TopDesc.text = LangManager.instance.GetText ("TankDesc");
			BottomDesc.text = LangManager.instance.GetText ("TankDesc2");

            img = GetFreeImg();
            img.Set(WhiteCirc, new Vector2(0f, 80f), new Vector2(185f, 185f));
            img.SetColor(new Color32(102, 102, 102, 255));
            img = GetFreeImg();
            img.Set(WhiteCirc, new Vector2(0f, 80f), new Vector2(145f, 145f));
            img.SetColor(new Color32(52, 52, 52, 255));

            img = GetFreeImg();
            img.Set(TankFire, new Vector2(126f, -139f), new Vector2(374f, 231f));
            img.SetRot(new Vector3(0f, 0f, 30f));

            img = GetFreeImg();
            img.Set(TankCannon1, new Vector2(58f, -25f), new Vector2(50f, 63f));
            img.SetRot(new Vector3(0f, 0f, 30f));
            img = GetFreeImg();
            img.Set(TankCannon2, new Vector2(38f, 11f), new Vector2(64f, 75f));
            img.SetRot(new Vector3(0f, 0f, 30f));
            img = GetFreeImg();
            img.Set(TankBolt, new Vector2(0f, 80f), new Vector2(125f, 125f));
            img.SetRot(new Vector3(0f, 0f, 30f));

            img = GetFreeImg();
            img.Set(Ntile, new Vector2(0f, -130f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Etile, new Vector2(-162f, -210f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Btile, new Vector2(-81f, -210f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ttile, new Vector2(0f, -210f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(81f, -210f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(-162f, -292f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ktile, new Vector2(-81f, -292f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ftile, new Vector2(0f, -292f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ytile, new Vector2(81f, -292f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Gtile, new Vector2(161f, -292f), new Vector2(82f, 82f));

            // BulletFire is placed before TankBullet, so the bullet draws over its flame.
            img = GetFreeImg();
            img.Set(BulletFire, new Vector2(152f, -189f), new Vector2(256f, 256f));
            img = GetFreeImg();
            img.Set(TankBullet, new Vector2(185f, -225f), new Vector2(65f, 65f));
            break;
            
        // Two tile clusters: on the left, hit overlays sit on three plain tiles; on the right, the
        // tiles use their P variants. A bar group sits between the clusters and a badge sprite
        // under each.
        case 6: // Punch
			Title.text = LangManager.instance.GetText ("PunchTitle");
            if (curLang.Equals(6)) TopBanner.sizeDelta = new Vector2(920f, 160f);
            else if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(850f, 160f);
            else if (curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(870f, 160f);
            else TopBanner.sizeDelta = new Vector2(802f, 160f);
            SetBadgeType (BadgeType.manual);
			TopDesc.text = LangManager.instance.GetText ("PunchDesc");
			BottomDesc.text = LangManager.instance.GetText ("PunchDesc2");

            img = GetFreeImg();
			img.Set(Ttile, new Vector2(-304f, 114f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ftile, new Vector2(-304f, 33f), new Vector2(82f, 82f));
			img = GetFreeImg();
			img.Set(Ytile, new Vector2(-223f, 33f), new Vector2(82f, 82f));
			img = GetFreeImg();
            // This U tile is 65 across rather than 82, and a PunchHit overlay is placed on the
            // same spot further down.
            img.Set(Utile, new Vector2(-223f, 114f), new Vector2(65f, 65f));
			img = GetFreeImg();
			img.Set(Ltile, new Vector2(-142f, 114f), new Vector2(82f, 82f));
			img = GetFreeImg();
			img.Set(Ttile, new Vector2(142f, 114f), new Vector2(82f, 82f));
			img = GetFreeImg();
			img.Set(Ftile, new Vector2(142f, 33f), new Vector2(82f, 82f));
			img = GetFreeImg();
			img.Set(YtileP, new Vector2(223f, 33f), new Vector2(82f, 82f));
			img = GetFreeImg();
			img.Set(UtileP, new Vector2(223f, 114f), new Vector2(82f, 82f));
			img = GetFreeImg();
			img.Set(GtileP, new Vector2(304f, 33f), new Vector2(82f, 82f));
            img = GetFreeImg();
			img.Set(Ltile, new Vector2(304f, 114f), new Vector2(82f, 82f));

			img = GetFreeImg();
			img.Set(PunchHit6, new Vector2(-142f, 33f), new Vector2(108f, 108f));
			img = GetFreeImg();
			img.Set(PunchHit3, new Vector2(-223f, 33f), new Vector2(82f, 82f));
			img = GetFreeImg();
			img.Set(PunchHit6, new Vector2(-223f, 114f), new Vector2(74f, 74f));

			img = GetFreeImg();
			img.Set(Bsprite, new Vector2(-223f, -114f), new Vector2(116f, 116f));
			img = GetFreeImg();
			img.Set(Bsprite, new Vector2(223f, -160f), new Vector2(116f, 116f));

			img = GetFreeImg();
            // A 120-long horizontal bar with short bars at 45 and 135 degrees at each end, at x
            // -55 and 55.
            img.Set(RoundedDot, new Vector2(0f, 73f), new Vector2(120f, 7f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-55f, 79f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-55f, 67f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(55f, 67f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(55f, 79f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();

			txt = GetFreeTxt();
			txt.Set(LangManager.instance.GetText("MoreInfoPunchOn"), new Vector2(-223f, -196f), new Vector2(120f, 55f), 40);
			txt.SetRichTxt();
			txt = GetFreeTxt();
			txt.SetRichTxt();
			// For language 0 the hits label is narrower and further right (150 wide at x -127)
			// than for others (200 wide at x -164). Rich text is on, so tags inside the localised
			// strings are rendered.
			if (curLang.Equals(0))
			{
				txt.Set(LangManager.instance.GetText("MoreInfoPunchHits"), new Vector2(-127f, -288f), new Vector2(150f, 60f), 40);
			}
			else
			{
				txt.Set(LangManager.instance.GetText("MoreInfoPunchHits"), new Vector2(-164f, -288f), new Vector2(200f, 60f), 40);
			}
            txt = GetFreeTxt ();
            // A red score literal, not localised.
            txt.Set("-45pts", new Vector2(129f, -288f), new Vector2(170f, 60f), 42);
            txt.SetColor (RedTxt);
			txt = GetFreeTxt();
            // Calling SetRegularFont before Set works because Set does not touch the font.
            txt.SetRegularFont();
			txt.Set("=", new Vector2(0f, -288f), new Vector2(60f, 90f), 65);
			break;
        // Two 50% labels in blue and red with a two-headed bar between them. Below them are eight
        // icon positions in two rows of four, some with a letter or face sprite overlaid.
        case 7: // Lucky
            Title.text = LangManager.instance.GetText("LuckyTitle");
            if (curLang.Equals(6)) TopBanner.sizeDelta = new Vector2(760f, 160f);
            else if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(820f, 160f);
            else if (curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(795f, 160f);
            else TopBanner.sizeDelta = new Vector2(700f, 160f);
            SetBadgeType(BadgeType.manual);
            TopDesc.text = LangManager.instance.GetText("LuckyDesc");
            BottomDesc.text = LangManager.instance.GetText("LuckyDesc2");

            txt = GetFreeTxt();
            txt.Set("50%", new Vector2(-230f, 95f), new Vector2(220f, 100f), 80);
            txt.SetColor(BlueTxt);
            txt = GetFreeTxt();
            txt.Set("50%", new Vector2(230f, 95f), new Vector2(220f, 100f), 80);
            txt.SetColor(RedTxt);

            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(0f, 94f), new Vector2(120f, 7f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-55f, 100f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-55f, 88f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(55f, 88f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(55f, 100f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();

            img = GetFreeImg();
            img.Set(Shield, new Vector2(-302f, -60f), new Vector2(135f, 135f));
            img = GetFreeImg();
            img.Set(Cutter, new Vector2(-302f, -211f), new Vector2(135f, 135f));

            img = GetFreeImg();
            img.Set(Basket, new Vector2(-148f, -60f), new Vector2(135f, 135f));
            img = GetFreeImg();
            img.Set(Stack03, new Vector2(-148f, -211f), new Vector2(135f, 135f));

            img = GetFreeImg();
            img.Set(Bomb, new Vector2(148f, -60f), new Vector2(156f, 156f));
            img = GetFreeImg();
            img.Set(BombLetterB, new Vector2(148f, -60f), new Vector2(88f, 88f));

            img = GetFreeImg();
            img.Set(Mag, new Vector2(148f, -211f), new Vector2(130f, 130f));
            img = GetFreeImg();
            img.Set(MagLetterM, new Vector2(148f, -241f), new Vector2(70f, 70f));

            img = GetFreeImg();
            img.Set(Big, new Vector2(302f, -60f), new Vector2(146f, 146f));
            img = GetFreeImg();
            // BigFace (165) is placed after Big (146), so the larger face sprite draws on top.
            img.Set(BigFace, new Vector2(302f, -60f), new Vector2(165f, 165f));

            img = GetFreeImg();
            img.Set(Spy, new Vector2(302f, -211f), new Vector2(146f, 146f));
            break;
        // Same layout as Double, but with the Quad 'b' keys and the highlighted rows in YellowTxt.
        case 8: // Quad
            Title.text = LangManager.instance.GetText("QuadTitle");
            if (curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(860f, 160f);
            else TopBanner.sizeDelta = new Vector2(840f, 160f);
            SetBadgeType(BadgeType.auto);
            TopDesc.text = LangManager.instance.GetText("QuadDesc");
            BottomDesc.text = LangManager.instance.GetText("QuadDesc2");

            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(55f, -17f), new Vector2(90f, 90f));
            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(55f, -257f), new Vector2(90f, 90f));

            txt = GetFreeTxt();
            txt.Set("=", new Vector2(159f, 105f), new Vector2(70f, 90f), 60);
            txt.SetRegularFont();
            txt = GetFreeTxt();
            txt.Set("=", new Vector2(159f, -15f), new Vector2(70f, 90f), 60);
            txt.SetRegularFont();
            txt = GetFreeTxt();
            txt.Set("=", new Vector2(159f, -135f), new Vector2(70f, 90f), 60);
            txt.SetRegularFont();
            txt = GetFreeTxt();
            txt.Set("=", new Vector2(159f, -255f), new Vector2(70f, 90f), 60);
            txt.SetRegularFont();

            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine1a"), new Vector2(-20f, 105f), new Vector2(220f, 60f), 40);
            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine2a"), new Vector2(-152f, -15f), new Vector2(293f, 60f), 40);
            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine3a"), new Vector2(-70f, -135f), new Vector2(310f, 60f), 40);
            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoDoubleLine4a"), new Vector2(-204f, -255f), new Vector2(385f, 60f), 40);

            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoQuadLine1b"), new Vector2(293f, 105f), new Vector2(130f, 60f), 40);
            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoQuadLine2b"), new Vector2(291f, -15f), new Vector2(130f, 60f), 40);
            txt.SetColor(YellowTxt);
            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoQuadLine3b"), new Vector2(284f, -135f), new Vector2(130f, 60f), 40);
            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoQuadLine4b"), new Vector2(280f, -255f), new Vector2(130f, 60f), 40);
            txt.SetColor(YellowTxt);
            break;
        // Six trap icons in two rows of three, with their letter or face sprites overlaid, plus
        // both lines.
        case 9: // Shield
            Title.text = LangManager.instance.GetText("ShieldTitle");
            if (curLang.Equals(6)) TopBanner.sizeDelta = new Vector2(940f, 160f);
            else if (curLang.Equals(4)) TopBanner.sizeDelta = new Vector2(950f, 160f);
            else if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(640f, 160f);
            else TopBanner.sizeDelta = new Vector2(850f, 160f);
            SetBadgeType(BadgeType.manual);
            TopDesc.text = LangManager.instance.GetText("ShieldDesc");
            BottomDesc.text = LangManager.instance.GetText("ShieldDesc2");

            img = GetFreeImg();
            img.Set(Ice, new Vector2(-153f, 14f), new Vector2(135f, 135f));
            img = GetFreeImg();
            img.Set(IceLetterI, new Vector2(-153f, 13f), new Vector2(76f, 76f));
            img = GetFreeImg();
            img.Set(Big, new Vector2(0f, 14f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(BigFace, new Vector2(0f, 14f), new Vector2(165f, 165f));
            img = GetFreeImg();
            img.Set(Ghost, new Vector2(153f, 14f), new Vector2(146f, 146f));

            img = GetFreeImg();
            img.Set(Spy, new Vector2(0f, -176f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Mag, new Vector2(-153f, -176f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(MagLetterM, new Vector2(-153f, -207f), new Vector2(80f, 80f));
            img = GetFreeImg();
            img.Set(Bomb, new Vector2(153f, -176f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(BombLetterB, new Vector2(153f, -177f), new Vector2(80f, 80f));

            // Line02 takes the longer diagonal from (169,187) to (-169,-187) at 38 thick, and
            // Line01 is switched on with its existing settings. DismissComplete turns both off
            // again.
            Line02.Points = Line2ForHealing;
            Line02.LineThickness = 38f;
            Line01.gameObject.SetActive(true);
            Line02.gameObject.SetActive(true);

            break;
        // The G tile appears three times down the centre: at 0.3 alpha, at 0.6 alpha, and then as
        // the ChompedG sprite in the grid. Bar groups sit between these steps.
        case 10: // Good Boy
            Title.text = LangManager.instance.GetText("GoodBoyTitle");
            if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(690f, 160f);
            else if (curLang.Equals(3)) TopBanner.sizeDelta = new Vector2(660f, 160f);
            else if (curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(780f, 160f);
            else  TopBanner.sizeDelta = new Vector2(640f, 160f);
            SetBadgeType(BadgeType.manual);
            TopDesc.text = LangManager.instance.GetText("GoodBoyDesc");
            BottomDesc.text = LangManager.instance.GetText("GoodBoyDesc2");

            img = GetFreeImg();
            img.Set(Gtile, new Vector2(0f, 126f), new Vector2(82f, 82f));
            img.SetColor(new Color(1, 1, 1, 0.3f));
            img = GetFreeImg();
            img.Set(Gtile, new Vector2(0f, -35f), new Vector2(82f, 82f));
            img.SetColor(new Color(1, 1, 1, 0.6f));
            img = GetFreeImg();
            img.Set(Stile, new Vector2(-81f, -117f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Etile, new Vector2(-161f, -197f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Btile, new Vector2(-81f, -197f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(ChompedG, new Vector2(0f, -193f), new Vector2(80f, 80f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(81f, -197f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ltile, new Vector2(161f, -197f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(-161f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ktile, new Vector2(-81f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ytile, new Vector2(81f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Gtile, new Vector2(161f, -277f), new Vector2(82f, 82f));

            img = GetFreeImg();
            // Each group is a 52-long vertical bar with two 22-long bars at 45 and 135 degrees
            // just below it, at y 46.5 and -116.
            img.Set(RoundedDot, new Vector2(0f, 46.5f), new Vector2(7f, 52f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-6f, 27f), new Vector2(7f, 22f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(6f, 27f), new Vector2(7f, 22f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(0f, -116f), new Vector2(7f, 52f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-6f, -135f), new Vector2(7f, 22f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(6f, -135f), new Vector2(7f, 22f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();

            img = GetFreeImg();
            img.Set(ChompParticles07, new Vector2(-32f, -219f), new Vector2(128f, 128f));
            // Rotation 0 is set explicitly here; the slot already has it, because Hide resets
            // rotation.
            img.SetRot(new Vector3(0f, 0f, 0f));
            img = GetFreeImg();
            img.Set(ChompParticles07, new Vector2(32f, -219f), new Vector2(128f, 128f));
            img.SetRot(new Vector3(0f, 180f, 0f));
            img = GetFreeImg();
            img.Set(Chomp, new Vector2(0f, -277f), new Vector2(110f, 110f));
            break;
        // One basket sprite appears three times, at 0.3, 0.6 and full alpha, with the last two
        // turned 300 degrees. Short sliced bars run between the baskets and around the middle one.
        case 11: // Bouncing
            Title.text = LangManager.instance.GetText("BouncingTitle");
            if (curLang.Equals(6) || curLang.Equals(3)) TopBanner.sizeDelta = new Vector2(850f, 160f);
            else if (curLang.Equals(4)) TopBanner.sizeDelta = new Vector2(935f, 160f);
            else TopBanner.sizeDelta = new Vector2(803f, 160f);
            SetBadgeType(BadgeType.manual);
            TopDesc.text = LangManager.instance.GetText("BouncingDesc");
            BottomDesc.text = LangManager.instance.GetText("BouncingDesc2");

            img = GetFreeImg();
            img.Set(Basket, new Vector2(-27f, 84f), new Vector2(110f, 110f));
            img.SetColor(new Color(1, 1, 1, 0.3f));
            img = GetFreeImg();
            img.Set(Basket, new Vector2(118f, -75f), new Vector2(110f, 110f));
            img.SetRot(new Vector3(0f, 0f, 300));
            img.SetColor(new Color(1, 1, 1, 0.6f));
            img = GetFreeImg();
            img.Set(Basket, new Vector2(-30f, -248f), new Vector2(110f, 110f));
            img.SetRot(new Vector3(0f, 0f, 300));

            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(48, 6), new Vector2(60, 7));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(46.6f, -160.4f), new Vector2(70, 7));
            img.SetRot(new Vector3(0f, 0f, 48f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(21.5f, -177.2f), new Vector2(30, 7));
            img.SetRot(new Vector3(0f, 0f, 92.2f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(34.5f, -188), new Vector2(30, 7));
            img.SetRot(new Vector3(0f, 0f, 4.5f));
            img.SetSliced();

            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(183.0f, -54.0f), new Vector2(20, 7));
            img.SetRot(new Vector3(0f, 0f, 109f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(167.0f, -69.0f), new Vector2(20, 7));
            img.SetRot(new Vector3(0f, 0f, 156f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(185.0f, -102.0f), new Vector2(20, 7));
            img.SetRot(new Vector3(0f, 0f, 75f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(168.0f, -92.0f), new Vector2(20, 7));
            img.SetRot(new Vector3(0f, 0f, 210f));
            img.SetSliced();

            break;
        // The Punch layout with bombs in place of the centre-bottom tiles on both sides, a flag
        // over the right bomb, and a higher penalty literal.
        case 12: // Knuckle Duster
            Title.text = LangManager.instance.GetText("KnuckleTitle");
            if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(680f, 160f);
            else if (curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(630f, 160f);
            else TopBanner.sizeDelta = new Vector2(803f, 160f);
            SetBadgeType(BadgeType.manual);
            TopDesc.text = LangManager.instance.GetText("KnuckleDesc");
            BottomDesc.text = LangManager.instance.GetText("KnuckleDesc2");

            img = GetFreeImg();
            img.Set(Ttile, new Vector2(-304f, 114f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ftile, new Vector2(-304f, 33f), new Vector2(82f, 82f));

            img = GetFreeImg();
            // The bomb and its letter are placed before the PunchHit overlays further down, so the
            // overlays draw over them.
            img.Set(Bomb, new Vector2(-223f, 33f), new Vector2(90f, 90f));
            img = GetFreeImg();
            img.Set(BombLetterB, new Vector2(-223f, 33f), new Vector2(48f, 48f));

            img = GetFreeImg();
            img.Set(Utile, new Vector2(-223f, 114f), new Vector2(65f, 65f));
            img = GetFreeImg();
            img.Set(Ltile, new Vector2(-142f, 114f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ttile, new Vector2(142f, 114f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ftile, new Vector2(142f, 33f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Bomb, new Vector2(223f, 33f), new Vector2(90f, 90f));
            img = GetFreeImg();
            img.Set(BombLetterB, new Vector2(223f, 33f), new Vector2(48f, 48f));
            img = GetFreeImg();
            img.Set(UtileP, new Vector2(223f, 114f), new Vector2(82f, 82f));
            
            // BombFlag is placed after the right-hand bomb and its letter, so it draws over them.
            img = GetFreeImg();
            img.Set(BombFlag, new Vector2(210f, 73), new Vector2(42f, 53));

            img = GetFreeImg();
            img.Set(GtileP, new Vector2(304f, 33f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ltile, new Vector2(304f, 114f), new Vector2(82f, 82f));

            img = GetFreeImg();
            img.Set(PunchHit6, new Vector2(-142f, 33f), new Vector2(108f, 108f));
            img = GetFreeImg();
            img.Set(PunchHit3, new Vector2(-223f, 33f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(PunchHit6, new Vector2(-223f, 114f), new Vector2(74f, 74f));

            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(-223f, -114f), new Vector2(116f, 116f));
            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(223f, -160f), new Vector2(116f, 116f));

            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(0f, 73f), new Vector2(120f, 7f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-55f, 79f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-55f, 67f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(55f, 67f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(55f, 79f), new Vector2(23f, 7f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();

            txt = GetFreeTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoPunchOn"), new Vector2(-223f, -196f), new Vector2(120f, 55f), 40);
            txt.SetRichTxt();
            txt = GetFreeTxt();
            txt.SetRichTxt();
            if (curLang.Equals(0))
            {
                txt.Set(LangManager.instance.GetText("MoreInfoPunchHits"), new Vector2(-127f, -288f), new Vector2(150f, 60f), 40);
            }
            else
            {
                txt.Set(LangManager.instance.GetText("MoreInfoPunchHits"), new Vector2(-164f, -288f), new Vector2(200f, 60f), 40);
            }
            txt = GetFreeTxt();
            // The penalty literal is twice the Punch value of -45.
            txt.Set("-90pts", new Vector2(129f, -288f), new Vector2(170f, 60f), 42);
            txt.SetColor(RedTxt);
            txt = GetFreeTxt();
            txt.SetRegularFont();
            txt.Set("=", new Vector2(0f, -288f), new Vector2(60f, 90f), 65);
            break;
        // A large coin with a plus 50% label at the top, then two rows, each ending in an equals
        // sign, a coin and a value.
        case 13: // Credit
            Title.text = LangManager.instance.GetText("CreditTitle");
            if (curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(780f, 160f);
            else TopBanner.sizeDelta = new Vector2(940f, 160f);
            SetBadgeType(BadgeType.auto);
            TopDesc.text = LangManager.instance.GetText("CreditDesc");
            BottomDesc.text = LangManager.instance.GetText("CreditDesc2");

            img = GetFreeImg();
            img.Set(Baikoin, new Vector2(-128f, 56f), new Vector2(145f, 145f));
            img = GetFreeImg();
            img.Set(Baikoin, new Vector2(253f, -140f), new Vector2(80f, 80f));
            img = GetFreeImg();
            img.Set(Baikoin, new Vector2(253f, -260f), new Vector2(80f, 80f));
            img = GetFreeImg();
            img.Set(Bsprite, new Vector2(45f, -260f), new Vector2(66f, 66f));

            txt = GetFreeTxt();
            txt.SetRichTxt();
            // The colour tag #2BA571 is RGB 43, 165, 113, the same as GreenTxt, so the 50% matches
            // the green 150 below. Rich text is turned on before Set, which is safe because Set
            // leaves the flag alone.
            txt.Set("+ <color=#2BA571>50%</color>", new Vector2(81f, 60f), new Vector2(270f, 110f), 80);
            txt = GetFreeTxt();
            txt.SetRichTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoCreditLine1"), new Vector2(-70f, -136f), new Vector2(315f, 60f), 40);
            txt = GetFreeTxt();
            txt.SetRichTxt();
            txt.Set(LangManager.instance.GetText("MoreInfoCreditLine2"), new Vector2(-210f, -256f), new Vector2(370f, 60f), 40);

            txt = GetFreeTxt();
            txt.SetRegularFont();
            txt.Set("=", new Vector2(159f, -136f), new Vector2(70f, 90f), 65);
            txt = GetFreeTxt();
            txt.SetRegularFont();
            txt.Set("=", new Vector2(159f, -256f), new Vector2(70f, 90f), 65);

            // Value literals: 100 keeps the slot's colour and 150 is green.
            txt = GetFreeTxt();
            txt.Set("100", new Vector2(333f, -136f), new Vector2(75f, 60f), 40);
            txt = GetFreeTxt();
            txt.Set("150", new Vector2(333f, -256f), new Vector2(75f, 60f), 40);
            txt.SetColor(GreenTxt);
            break;

        // Four stack stages in a row, a letter grid below, three numbered bar groups between the
        // stages, and a tiled fire strip along the bottom.
        case 14: // Fat Burner
            Title.text = LangManager.instance.GetText("FatBurnerTitle");
            if (curLang.Equals(6)) TopBanner.sizeDelta = new Vector2(720f, 160f);
            else if (curLang.Equals(4)) TopBanner.sizeDelta = new Vector2(890f, 160f);
            else if (curLang.Equals(3)) TopBanner.sizeDelta = new Vector2(810f, 160f);
            else if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(780f, 160f);
            else if (curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(715f, 160f);
            else TopBanner.sizeDelta = new Vector2(675f, 160f);
            SetBadgeType(BadgeType.auto);
            TopDesc.text = LangManager.instance.GetText("FatBurnerDesc");
            BottomDesc.text = LangManager.instance.GetText("FatBurnerDesc2");

            img = GetFreeImg();
            img.Set(Stack00, new Vector2(-200f, 62f), new Vector2(116f, 116f));
            img = GetFreeImg();
            img.Set(Stack01, new Vector2(-67f, 62f), new Vector2(116f, 116f));
            img = GetFreeImg();
            img.Set(Stack02, new Vector2(67f, 62f), new Vector2(116f, 116f));
            img = GetFreeImg();
            img.Set(Stack03, new Vector2(200f, 62f), new Vector2(116f, 116f));

            img = GetFreeImg();
            img.Set(Etile, new Vector2(-162f, -196f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Btile, new Vector2(-81f, -196f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ttile, new Vector2(0f, -196f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(81f, -196f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ltile, new Vector2(162f, -196f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(-162f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ktile, new Vector2(-81f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ftile, new Vector2(0f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ytile, new Vector2(81f, -277f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Gtile, new Vector2(162f, -277f), new Vector2(82f, 82f));
            
            img = GetFreeImg();
            // Each group is a 88-long bar plus two 30-long bars at its tip. The blue labels 1, 2
            // and 3 are placed next to them below.
            img.Set(RoundedDot, new Vector2(-172f, -78f), new Vector2(7f, 88f));
            img.SetRot(new Vector3(0f, 0f, 24f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-178f, -42.3f), new Vector2(7f, 30f));
            img.SetRot(new Vector3(0f, 0f, 70f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-194f, -49f), new Vector2(7f, 30f));
            img.SetRot(new Vector3(0f, 0f, 160f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-4.6f, 150), new Vector2(7f, 88f));
            img.SetRot(new Vector3(0f, 0f, 90f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(31.4f, 159), new Vector2(7f, 30f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(31.5f, 141.4f), new Vector2(7f, 30f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(174f, -72), new Vector2(7f, 88f));
            img.SetRot(new Vector3(0f, 0f, 156f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(152f, -100), new Vector2(7f, 30f));
            img.SetRot(new Vector3(0f, 0f, 20f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(167, -107), new Vector2(7f, 30f));
            img.SetRot(new Vector3(0f, 0f, 115f));
            img.SetSliced();

            img = GetFreeImg();
            // Placed after the grid, so the strip spanning y -338 to -250 draws over the bottom
            // row of tiles at -277.
            img.Set(StackFire, new Vector2(0f, -294), new Vector2(670.6f, 88));
            img.SetTiled();

            txt = GetFreeTxt();
            txt.Set("1", new Vector2(-81f, 152), new Vector2(45f, 60f), 40);
            txt.SetColor(BlueTxt);
            txt = GetFreeTxt();
            txt.Set("2", new Vector2(219f, -76), new Vector2(45f, 60f), 40);
            txt.SetColor(BlueTxt);
            txt = GetFreeTxt();
            txt.Set("3", new Vector2(-230f, -77), new Vector2(45f, 60f), 40);
            txt.SetColor(BlueTxt);
            break;
        // Only one image and Line02 with the shorter Boom endpoints at 29 thick. Unlike Shield,
        // Line01 stays off here.
        case 15: // Life Saver
            Title.text = LangManager.instance.GetText("LifeSaverTitle");
            if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(700f, 160f);
            else if (curLang.Equals(3)) TopBanner.sizeDelta = new Vector2(665f, 160f);
            else if (curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(795f, 160f);
            else TopBanner.sizeDelta = new Vector2(640f, 160f);
            SetBadgeType(BadgeType.auto);
            TopDesc.text = LangManager.instance.GetText("LifeSaverDesc");
            BottomDesc.text = LangManager.instance.GetText("LifeSaverDesc2");

            img = GetFreeImg();
            img.Set(DeathCirc, new Vector2(0f, -82f), new Vector2(316f, 316f));

            Line02.Points = Line2ForBoom;
            Line02.LineThickness = 29;
            Line02.gameObject.SetActive(true);

            break;
        // A letter grid with TilePop sprites on the six grid cells that have no tile, plus a slash
        // across it.
        case 16: // Cutter
            Title.text = LangManager.instance.GetText("CutterTitle");
            if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(730f, 160f);
            else if (curLang.Equals(2)) TopBanner.sizeDelta = new Vector2(952f, 160f);
            else TopBanner.sizeDelta = new Vector2(680f, 160f);
            SetBadgeType(BadgeType.auto);
            TopDesc.text = LangManager.instance.GetText("CutterDesc");
            BottomDesc.text = LangManager.instance.GetText("CutterDesc2");

            img = GetFreeImg();
            img.Set(Otile, new Vector2(0f, 111f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Gtile, new Vector2(0f, 30f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ytile, new Vector2(0f, -50f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Mtile, new Vector2(-81f, -50f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Stile, new Vector2(-81f, -132f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(81f, -210f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ltile, new Vector2(161f, -210f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ktile, new Vector2(-81f, -292f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ftile, new Vector2(0f, -292f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ytile, new Vector2(81f, -292f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Gtile, new Vector2(161f, -292f), new Vector2(82f, 82f));

            img = GetFreeImg();
            img.Set(TilePop, new Vector2(-161f, -292f), new Vector2(128f, 128f));
            img = GetFreeImg();
            img.Set(TilePop, new Vector2(-161f, -210f), new Vector2(128f, 128f));
            img = GetFreeImg();
            img.Set(TilePop, new Vector2(-81f, -210f), new Vector2(128f, 128f));
            img = GetFreeImg();
            img.Set(TilePop, new Vector2(0f, -210f), new Vector2(128f, 128f));
            img = GetFreeImg();
            img.Set(TilePop, new Vector2(0f, -132f), new Vector2(128f, 128f));
            img = GetFreeImg();
            img.Set(TilePop, new Vector2(81f, -132f), new Vector2(128f, 128f));

            img = GetFreeImg();
            // The slash is 26 by 630, centred at y -180 and rotated 114 degrees so it crosses the
            // grid. It is tinted with the same 229, 76, 88 values as RedTxt.
            img.Set(BoxSlash, new Vector2(0f, -180f), new Vector2(26f, 630f));
            img.SetRot(new Vector3(0f, 0f, 114f));
            img.SetColor(new Color32(229, 76, 88, 255));

            break;
        // Reuses the tank layout without the inner circle or the bottom tile row, swaps the bullet
        // for a pinball and adds two flippers.
        case 17: // Pinball
            Title.text = LangManager.instance.GetText("PinballTitle");
            if (curLang.Equals(4)) TopBanner.sizeDelta = new Vector2(790f, 160f);
            else if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(770f, 160f);
            else TopBanner.sizeDelta = new Vector2(640f, 160f);
            SetBadgeType(BadgeType.manual);
            TopDesc.text = LangManager.instance.GetText("PinballDesc");
            BottomDesc.text = LangManager.instance.GetText("PinballDesc2");
            
            img = GetFreeImg();
            img.Set(WhiteCirc, new Vector2(0f, 80f), new Vector2(185f, 185f));
            img.SetColor(new Color32(102, 102, 102, 255));

            img = GetFreeImg();
            img.Set(TankFire, new Vector2(126f, -139f), new Vector2(374f, 231f));
            img.SetRot(new Vector3(0f, 0f, 30f));

            img = GetFreeImg();
            img.Set(TankCannon1, new Vector2(58f, -25f), new Vector2(50f, 63f));
            img.SetRot(new Vector3(0f, 0f, 30f));
            img = GetFreeImg();
            img.Set(TankCannon2, new Vector2(38f, 11f), new Vector2(64f, 75f));
            img.SetRot(new Vector3(0f, 0f, 30f));
            img = GetFreeImg();
            img.Set(TankBolt, new Vector2(0f, 80f), new Vector2(125f, 125f));
            img.SetRot(new Vector3(0f, 0f, 30f));

            img = GetFreeImg();
            img.Set(Ntile, new Vector2(0f, -130f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Etile, new Vector2(-162f, -210f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Btile, new Vector2(-81f, -210f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ttile, new Vector2(0f, -210f), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(81f, -210f), new Vector2(82f, 82f));

            img = GetFreeImg();
            img.Set(BulletFire, new Vector2(152f, -189f), new Vector2(256f, 256f));
            img = GetFreeImg();
            img.Set(Pinball, new Vector2(185f, -225f), new Vector2(65f, 65f));

            img = GetFreeImg();
            // The two flippers are tilted -31 and 191 degrees.
            img.Set(Flipper, new Vector2(-208.6f, -287f), new Vector2(195f, 60f));
            img.SetRot(new Vector3(0f, 0f, -31f));
            img = GetFreeImg();
            img.Set(Flipper, new Vector2(198f, -263f), new Vector2(195f, 60f));
            img.SetRot(new Vector3(0f, 0f, 191f));
            break;

        // Two stars, a dark red 470 under a RedTxt 355, lie beneath the BoomCirc. Twelve TAP
        // labels of varying size and colour surround them.
        case 18: // BigBoom
            Title.text = LangManager.instance.GetText("BigBoomTitle");
            if (curLang.Equals(5)) TopBanner.sizeDelta = new Vector2(830f, 160f);
            else if (curLang.Equals(3)) TopBanner.sizeDelta = new Vector2(760f, 160f);
            else TopBanner.sizeDelta = new Vector2(640f, 160f);
            SetBadgeType(BadgeType.auto);
            TopDesc.text = LangManager.instance.GetText("BigBoomDesc");
            BottomDesc.text = LangManager.instance.GetText("BigBoomDesc2");
            
            img = GetFreeImg();
            img.Set(BoomStar, new Vector2(0f, -78f), new Vector2(470f, 470f));
            img.SetColor(new Color32(168, 29, 46, 255));
            img = GetFreeImg();
            img.Set(BoomStar, new Vector2(0f, -78f), new Vector2(355f, 355f));
            img.SetColor(RedTxt);
            img = GetFreeImg();
            img.Set(BoomCirc, new Vector2(0f, -66f), new Vector2(330f, 330f));
            
			txt = GetFreeTxt();
			// Language 2 gets its own literal in place of TAP; this word does not come from
			// LangManager.
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(-124f, -262f), new Vector2(72f, 40f), 30);
			txt.SetColor(YellowTapTxt);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(-228f, -202f), new Vector2(50f, 30f), 20);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(-257f, -162f), new Vector2(90f, 46f), 39);
			txt.SetColor(RedTxt);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(-208f, 45f), new Vector2(90f, 46f), 39);
			txt.SetColor(YellowTapTxt);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(-244f, 96f), new Vector2(70f, 40f), 30);
			txt.SetColor(YellowTapTxt);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(-20f, 142f), new Vector2(50f, 30f), 20);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(160f, 114f), new Vector2(50f, 30f), 20);
			txt.SetColor(RedTxt);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(267f, 80f), new Vector2(90f, 46f), 39);
			txt.SetColor(RedTxt);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(221f, 33f), new Vector2(90f, 46f), 39);
			txt.SetColor(YellowTapTxt);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(205f, -145f), new Vector2(70f, 40f), 30);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(221f, -203f), new Vector2(50f, 30f), 20);
			txt.SetColor(RedTxt);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(120f, -259f), new Vector2(90f, 46f), 39);
			txt.SetColor(RedTxt);
			break;
        // Trap cases move and resize TopIconTransform and never call SetBadgeType. Badge cases do
        // not set TopIconTransform, so these values remain for later ids on this instance.
        case -1: // Ice
            Title.text = LangManager.instance.GetText("IceTitle");
            TopBanner.sizeDelta = new Vector2(640f, 160f);
            // The icon moves to y 600 at 150 by 150. The IceLetterI placed last uses this same
            // spot.
            TopIconTransform.anchoredPosition = new Vector2(0f, 600);
            TopIconTransform.sizeDelta = new Vector2(150f, 150f);
            TopDesc.text = LangManager.instance.GetText ("IceDesc");
            BottomDesc.text = LangManager.instance.GetText ("IceDesc2");

            img = GetFreeImg();
            // A G tile at the top and three iced tiles with their letters down the left. A cracked
            // iced N sits in the middle, with ice dots between them, and S tiles at 0.4 and full
            // alpha on the right.
            img.Set(Gtile, new Vector2(0f, 150f), new Vector2(146f, 146f));

            img = GetFreeImg();
            img.Set(IcedSquare, new Vector2(-155f, 82f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(IceLetterF, new Vector2(-155f, 82f), new Vector2(76f, 76f));
            img = GetFreeImg();
            img.Set(Ice, new Vector2(-155f, -71f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(IceLetterM, new Vector2(-155f, -71f), new Vector2(76f, 76f));
            img = GetFreeImg();
            img.Set(IcedCirc, new Vector2(-155f, -229f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(IceLetterU, new Vector2(-155f, -229f), new Vector2(76f, 76f));

            img = GetFreeImg();
            img.Set(IcedSquareCrack, new Vector2(0f, -73f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(IceLetterN, new Vector2(0f, -73f), new Vector2(76f, 76f));

            img = GetFreeImg();
            img.Set(IceDot, new Vector2(-153f, 5f), new Vector2(60f, 60f));
            img = GetFreeImg();
            img.Set(IceDot, new Vector2(-153f, -151f), new Vector2(60f, 60f));
            img = GetFreeImg();
            img.Set(IceDot, new Vector2(-77f, -73f), new Vector2(60f, 60f));

            img = GetFreeImg();
            img.Set(Stile, new Vector2(153f, 84f), new Vector2(146f, 146f));
            img.SetColor (new Color(1f, 1f, 1f, 0.4f));
            img = GetFreeImg();
            img.Set(Stile, new Vector2(153f, -229f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(153f, -73f), new Vector2(7f, 105f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(147f, -118f), new Vector2(7f, 23f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(159f, -118f), new Vector2(7f, 23f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(0f, 42), new Vector2(7f, 40f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-6, 25), new Vector2(7f, 23f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(6, 25), new Vector2(7f, 23f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();

            img = GetFreeImg();
            img.Set(IceLetterI, new Vector2(0f, 600), new Vector2(88f, 88f));

            break;
        // The top icon is enlarged to 191 at y 620, with BigFace at 208 on the same spot. The body
        // shows BigCracked under a 512 face frame.
        case -2: // Giant
            Title.text = LangManager.instance.GetText("GiantTitle");
            TopBanner.sizeDelta = new Vector2(640f, 160f);
            TopIconTransform.anchoredPosition = new Vector2(0f, 620);
            TopIconTransform.sizeDelta = new Vector2(191f, 191f);
            TopDesc.text = LangManager.instance.GetText ("GiantDesc");
            BottomDesc.text = LangManager.instance.GetText ("GiantDesc2");
            
            img = GetFreeImg();
            img.Set(BigCracked, new Vector2(0f, -47f), new Vector2(460f, 460f));
            img = GetFreeImg();
            img.Set(BigFaceFrame49, new Vector2(0f, -47f), new Vector2(512f, 512f));
            img = GetFreeImg();
            img.Set(BigFace, new Vector2(0f, 620), new Vector2(208f, 208f));
            break;
        // Closed and open ghost tiles with a TAP label between them, then equals signs and the
        // literal letters H and I. A blue bar group sits above the H.
        case -3: // Eye
            Title.text = LangManager.instance.GetText ("EyeTitle");
            TopBanner.sizeDelta = new Vector2(640f, 160f);
            TopIconTransform.anchoredPosition = new Vector2(0f, 600);
            TopIconTransform.sizeDelta = new Vector2(150f, 150f);
            TopDesc.text = LangManager.instance.GetText ("EyeDesc");
            BottomDesc.text = LangManager.instance.GetText ("EyeDesc2");
            
            img = GetFreeImg();
            img.Set(Ghost, new Vector2(-208f, 60f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(GhostOpen, new Vector2(56f, 60f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(GhostedP, new Vector2(56f, -148f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Ghosted, new Vector2(-208f, -148f), new Vector2(146f, 146f));

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(-79f, -148f), new Vector2(72f, 40f), 30);

			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(-79f, 60f), new Vector2(72f, 40f), 30);

			txt = GetFreeTxt();
            txt.SetRegularFont();
			txt.Set("=", new Vector2(181f, 62f), new Vector2(50f, 80f), 60);
			txt = GetFreeTxt();
            txt.SetRegularFont();
            txt.Set("=", new Vector2(181f, -148f), new Vector2(50f, 80f), 60);

			txt = GetFreeTxt();
			txt.Set("I", new Vector2(254f, -148f), new Vector2(26f, 80f), 60);
			txt = GetFreeTxt();
			txt.Set("H", new Vector2(254f, 60f), new Vector2(50f, 80f), 60);

            // The bar group is tinted BlueTxt after slicing; Hide later restores white and Simple.
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(254f, 174f), new Vector2(7f, 100f));
            img.SetSliced();
            img.SetColor(BlueTxt);
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(248f, 127f), new Vector2(7f, 23f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img.SetColor(BlueTxt);
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(260f, 127f), new Vector2(7f, 23f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();
            img.SetColor(BlueTxt);

            break;
        // A letter grid with the magnet in its bottom row, a wave ring around it and six sparks,
        // plus two bar groups. A second MagLetterM sits at y 568, near the top icon.
        case -4: // Magnet
            Title.text = LangManager.instance.GetText("MagnetTitle");
            TopBanner.sizeDelta = new Vector2(640f, 160f);
            TopIconTransform.anchoredPosition = new Vector2(0f, 600);
            TopIconTransform.sizeDelta = new Vector2(150f, 150f);
            TopDesc.text = LangManager.instance.GetText ("MagnetDesc");
            BottomDesc.text = LangManager.instance.GetText ("MagnetDesc2");
            
            img = GetFreeImg();
            img.Set(Ntile, new Vector2(0f, 156), new Vector2(82f, 82f));

            img = GetFreeImg();
            img.Set(Ttile, new Vector2(0f, -6), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Stile, new Vector2(-81f, -88), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Btile, new Vector2(-81f, -168), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Etile, new Vector2(-162f, -168), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Gtile, new Vector2(0f, -168), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(81f, -168), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ltile, new Vector2(162f, -168), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(-162f, -248), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ktile, new Vector2(-81f, -248), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Ytile, new Vector2(81f, -248), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Gtile, new Vector2(162f, -248), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(Mag, new Vector2(0f, -248), new Vector2(82f, 82f));
            img = GetFreeImg();
            img.Set(MagLetterM, new Vector2(0f, -265f), new Vector2(45f, 45f));
            img = GetFreeImg();
            img.Set(MagLetterM, new Vector2(0f, 568f), new Vector2(78f, 78f));
            img = GetFreeImg();
            img.Set(MagWave9, new Vector2(0f, -248), new Vector2(182f, 182f));

            img = GetFreeImg();
            img.Set(MagSpark, new Vector2(46f, -168), new Vector2(42f, 18f));
            img.SetRot(new Vector3(0f, 0f, -7f));
            img = GetFreeImg();
            img.Set(MagSpark, new Vector2(-60f, -164), new Vector2(42f, 18f));
            img.SetRot(new Vector3(0f, 0f, 8f));
            img = GetFreeImg();
            img.Set(MagSpark, new Vector2(-46f, -195), new Vector2(42f, 18f));
            img.SetRot(new Vector3(0f, 0f, 38f));
            img = GetFreeImg();
            img.Set(MagSpark, new Vector2(-41f, -126), new Vector2(42f, 18f));
            img.SetRot(new Vector3(0f, 0f, -56f));
            img = GetFreeImg();
            img.Set(MagSpark, new Vector2(40f, -124), new Vector2(42f, 18f));
            img.SetRot(new Vector3(0f, 0f, 38f));
            img = GetFreeImg();
            img.Set(MagSpark, new Vector2(42f, -200), new Vector2(42f, 18f));
            img.SetRot(new Vector3(0f, 0f, -55f));

            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(0, 76), new Vector2(7f, 52f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-6, 56), new Vector2(7f, 23f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(6, 56), new Vector2(7f, 23f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(0, -87), new Vector2(7f, 52f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-6, -106), new Vector2(7f, 23f));
            img.SetRot(new Vector3(0f, 0f, 45f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(6, -106), new Vector2(7f, 23f));
            img.SetRot(new Vector3(0f, 0f, 135f));
            img.SetSliced();

            break;
        // Six letter tiles in two columns and an E tile with a half-transparent spy circle over
        // it. A sad spy circle sits above it, with three short bars and one TAP label.
        case -5: // Ghost
            Title.text = LangManager.instance.GetText ("GhostTitle");
            TopBanner.sizeDelta = new Vector2(640f, 160f);
            TopIconTransform.anchoredPosition = new Vector2(0f, 600);
            TopIconTransform.sizeDelta = new Vector2(150f, 150f);
            TopDesc.text = LangManager.instance.GetText ("GhostDesc");
            BottomDesc.text = LangManager.instance.GetText ("GhostDesc2");
            
            img = GetFreeImg();
            img.Set(Ftile, new Vector2(0f, 110), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Mtile, new Vector2(0f, -46), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Utile, new Vector2(0f, -202), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Gtile, new Vector2(154f, 110), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Ntile, new Vector2(154f, -46), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Ttile, new Vector2(154f, -202), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Etile, new Vector2(-154f, -202), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(SpyCirc, new Vector2(-154f, -202), new Vector2(146f, 146f));
            img.SetColor(new Color(1, 1, 1, 0.5f));
            img = GetFreeImg();
            img.Set(SpyCircSad, new Vector2(-154f, -32), new Vector2(146f, 146f));
            img.SetColor(new Color(1, 1, 1, 0.5f));
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-154f, -127), new Vector2(7f, 42f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-191f, -115), new Vector2(7f, 42f));
            img.SetSliced();
            img = GetFreeImg();
            img.Set(RoundedDot, new Vector2(-117f, -115), new Vector2(7f, 42f));
            img.SetSliced();
			txt = GetFreeTxt();
			txt.Set(curLang.Equals(2)?"ЖМИ":"TAP", new Vector2(-261f, -153f), new Vector2(90f, 46f), 39);
            break;
        // Bombed squares with letters surround a centre bomb and its explosion, with regular tiles
        // in the corners. A bomb letter sits at y 598, by the top icon.
        case -6: // Bomb
            Title.text = LangManager.instance.GetText ("BombTitle");
            TopBanner.sizeDelta = new Vector2(640f, 160f);
            TopIconTransform.anchoredPosition = new Vector2(0f, 600);
            TopIconTransform.sizeDelta = new Vector2(160f, 160f);
            TopDesc.text = LangManager.instance.GetText ("BombDesc");
            BottomDesc.text = LangManager.instance.GetText ("BombDesc2");
            
            img = GetFreeImg();
            img.Set(BombedSquare, new Vector2(-154f, -46f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(BombedL, new Vector2(-154f, -46f), new Vector2(88f, 88f));
            img = GetFreeImg();
            img.Set(BombedSquare, new Vector2(154f, -46f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(BombedN, new Vector2(154f, -46f), new Vector2(88f, 88f));
            img = GetFreeImg();
            img.Set(BombedSquare, new Vector2(0f, 110f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(BombedF, new Vector2(0f, 110f), new Vector2(88f, 88f));
            img = GetFreeImg();
            img.Set(BombedCirc, new Vector2(0f, -202f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(BombedU, new Vector2(0f, -202f), new Vector2(88f, 88f));
            img = GetFreeImg();
            img.Set(Stile, new Vector2(-154f, -202), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Etile, new Vector2(-154f, 110), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Ttile, new Vector2(154f, -202f), new Vector2(146f, 146f));
            img = GetFreeImg();
            img.Set(Gtile, new Vector2(154f, 110f), new Vector2(146f, 146f));

            img = GetFreeImg();
            img.Set(BombLetterB, new Vector2(0f, 598), new Vector2(88f, 88f));

            img = GetFreeImg();
            img.Set(Bomb, new Vector2(0f, -46), new Vector2(165f, 165f));
            img = GetFreeImg();
            img.Set(BombLetterB, new Vector2(0f, -47), new Vector2(88f, 88f));

            img = GetFreeImg();
            // Placed last among the images, so the explosion draws over the bomb and its letter.
            img.Set(BombExp11, new Vector2(0f, -46f), new Vector2(275f, 275f));
            break;
		}
	}
    /// <summary>
    /// manual and auto choose the type label text, and trap hides the label.
    /// </summary>
    private enum BadgeType
    {
        manual, auto, trap
    }

    /// <summary>
    /// The manual and auto branches only change the text and never reactivate TypeTxt. Once a trap
    /// has hidden it, it stays hidden on this instance.
    /// </summary>
    private void SetBadgeType(BadgeType b)
    {
        switch (b)
        {
            case BadgeType.manual:
                TypeTxt.text = manualTxt;
                break;
            case BadgeType.auto:
                TypeTxt.text = autoTxt;
                break;
            case BadgeType.trap:
                TypeTxt.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Id of the most recent pulse tween, either the grow half or the shrink half. DismissComplete
    /// uses it to cancel a running pulse.
    /// </summary>
    private int AnimId;

    /// <summary>
    /// Called every 2.3 s by the repeat started in UnlockPanel. It grows the OK button to 1.2 over
    /// 0.26 s, then ButtonAnimBack shrinks it to 1 over 0.30 s, so each 0.56 s pulse ends before
    /// the next call.
    /// </summary>
    void ButtonAnim()
    {
        AnimId = LeanTween.scale(OKbtn, new Vector3(1.2f, 1.2f, 1.2f), 0.26f).setEase(LeanTweenType.easeOutQuart).setOnComplete(ButtonAnimBack).id;
    }

    /// <summary>
    /// Replaces AnimId with the shrink tween's id, so DismissComplete cancels whichever half is
    /// running.
    /// </summary>
    void ButtonAnimBack()
    {
        AnimId = LeanTween.scale(OKbtn, Vector3.one, 0.30f).setEase(LeanTweenType.easeInOutQuart).id;
    }
    
}
