using System.Collections.Generic;
using UnityEngine;

// The badges in the round and the last chance (issue #6). The badge panel (BadgeManager, fillBadges) fills the
// bar and the flags below; StartGame starts the bar (StartBadges) and the badge scripts call the powers here:
// the tank and its ammo, the big boom, the cutter, the lucky badge's luck, the wild card's words, the savers.
// A letter resting on the death line stops a solo round once on BadgeManager's last-chance panel: paying (half
// the round's coins at its end) or an ad clears the top of the well and the round goes on; giving up ends it.
public partial class gameConstructor
{
    public static bool OnContinuePanel; // the last-chance panel is up: no touch, no death
    public bool DoneB, badgesAreSelectable; // the bar's badges are the round's now / can be tapped
    public bool StackBadge, BonusBadge, CreditBadge, HasDouble, HasQuad; // passives: fat burner, cutter, credit card, double, quad
    public bool SaverOnGame, SaverPause, ShownRevive, Shielded, TankOut, WildOnWord;
    public GameObject DoubleB, TankB, PunchObj, Lucky, QuadB, BasketB, KnuckleObj, SaverBadge, PinballB, CutB; // the bar's slot holding that badge
    public string[] WildWords; // the words the wild card can make in the word sent
    public float KilledByBadges;
    public TankFire Tank; // the tank's fire button; Tank.TankBody the tank over the well
    public GameObject Flippers; // the pinball's flippers
    public BRadiusScript BoomRadius;
    public Cutter CutterBlades;
    public float TankHeight = 4.4f, ContinueLine = -0.5f, SaverTime = 15f, BoomTime = 5f;
    bool PaidToContinue;
    int TankShots;
    // the lucky badge's bad luck (BadgeBehavior.RandomB: meteor, magnet, sphere, lightning, hook, cobra) as trap codes
    static readonly int[] LuckyTraps = { 0, 6, 5, 1, 2, 3, 4 };

    // Done: the filled slots of the bar can be tapped, the others go; the fat burner starts counting once the
    // passives are on (BadgeManager.ActivatePassives comes right after StartGame).
    void StartBadges(bool noBadges)
    {
        BadgeManager bm = GetComponent<BadgeManager>();
        bm.HideLockedSlots(noBadges);
        bm.ActivateSelectables();
        DoneB = badgesAreSelectable = true;
        OnContinuePanel = false;
        Invoke("StartStacking", 0.1f);
    }

    void StartStacking()
    {
        if (StackBadge) { GetComponent<StackManager>().StartStacking(); }
    }

    #region POWERS
    // The tank comes over the fullest column and fires down it when its button is tapped: 1 bullet, 2 basket,
    // 3 pinball (with the flippers), 4 and 5 the lucky badge's double bullet and double basket (two shots).
    public void ActivateTank(int type)
    {
        TankOut = true;
        TankShots = type > 3 ? 2 : 1;
        GameObject body = Tank.TankBody;
        body.transform.position = new Vector3(ReturnPosFromRand(TilesC.ColWithMostTiles()).x, TankHeight, 0f);
        body.SetActive(true);
        body.GetComponent<TankAnimation>().AnimateIn();
        Tank.PutAmmo(type);
        Tank.gameObject.SetActive(true);
        if (type.Equals(3)) { Flippers.SetActive(true); }
        Invoke("TankReady", 1.2f);
    }

    void TankReady()
    {
        Tank.ReadyToFire = true;
    }

    // The last shot sends the tank away and starts its badge's cooldown.
    public void TankFired(int type)
    {
        if (--TankShots > 0) { Invoke("TankReady", 0.6f); return; }
        TankOut = false;
        GetComponent<BadgeManager>().IsTankRequested = false;
        Tank.TankBody.GetComponent<TankAnimation>().AnimateOut();
        Invoke("TankAway", 1.5f);
        GameObject badge = type > 3 ? Lucky : type.Equals(1) ? TankB : type.Equals(2) ? BasketB : PinballB;
        badge.GetComponent<badgeSelectionController>().ReviveTankB();
    }

    void TankAway()
    {
        Tank.TankBody.SetActive(false);
        Tank.gameObject.SetActive(false);
    }

    public void PinballLost()
    {
        Flippers.SetActive(false);
    }

    // The big boom (a saver): its radius shows over the middle of the well and grows with each tap on it;
    // BoomTime later every letter inside it blows up.
    public void BigBoomStart()
    {
        BoomRadius.gameObject.SetActive(true);
        BoomRadius.DeathMarks();
        Invoke("BigBoom", BoomTime);
    }

    void BigBoom()
    {
        foreach (Collider c in Physics.OverlapSphere(Vector3.zero, BoomRadius.Radius, BoomMask))
        {
            c.GetComponent<touchController>().KillTile(3);
        }
        BoomRadius.gameObject.SetActive(false);
        ShakeCam(0.4f, 0.2f);
        SaverDone();
    }

    // A letter rests on the death line with a saver on the bar: the life saver takes that letter away and holds
    // the letters and the bombs for SaverTime; the big boom goes off. Either saves the round once.
    public void SaverBehavior(GameObject tile)
    {
        SaverOnGame = false;
        SaverPause = true;
        CancelInvoke("SpawnLoop");
        SaverBadge.GetComponent<badgeSelectionController>().SaverUsed();
        if (SaverBadge.GetComponent<BadgeBehavior>().BadgeType.Equals(15))
        {
            tile.GetComponent<touchController>().KillTile(8);
            Invoke("SaverDone", SaverTime);
        }
    }

    void SaverDone()
    {
        SaverPause = false;
        if (!GameOver && !IsInvoking("SpawnLoop")) { Invoke("SpawnLoop", SpawnTime); }
    }

    // The cutter (a passive: BonusBadge) cuts when the letters reach the shaking rows, then recharges.
    void CutIfCharged()
    {
        if (!BonusBadge || !CutB.GetComponent<badgeSelectionController>().selectable) { return; }
        CutB.GetComponent<badgeSelectionController>().CutterDelay();
        LuckyCut();
    }

    // The blades cut the top letter off every column.
    public void LuckyCut()
    {
        CutterBlades.TurnLight();
        CutterBlades.Cutting();
        Dictionary<int, letterProperties> top = new Dictionary<int, letterProperties>();
        foreach (letterProperties lp in TilesC.ActiveTiles(false))
        {
            letterProperties t;
            if (lp.GetComponent<touchController>().collided && (!top.TryGetValue(lp.Column, out t) || lp.transform.position.y > t.transform.position.y)) { top[lp.Column] = lp; }
        }
        foreach (letterProperties lp in top.Values)
        {
            lp.GetComponent<touchController>().KillTile(6);
        }
    }

    public void LuckyTrapSpawn(int trap)
    {
        DropTile(LuckyTraps[trap]);
    }

    public void LuckySpawnLine()
    {
        DropLetters(boardSize.width);
    }

    // A word scored with the double or quad badge: its badge on the bar bounces.
    public void CoinCandy(bool quad, int letters)
    {
        GameObject badge = GetComponent<BadgeManager>().TryGetCoinBadge(quad);
        if (badge != null) { LeanTween.scale(badge, Vector3.one * (1f + 0.03f * letters), 0.1f).setRepeat(2).setLoopPingPong(); }
    }

    // The wild card ("W" in the word) stands for any letter: the words it makes from the letters before it,
    // then each letter after it is added.
    public void GenerateWildWords(string start)
    {
        char[] letters = Spawner.GetLangLetters();
        WildWords = new string[letters.Length];
        for (int i = 0; i < letters.Length; i++) { WildWords[i] = start + letters[i]; }
    }

    public void AddToWords(string letter)
    {
        for (int i = 0; i < WildWords.Length; i++) { WildWords[i] += letter; }
    }
    #endregion

    #region LAST CHANCE
    public void PayToContinue()
    {
        ShownRevive = true;
        OnContinuePanel = true;
        badgesAreSelectable = false;
        Time.timeScale = 0f;
        GetComponent<BadgeManager>().LastChancePanel(CreditBadge);
    }

    // 1: paid (the round's coins are halved at its end, unless the credit card pays), -1: given up.
    public void ContinueGame(int answer)
    {
        if (answer > 0)
        {
            PaidToContinue = true;
            Revive();
        }
        else
        {
            Time.timeScale = 1f;
            LostHandle();
        }
    }

    public void ContinueAfterAd(bool watched)
    {
        if (watched) { Revive(); }
    }

    // The letters above ContinueLine go and the round goes on.
    void Revive()
    {
        Time.timeScale = 1f;
        OnContinuePanel = false;
        badgesAreSelectable = true;
        foreach (letterProperties lp in TilesC.ActiveTiles(false))
        {
            if (lp.transform.position.y > ContinueLine) { lp.GetComponent<touchController>().KillTile(8); }
        }
        if (!IsInvoking("SpawnLoop")) { Invoke("SpawnLoop", SpawnTime); }
    }
    #endregion
}
