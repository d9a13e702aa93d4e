/*
 * Drives one letter tile's life in play: landing, being touched into or out of the current word,
 * having that word checked and scored, and being removed. The selected word is held in two static
 * parallel lists that every instance shares: the letters as object names, and the tile objects
 * themselves. A touch on a tile calls OnTouchUp, which adds the tile to those lists or removes it.
 * A touch on a mirror object in layer 13 finds the matching tile and replays the touch on it.
 * checkForMatch joins the word, checks it with DataControl, scores it and calls KillTile on each
 * tile. KillTileCo then plays an effect, updates the trap counters and hands the tile back to
 * TilesController. OnCollisionEnter and DeathDelay start the loss flow when a tile comes to rest
 * above LoseHeight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using System.Linq;

/// <summary>
/// Each tile object carries one instance of this class. Objects on layer 13 also carry one, but
/// they only fetch the camera-side controllers in Start and pass their touches on to the tile they
/// mirror.
/// </summary>
public class touchController : MonoBehaviour {
    public bool clickable = true;
    /// <summary>
    /// Names of the selected tiles, in selection order, shared by every instance. Every add and
    /// remove in this class changes this list and wordFormedObjects at the same index. Most
    /// removals by index are skipped when the two counts differ.
    /// </summary>
    public static List<string> wordFormed = new List<string>();
    public static List<GameObject> wordFormedObjects = new List<GameObject>();
    /// <summary>
    /// Height in world units at or above which a tile that has landed starts the loss flow.
    /// OnTouchUp uses a literal 3f for its own height cutoff.
    /// </summary>
    float LoseHeight = 3f;

    #region Script Vars
    gameConstructor gameConstructorScript;
    letterProperties letterPropertiesScript;
    selectedController selectedControllerScript;
    StackManager StackM;
    TilesController TilesC;
    #endregion

    #region Public Objects
    public GameObject BombFlag;
    public GameObject IceKillPart;
    public GameObject MagnetKill;
    public GameObject BoomKillAnim;
    public GameObject SpyKillAnim;
    public GameObject PunchedAnim;
    public GameObject GhostInfect;
    public GameObject CuttedSprite;
    public GameObject BulletKillAnim;
    #endregion

    #region Bools
    /// <summary>
    /// Destroying is set when KillTileCo starts. While it is set, touches, further kills,
    /// DeathDelay and EyeAnimCo do nothing. collided marks the first landing. ResetTile clears both
    /// flags.
    /// </summary>
    [HideInInspector] public bool Destroying, collided = false;
    bool PassedWild = false,
        IsPunched = false,
        Shaking = false;
    #endregion

    #region Sprites
    public Sprite previousSprite, PressedSprite,
        IceVowel, IceCons, IceVowelCracked, IceConsCracked, GhostTile,
        IceVowelP, IceConsP, OriginalIceVowelP,
        OriginalIceConsP, IceVowelCrackedP, IceConsCrackedP, GhostTileP,
        Bomb, BombP,
        VowelBombed, ConsBombed, VowelBombedP, ConsBombedP,
        GhostedTile, GhostedTileP,
        BigPressed,
        MagnetP;
    #endregion

    #region Objects
    public GameObject ChildSprite, TilePop;
    #endregion

    #region Audio Clips
    public AudioClip Touch, Crash, Correct, PunchAudio, SpyKill;


    #endregion

    #region Misc
    BoxCollider TileBoxCol;
    Rigidbody MyRigidbody;
    /// <summary>
    /// Codes 1 to 6 for the summon tiles in the word being matched. The list is created in Start
    /// only in multiplayer, and is sent and cleared after each successful match.
    /// </summary>
    static List<int> summonsToSend;
    /// <summary>
    /// Static, so shared by all tiles. score is the running total. A Punch value above zero puts
    /// touches into kill mode instead of selection. SpyActive counts activated spies; while it is
    /// above zero, each new selection shuffles the word.
    /// </summary>
    public static int score = 0,
        Punch = 0,
        SpyActive = 0;
    changeTileset Tileset;
    ObstacleBehavior ObstacleB;
    [HideInInspector] public SpriteRenderer ChildSpriteRenderer;
    /// <summary>
    /// Collider size that ResetTile puts back when a tile is reused.
    /// </summary>
    Vector3 DefTileColSize = new Vector3(1.2f, 1.4f, 1);
    /// <summary>
    /// LeanTween id of the child sprite's current tween. New pulses start only when it is no longer
    /// tweening, and shrink animations cancel it first.
    /// </summary>
    int ChildSpriteAnim;
    #endregion

    #region Privates
    /// <summary>
    /// curLang is -1 until checkForMatch first reads the language from DataControl. l holds the
    /// layer of the last collision.
    /// </summary>
    int curLang = -1, l;
    Vector3 KillPos;
    RaycastHit Hit;
    /// <summary>
    /// WordLengthMultiplier writes f and CoinMultiplier reads it. CoinMultiplier therefore depends
    /// on WordLengthMultiplier having been called first with the same length.
    /// </summary>
    float f, c;
    RaycastHit R;
    float Dist;
    #endregion

    int LengthAnimId;

    /// <summary>
    /// Clears per-use state so that a tile handed back to TilesController can be spawned again.
    /// Objects without letterProperties (the layer 13 objects) return at once.
    /// </summary>
    public void ResetTile() {
        if (!letterPropertiesScript) { return; }
        letterPropertiesScript.Reset();
        clickable = true;
        Destroying = false;
        collided = false;
        IsPunched = false;
        Shaking = false;
        MyRigidbody.velocity = Vector3.zero;
        TileBoxCol.size = DefTileColSize;
    }

    // Use this for initialization
    void Start() {
        TileBoxCol = GetComponent<BoxCollider>();
        // Every instance fetches the controllers that live on the main camera, the layer 13
        // mirrors included.
        selectedControllerScript = Camera.main.gameObject.GetComponent<selectedController>();
        gameConstructorScript = Camera.main.gameObject.GetComponent<gameConstructor>();
        StackM = Camera.main.gameObject.GetComponent<StackManager>();
        TilesC = Camera.main.gameObject.GetComponent<TilesController>();
        // Layer 13 objects skip the per-tile components. Their letterPropertiesScript stays null,
        // and that null is what OnTouchUp and ResetTile test to tell the two kinds apart.
        if (!gameObject.layer.Equals(13))
        {
            if (ChildSprite == null) { ChildSprite = transform.Find("sprite").gameObject; }
            letterPropertiesScript = GetComponent<letterProperties>();
            ObstacleB = GetComponent<ObstacleBehavior>();
            MyRigidbody = GetComponent<Rigidbody>();
            Tileset = GetComponent<changeTileset>();
            ChildSpriteRenderer = Tileset.ChildSpriteRenderer;
        }
        // Because summonsToSend is static, the first tile to start in multiplayer creates it and
        // every later tile reuses it.
        if (gameConstructor.IsMultiplayer && summonsToSend == null)
        {
            summonsToSend = new List<int>();
        }
    }

    /// <summary>
    /// Runs after a landing above LoseHeight and checks again once the wait is over. Nothing
    /// happens if the tile has been cleared or moved below the line in the meantime. An active
    /// saver comes first. Next, in single-player GameMode 1, comes a one-time offer to pay and
    /// continue. Otherwise the loss is handled, unless the continue panel is already showing.
    /// </summary>
    IEnumerator DeathDelay(float time) {
        yield return new WaitForSeconds(time);
        if (transform.position.y > LoseHeight && !Destroying) {
            if (gameConstructorScript.SaverOnGame) {
                gameConstructorScript.SaverBehavior(gameObject);

            }else if(!gameConstructorScript.ShownRevive && !gameConstructor.IsMultiplayer && gameConstructor.GameMode.Equals(1)){
                gameConstructorScript.PayToContinue();
            }else if (!gameConstructor.OnContinuePanel) {
                gameConstructorScript.LostHandle();
            }
        }
    }

    void OnCollisionEnter(Collision col) {
        // Only contacts with bodies whose position is not above this tile count. A tile that drops
        // onto this one therefore runs its own landing logic, not this one's.
        if (col.transform.position.y > gameObject.transform.position.y) { return; }
        l = col.gameObject.layer;
        // Contacts with layers 12 and 25 are ignored entirely, before the game-ended check.
        if (l.Equals(12) || l.Equals(25)) { return; }
        if (!ObstacleBehavior.GameEnded)
        {
            if (l.Equals(0) || l.Equals(2) || l.Equals(8) || l.Equals(9))
            {
                // On the first landing, while the body is not kinematic, the velocity is zeroed so
                // the tile settles. collided stops this from repeating. Big tiles also change face
                // and shake the camera; other tiles drop their trap tail.
                if (!MyRigidbody.isKinematic && !collided)
                {
                    MyRigidbody.velocity = Vector3.zero;
                    collided = true;
                    if (letterPropertiesScript.IsBig)
                    {
                        Tileset.BigFaceState(1);
                        gameConstructorScript.ShakeCam(0.2f, 0.2f);
                    }
                    else
                    {
                        Tileset.RemoveTrapTail();
                    }
                }
                // In challenge mode a landing plays no crash sound and never starts the loss
                // checks.
                if (gameConstructor.onChallenge) { return; }
                if (!AudioManager.Instance.Collision.isPlaying && letterPropertiesScript != null && !letterPropertiesScript.IsFrozen) {
                    AudioManager.Instance.Collide(Crash);
                }
                // Worked cases: a tile that settles at y 3.2 starts DeathDelay with 1 s (2.5 s for
                // a big tile) and raises the game-over warning. One at y 2.0 is only registered as
                // a death candidate. One at y 1.5 does nothing here.
                if (transform.position.y >= LoseHeight) {
                    if (letterPropertiesScript.IsBig) {
                        StartCoroutine("DeathDelay", 2.5f);
                        gameConstructorScript.GameoverNOPause(true);
                    } else {
                        StartCoroutine("DeathDelay", 1f);
                        gameConstructorScript.GameoverNOPause(false);
                    }
                } else if (transform.position.y > 1.8f)
                {
                    gameConstructorScript.AddDeathObj(gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Handles a touch on either kind of object. A real tile toggles itself in or out of the word.
    /// A layer 13 mirror looks up its slot in the word and acts on the tile in that slot. Nothing
    /// happens unless gameConstructor allows typing.
    /// </summary>
    public void OnTouchUp() {
        if (!gameConstructorScript.CanType()) { return; }
        if (wordFormed.Count != wordFormedObjects.Count)
        {
            Debug.LogWarning("Length of string and object lists mismatch!\nString list count: "
                + wordFormed.Count + ", Object list count: " + wordFormedObjects.Count);
        }
        if (letterPropertiesScript != null)
        {
            // Touches are ignored after the game ends, while the tile is being destroyed, or when
            // a normal tile sits above y 3. Big tiles still respond at any height.
            if (ObstacleBehavior.GameEnded || Destroying || transform.position.y > 3f && !letterPropertiesScript.IsBig) { return; }
            // In punch mode a touch never selects. The method returns after the attempt whether or
            // not the tile was killed. A tile already punched ignores further touches.
            if (Punch > 0) {
                if (IsPunched) { return; }
                if (gameObject.layer.Equals(0) || gameObject.layer.Equals(8) || gameObject.layer.Equals(9))
                {
                    // KILL TILE
                    bool godHandWasUsed = true;
                    // Punch 1 works only on tiles with Normal equal to 1, and only once score is
                    // above 14. Punch 2 works on any of these layers once score is above 29.
                    // Example: with score 20 and Punch 2 the touch does nothing.
                    if (Punch == 1 && letterPropertiesScript.Normal == 1 && score > 14) {
                        gameConstructorScript.PunchObj.GetComponent<badgeSelectionController>().PunchUsed(false);
                    } else if (Punch == 2 && score > 29) {
                        gameConstructorScript.KnuckleObj.GetComponent<badgeSelectionController>().PunchUsed(true);
                    } else {
                        godHandWasUsed = false;
                    }
                    if (godHandWasUsed) {
                        // A selected tile is taken out of both word lists before it is killed, so
                        // the word does not keep a tile that is dying.
                        if (!clickable) {
                            int i = wordFormedObjects.IndexOf(gameObject);
                            if (i >= 0 && wordFormedObjects.Count > i) {
                                if (wordFormed.Count.Equals(wordFormedObjects.Count)) {
                                    wordFormed.RemoveAt(i);
                                    wordFormedObjects.RemoveAt(i);
                                    selectedControllerScript.rePositionSelecteds(false);
                                }
                            }
                        }
                        IsPunched = true;
                        AudioManager.Instance.PlaySingle(PunchAudio);
                        KillTile(5);
                    }
                }
                return;
            }
            // Tiles with Bomb equal to 1 cannot be selected, and no touch sound plays for them.
            if (letterPropertiesScript.Bomb == 1)
            {
                return;
            }
            if (letterPropertiesScript.IsBig)
            {
                // Big tiles absorb touches. Each touch lowers BigHealth, and the trap is counted
                // on the touch that brings it to exactly 0. BigBehavior then acts on the new
                // health.
                letterPropertiesScript.BigHealth--;
                if (letterPropertiesScript.BigHealth.Equals(0))
                {
                    gameConstructorScript.TrapTypedCount(6);
                }
                ObstacleB.BigBehavior();
            }
            else if (letterPropertiesScript.IsSpy) {
                gameConstructorScript.TrapTypedCount(3);
                KillTile(4);
            }
            else if (clickable)
            {
                clickable = false;
                wordFormed.Add(gameObject.name);
                wordFormedObjects.Add(gameObject);
                // The new letter is appended first and then the whole word is shuffled, so the
                // shown order no longer follows the order of touches.
                if (SpyActive > 0)
                {
                    RandomizeWord();
                    gameConstructorScript.ShowSpy();
                }
                if (letterPropertiesScript.IsSummon)
                {
                    Tileset.SummonIsPressed(true);
                }
                else
                {
                    reDrawSprite();
                }
                selectedControllerScript.rePositionSelecteds(true);
                // The small pulse starts only if no tween is running on the sprite, so pulses from
                // quick repeated taps never stack.
                if (!LeanTween.isTweening(ChildSpriteAnim))
                {
                    ChildSpriteAnim = LeanTween.scale(ChildSprite, new Vector3(1.02f, 1.02f, 1.02f), 0.1f).
                       setEase(LeanTweenType.easeOutBack).setRepeat(2).setLoopPingPong().id;
                }
                // In the word-only challenge every change to the selection checks the challenge
                // word. An exact match submits the word with no further touch.
                if (gameConstructor.onChallenge && gameConstructor.curChallengeType.Equals(ChallengeType.BaikohSaysOnlyWords))
                {
                   CheckWordChallengeMatch();
                }
                else if (gameConstructorScript.OnSkillbarTuto) {
                    gameConstructorScript.CheckSwipeAnimOnTuto(IsCurWordValid());
                }
            }
            else
            {
                // Deselect path. The tile is found by IndexOf, and the removal is skipped if it is
                // missing or if the two lists have fallen out of step.
                clickable = true;
                int i = wordFormedObjects.IndexOf(gameObject);
                if (i >= 0 && wordFormedObjects.Count > i)
                {
                    if (wordFormed.Count.Equals(wordFormedObjects.Count))
                    {
                        wordFormed.RemoveAt(i);
                        wordFormedObjects.RemoveAt(i);
                        selectedControllerScript.rePositionSelecteds(false);
                    }
                }
                if (letterPropertiesScript.IsSummon)
                {
                    Tileset.SummonIsPressed(false);
                }
                else
                {
                    revertSprite();
                }
                if (!LeanTween.isTweening(ChildSpriteAnim))
                {
                    ChildSpriteAnim = LeanTween.scale(ChildSprite, new Vector3(1.02f, 1.02f, 1.02f), 0.1f).
                       setEase(LeanTweenType.easeOutBack).setRepeat(2).setLoopPingPong().id;
                }
                if (gameConstructor.onChallenge && gameConstructor.curChallengeType.Equals(ChallengeType.BaikohSaysOnlyWords))
                {
                    CheckWordChallengeMatch();
                }
                else if (gameConstructorScript.OnSkillbarTuto) {
                    gameConstructorScript.CheckSwipeAnimOnTuto(IsCurWordValid());
                }
            }
            AudioManager.Instance.PlaySingle(Touch);
        }
        else if (gameObject.layer.Equals(13))
        {
            // Uses the mirror's position in selectedObjectsList as the index into
            // wordFormedObjects. The two lists must be in the same order for this to pick the
            // right tile.
            int index = selectedControllerScript.selectedObjectsList.IndexOf(gameObject);
            GameObject pressedTile = null;
            if (index >= 0 && wordFormedObjects.Count > index && wordFormed.Count.Equals(wordFormedObjects.Count))
            {
                pressedTile = wordFormedObjects[index];
            }
            if (pressedTile != null)
            {
                // A wild badge in that slot has no touchController to toggle it. The badge is told
                // directly, and the slot is removed from both lists here.
                if (pressedTile.GetComponent<badgeSelectionController>() != null)
                {
                    gameConstructorScript.WildOnWord = false;
                    pressedTile.GetComponent<badgeSelectionController>().WildOnWordPressed();
                    wordFormed.RemoveAt(index);
                    wordFormedObjects.RemoveAt(index);
                    selectedControllerScript.rePositionSelecteds(false);
                }
                else
                {
                    // Replays the touch on the tile itself. Since that tile is selected (clickable
                    // false), it takes the deselect branch.
                    pressedTile.GetComponent<touchController>().OnTouchUp();
                }
            }
            else
            {
                Debug.LogWarning("Object reference for pressed tile \"" + gameObject.name
                    + "\" couldn't be found on the list\nString list count: " + wordFormed.Count
                    + ", object list count: " + wordFormedObjects.Count
                    + ", gameObject index on list: " + index);
            }
        }
        // The selected-tiles animation runs only when three or more tiles are in the word,
        // whichever branch ran.
        int selectedCount = wordFormedObjects.Count;
        if (selectedCount > 2)
        {
            gameConstructorScript.AnimateSelectedTiles(selectedCount);
        }
    }

    bool IsCurWordValid() {
        // Words of zero or one letter are invalid without a dictionary lookup. Otherwise the names
        // are joined in order, for example "c","a","t" becomes "cat", and looked up.
        if (wordFormed.Count < 2) {
            return false;
        }
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < wordFormed.Count; i++) {
            sb.Append(wordFormed[i]);
        }
        return DataControl.Instance.checkForMatch(sb.ToString());
    }

    public void CheckWordChallengeMatch()
    {
        // Needs at least three letters, and submits only when the joined word equals
        // wordForChallenge exactly. A partial or different selection does nothing.
        if (wordFormed.Count < 3)
            return;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < wordFormed.Count; i++)
        {
            sb.Append(wordFormed[i]);
        }
        if (sb.ToString() == gameConstructorScript.wordForChallenge)
            checkForMatch();
    }

    /// <summary>
    /// Joins the selected word, checks it, and on a match scores every tile, kills it, and clears
    /// the selection. On a failure the selection is kept and the failure effects play. Nothing
    /// happens once the game is over.
    /// </summary>
    public void checkForMatch() {
        if (gameConstructorScript.OnGameOver()) { return; }
        string wordToCheck = string.Empty;
        float WordVal = 0;
        int onCount = 0;
        int SummonCount = 0, vocalCount = 0;
        // Wild path. Letters before the wild tile "W" build a prefix, and that prefix is passed to
        // GenerateWildWords when "W" is reached. Each letter after it is passed to AddToWords.
        // Example: "c","a","W","t" calls GenerateWildWords("ca") and then AddToWords("t").
        if (gameConstructorScript.WildOnWord) {
            for (int i = 0; i < wordFormed.Count; i++) {
                if (wordFormed[i] == "W") {
                    gameConstructorScript.GenerateWildWords(wordToCheck);
                    PassedWild = true;
                } else if (PassedWild) {
                    gameConstructorScript.AddToWords(wordFormed[i]);
                } else {
                    wordToCheck += wordFormed[i];
                }
            }
            // Reset so that the next call starts before the wild tile again.
            PassedWild = false;
            // The first entry of WildWords that DataControl accepts becomes the word. If none is
            // accepted, the string "???" stays.
            wordToCheck = "???";
            for (int i = 0; i < gameConstructorScript.WildWords.Length; i++) {
                if (DataControl.Instance.checkForMatch(gameConstructorScript.WildWords[i])) {
                    wordToCheck = gameConstructorScript.WildWords[i];
                    break;
                }
            }
        } else {
            for (int i = 0; i < wordFormed.Count; i++) {
                wordToCheck += wordFormed[i];
            }
        }
        if (wordFormed.Count != wordFormedObjects.Count)
        {
            Debug.LogWarning("Length of string and object lists mismatch!\nString list count: "
                + wordFormed.Count + ", Object list count: " + wordFormedObjects.Count);
        }
        // An empty word, meaning nothing was selected, returns without any effect and without
        // updating LastWordSent.
        if (!string.IsNullOrEmpty(wordToCheck)) {
            letterProperties script;
            touchController script2;
            bool AllowMatch = true;
            // In the trap tutorial a word counts only if it contains an original ice or original
            // ghost tile. Any other word takes the failure branch and also pops the Blob.
            if (gameConstructorScript.onTrapTuto) {
                AllowMatch = false;
                for (int i = 0; i < wordFormedObjects.Count; i++) {
                    script = wordFormedObjects[i].GetComponent<letterProperties>();
                    if (script.OriginalIce || script.OriginalGhost) {
                        AllowMatch = true;
                        break;
                    }
                }
            }
            if (AllowMatch && DataControl.Instance.checkForMatch(wordToCheck)) {
                bool isInCorrectChallengeWord = false;
                // A dictionary word that does not fit the challenge fails outright in deadly mode,
                // and the selection is kept. Otherwise the tiles are still cleared, but the word
                // earns no points, as handled below.
                if (gameConstructor.onChallenge && !gameConstructorScript.WordIsValidForChallenge(wordToCheck)) {
                    if (gameConstructor.deadlyMode) {
                        gameConstructorScript.SpawnExtra();
                        selectedControllerScript.shakeSelecteds();
                        TilesC.WordCorrectCandy(2, 0);
                        gameConstructorScript.CymbalSplash(-1);
                        return;
                    } else {
                        isInCorrectChallengeWord = true;
                    }
                }
                AudioManager.Instance.PlayEffect2(Correct);
                // Each tile adds its letter value to WordVal and one to onCount, and most are
                // killed. Wild badges on layer 5 are worth a flat 1.
                foreach (GameObject item in wordFormedObjects) {
                    if (item.layer.Equals(5)) {
                        //wild
                        item.GetComponent<badgeSelectionController>().WildUsed();
                        WordVal++;
                        onCount++;
                    } else {
                        script = item.GetComponent<letterProperties>();
                        script2 = item.GetComponent<touchController>();
                        // In multiplayer the summon check comes before every trap check, so a
                        // summon tile is queued for sending rather than treated as its trap type.
                        if (gameConstructor.IsMultiplayer && script.IsSummon) {
                            if (script.IsBigSummon) {
                                summonsToSend.Add(1);
                            } else if (script.IsMagnetSummon) {
                                summonsToSend.Add(2);
                            } else if (script.IsBombSummon) {
                                summonsToSend.Add(3);
                            } else if (script.IsGhostSummon) {
                                summonsToSend.Add(4);
                            } else if (script.IsIceSummon) {
                                summonsToSend.Add(5);
                            } else if (script.IsSpySummon) {
                                summonsToSend.Add(6);
                            }
                            item.GetComponent<changeTileset>().SummonExit();
                            WordVal += gameConstructorScript.GetLetterVal(item.name);
                            onCount++;
                            SummonCount++;
                            script2.KillTile(0);
                            gameConstructorScript.TrapsSent++;
                        } else if (script.Ice.Equals(2)) {
                            script2.clickable = true;
                            script.Ice--;
                            item.GetComponent<ObstacleBehavior>().IceCrackSFX();
                            item.GetComponent<changeTileset>().PlayIceTouch();
                            WordVal += gameConstructorScript.GetLetterVal(item.name);
                            onCount++;
                            if (script.IsVowel) {
                                script2.ChildSpriteRenderer.sprite = Tileset.IceVowelCrack;
                                script2.previousSprite = Tileset.IceVowelCrack;
                            } else {
                                script2.ChildSpriteRenderer.sprite = Tileset.IceConsCrack;
                                script2.previousSprite = Tileset.IceConsCrack;
                            }
                        } else if (script.OriginalGhost) {
                            WordVal += gameConstructorScript.GetLetterVal(item.name);
                            onCount++;
                            script2.KillTile(0);
                            gameConstructorScript.TrapTypedCount(4);
                        } else if (script.OriginalIce) {
                            item.GetComponent<ObstacleBehavior>().KillOriginalIce();
                            WordVal += gameConstructorScript.GetLetterVal(item.name);
                            onCount++;
                            script2.KillTile(1);
                            gameConstructorScript.TrapTypedCount(2);
                            item.GetComponent<ObstacleBehavior>().IceCrackSFX();
                        } else if (script.OriginalBomb) {
                            // A bomb counts as defused only if it had not gone off and GameMode is
                            // not 2.
                            if (!script.BombBoomed && gameConstructor.GameMode != 2)
                            {
                                DataControl.Instance.Defused++;
                            }
                            WordVal += gameConstructorScript.GetLetterVal(item.name);
                            onCount++;
                            script2.KillTile(0);
                            gameConstructorScript.TrapTypedCount(1);
                        } else if (script.IsMagnet) {
                            gameConstructorScript.MagnetOnGame = null;
                            WordVal += gameConstructorScript.GetLetterVal(item.name);
                            onCount++;
                            script2.KillTile(2);
                            gameConstructorScript.TrapTypedCount(5);
                        }
                        else if (script.Ice.Equals(1)) {
                            // A cracked ice tile joined to an ice parent is detached before it
                            // dies, so the joint does not hold a tile that is gone.
                            if (item.GetComponent<ObstacleBehavior>().IceParent != null) {
                                item.GetComponent<ObstacleBehavior>().DeJoint();
                            }
                            WordVal += gameConstructorScript.GetLetterVal(item.name);
                            onCount++;
                            script2.KillTile(1);
                            gameConstructorScript.StatsCount(1);
                            item.GetComponent<ObstacleBehavior>().IceCrackSFX();
                        } else {
                            WordVal += gameConstructorScript.GetLetterVal(item.name);
                            onCount++;
                            script2.KillTile(0);
                            gameConstructorScript.StatsCount(1);
                        }

                        if (script.IsVowel)
                        {
                            vocalCount++;
                        }
                    }
                }
                // The raw letter sum is kept for CoinMultiplier, which measures its bonus against
                // this pre-multiplier value.
                float baseWordValue = WordVal;
                gameConstructorScript.StatsCount(3);
                DataControl.Instance.AddWordLenSum(onCount);
                // Example: 5 letters worth 10 in total give 10 × 1.2025 = 12.025.
                WordVal = WordVal * WordLengthMultiplier(onCount);
                if (gameConstructorScript.StackBadge) {
                    StackM.StackUp(onCount);
                }
                if (gameConstructor.IsMultiplayer)
                {
                    // Two or more queued summons go out in one batch and a single summon goes out
                    // alone. The queue is then cleared for the next word.
                    if (summonsToSend.Count > 1)
                    {
                        MultiplayerController.Instance.SendSummons(summonsToSend);
                    }
                    else if (summonsToSend.Count > 0)
                    {
                        MultiplayerController.Instance.SendSummon(summonsToSend[0]);
                    }
                    summonsToSend.Clear();
                    gameConstructorScript.MpSummonChance(WordVal);
                }
                // Rounded after the length multiplier only. The best word and GetSkill use this
                // value, without the coin and candy bonuses added below.
                int WordValInt = (int)System.Math.Round(WordVal);
                float CandyVal = 0;

                // Candy adds a share of the length-scaled value that grows with the tier. Example:
                // tier 3 with 12.025 adds 1.80375. A tier outside 1 to 12 adds nothing.
                switch (DataControl.selectedTier)
                {
                    case 1:
                        CandyVal = WordVal * 0.05f;
                        break;
                    case 2:
                        CandyVal = WordVal * 0.1f;
                        break;
                    case 3:
                        CandyVal = WordVal * 0.15f;
                        break;
                    case 4:
                        CandyVal = WordVal * 0.2f;
                        break;
                    case 5:
                        CandyVal = WordVal * 0.25f;
                        break;
                    case 6:
                        CandyVal = WordVal * 0.3f;
                        break;
                    case 7:
                        CandyVal = WordVal * 0.35f;
                        break;
                    case 8:
                        CandyVal = WordVal * 0.4f;
                        break;
                    case 9:
                        CandyVal = WordVal * 0.5f;
                        break;
                    case 10:
                        CandyVal = WordVal * 0.6f;
                        break;
                    case 11:
                        CandyVal = WordVal * 0.7f;
                        break;
                    case 12:
                        CandyVal = WordVal * 0.8f;
                        break;
                }
                // Quad takes precedence over double. Example: 5 letters with a base of 10 add
                // 7.975 for quad, bringing the total to 20, or 3.95 for double.
                if (gameConstructorScript.HasQuad) {
                    WordVal += CoinMultiplier(onCount, baseWordValue, true);
                    gameConstructorScript.CoinCandy(true, onCount);
                    TilesC.WordCorrectCandy(4, onCount);
                } else if (gameConstructorScript.HasDouble) {
                    WordVal += CoinMultiplier(onCount, baseWordValue, false);
                    gameConstructorScript.CoinCandy(false, onCount);
                    TilesC.WordCorrectCandy(3, onCount);
                } else {
                    TilesC.WordCorrectCandy(1, onCount);
                }
                // Candy is added to the value only in single-player, although in multiplayer the
                // summon chance above has already used the value before any bonus.
                if (!gameConstructor.IsMultiplayer)
                {
                    WordVal += CandyVal;
                }
                if (gameConstructor.GameMode != 2)
                {
                    // CoinScore keeps the highest total for a single word, bonuses included,
                    // outside GameMode 2.
                    if (DataControl.Instance.CoinScore < WordVal)
                    {
                        DataControl.Instance.CoinScore = (int)System.Math.Round(WordVal);
                    }
                }
                if (WordValInt > gameConstructorScript.BestWord) {
                    gameConstructorScript.BestWord = WordValInt;
                    gameConstructorScript.BestWordTxt = wordToCheck;
                    if (gameConstructor.IsMultiplayer)
                    {
                        DataControl.Instance.UpdateTotalVersusBestWord(WordValInt, wordToCheck);
                    }
                    else if (gameConstructor.GameMode != 2)
                    {
                        DataControl.Instance.UpdateTotalSoloBestWord(WordValInt, wordToCheck);
                    }
                }
                int TotalTmpScore = (int)System.Math.Round(WordVal);
                gameConstructorScript.GetSkill(WordValInt);
                if (!isInCorrectChallengeWord) {
                    // In a word challenge a word earns one point per letter, or two per letter in
                    // a list challenge. Otherwise it earns the full rounded total. Example: 4
                    // letters in a list challenge give 8.
                    int tmpPt = gameConstructorScript.OnWordChallenge() ? gameConstructorScript.OnListChallenge() ? onCount * 2 : onCount : TotalTmpScore;
                    score += tmpPt;
                    selectedControllerScript.updateScore(score.ToString(), tmpPt, true);
                    if (gameConstructor.onChallenge) { 
                        gameConstructorScript.CheckChallengeWin(wordToCheck, false, false);
                    }
                } else if (gameConstructor.onChallenge) {
                    gameConstructorScript.CheckChallengeWin(wordToCheck, false, true);
                }
                // The selection is emptied only on success. Killed tiles also look themselves up
                // in these lists in KillTileCo, but by then they are no longer found.
                wordFormed.Clear();
                wordFormedObjects.Clear();
                selectedControllerScript.rePositionSelecteds(false);
                if (gameConstructorScript.WildOnWord) {
                    gameConstructorScript.WildOnWord = false;
                }
                gameConstructorScript.UpdateDebugData(2, 0);
                if (gameConstructor.GameMode != 2)
                {
                    if (curLang < 0)
                    {
                        curLang = DataControl.Instance.GetLang();
                    }
                    // For language codes 2 and 6 the lucky flag needs more than four vowels in one
                    // word. For any other language it needs the exact word "baikoh". More than
                    // four summons sets the brass flag. GameMode 2 skips all of these.
                    if (curLang.Equals(2) || curLang.Equals(6))
                    {
                        if (vocalCount > 4)
                        {
                            DataControl.Instance.GotLucky = true;
                        }
                    }
                    else if (wordToCheck.Equals("baikoh"))
                    {
                        DataControl.Instance.GotLucky = true;
                    }
                    if (SummonCount > 4)
                    {
                        DataControl.Instance.GotBrass = true;
                    }
                }
                gameConstructorScript.CymbalSplash(onCount);
                gameConstructorScript.UpdateSpawnFromWordSent(onCount);
            } else {
                // Failure spawns an extra tile and shakes the selection, which stays selected for
                // further editing.
                gameConstructorScript.SpawnExtra();
                selectedControllerScript.shakeSelecteds();
                TilesC.WordCorrectCandy(2, 0);
                gameConstructorScript.CymbalSplash(-1);
                if (!AllowMatch)
                {
                    gameConstructorScript.Blob.PopScale();
                }
            }
            // Recorded after a success and after an ordinary failure, but not after the deadly
            // challenge return above.
            DataControl.Instance.LastWordSent = wordToCheck;
        }
    }

    public void KillTile(int type)
    {
        // In challenge mode tiles are never killed, so every kill path becomes a no-op.
        if (gameConstructor.onChallenge) { return; }
        // The components are fetched here if Start has not set them yet.
        if (letterPropertiesScript == null) {
            letterPropertiesScript = GetComponent<letterProperties>();
        }
        if (gameConstructorScript == null) {
            gameConstructorScript = Camera.main.gameObject.GetComponent<gameConstructor>();
        }
        if (letterPropertiesScript == null) {
            Bugsnag.Notify(new System.Exception("Tried to Kill a tile with no letter properties! Obj name: " + transform.name));
        } else {
            // The coroutine starts only once per tile, and only while the object is active, since
            // Unity cannot start a coroutine on an inactive object.
            if (!Destroying && gameObject.activeSelf)
            {
                StartCoroutine(KillTileCo(type));
            }
        }
    }

    /// <summary>
    /// type chooses the effect. 6 is a cut, 9 counts a chomp and waits, and 10 credits 5 badge
    /// kills with no animation. The rest shrink or fade the sprite and then spawn the effect for
    /// their type. Each type then runs the same shared cleanup and hands the tile back to the pool.
    /// </summary>
    IEnumerator KillTileCo(int type)
    {
        if (Destroying) { yield break; }

        // Set before the first yield, so a second kill request for this tile stops here or in
        // KillTile.
        Destroying = true;
        bool KilledByplayer = false;
        if (gameConstructorScript.onTrapTuto)
        {
            if (letterPropertiesScript.OriginalIce || letterPropertiesScript.IsBig || letterPropertiesScript.OriginalGhost || letterPropertiesScript.IsSpy)
            {
                gameConstructorScript.TrapOnTrapTutoDestroyed();
            }
        }
        KillPos = transform.position;
        // Effects spawn slightly in front of the tile so they draw over it.
        KillPos.z -= 0.1f;
        if (type.Equals(6)) {
            GameObject Cut = Instantiate(CuttedSprite, KillPos, Quaternion.Euler(0f, 0f, Random.Range(0f, 359f)));
            if (letterPropertiesScript.IsBig) {
                Cut.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            yield return new WaitForSeconds(0.2f);
            if (letterPropertiesScript.IsBig)
            {
                ObstacleB.PunchedBig();
            }
            else
            {
                if (LeanTween.isTweening(ChildSpriteAnim))
                {
                    LeanTween.cancel(ChildSpriteAnim);
                }
                LeanTween.scale(ChildSprite, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
            }
            yield return new WaitForSeconds(0.2f);

        } else if (type.Equals(9)) {
            DataControl.Instance.Chomped++;
            gameConstructorScript.KilledByBadges++;
            yield return new WaitForSeconds(0.45f);

        } else if (type.Equals(10)) {
            gameConstructorScript.KilledByBadges += 5;
            KilledByplayer = true;

        } else {
            // Type 4 fades the spy. A big tile hit by a punch (type 5) runs its own punched
            // sequence. Every other case cancels the pulse and shrinks the sprite to zero.
            if (type.Equals(4))
            {
                LeanTween.alpha(ChildSprite, 0, 0.15f);
            }
            else if(letterPropertiesScript.IsBig && type.Equals(5)){
                ObstacleB.PunchedBig();
                yield return new WaitForSeconds(0.05f);
            }
            else
            {
                if (LeanTween.isTweening(ChildSpriteAnim))
                {
                    LeanTween.cancel(ChildSpriteAnim);
                }
                LeanTween.scale(ChildSprite, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);
            }
            yield return new WaitForSeconds(0.15f);
            // Type 0 pops, 1 shatters ice, 2 is the magnet effect, 3 a boom, 4 the spy effect
            // raised 0.35, 5 a punch, and 7 a bullet worth 0.4 badge kills. Type 8 adds credit
            // only. Only types 0, 1, 2, 4 and 10 set KilledByplayer, which TrapControl uses for
            // its kill statistics.
            switch (type)
            {
                case 0:
                    Instantiate(TilePop, KillPos, Quaternion.identity);
                    KilledByplayer = true;
                    break;
                case 1:
                    Instantiate(IceKillPart, KillPos, Quaternion.identity);
                    KilledByplayer = true;
                    break;
                case 2:
                    Instantiate(MagnetKill, KillPos, Quaternion.identity);
                    KilledByplayer = true;
                    break;
                case 3:
                    Instantiate(BoomKillAnim, KillPos, Quaternion.identity);
                    gameConstructorScript.KilledByBadges += 1;
                    break;
                case 4:
                    KillPos.y += 0.35f;
                    Instantiate(SpyKillAnim, KillPos, Quaternion.identity);
                    gameConstructorScript.KilledByBadges += 3;
                    KilledByplayer = true;
                    break;
                case 5:
                    Instantiate(PunchedAnim, KillPos, Quaternion.identity);
                    gameConstructorScript.KilledByBadges += 1;
                    break;
                case 7:
                    DataControl.Instance.Shot++;
                    Instantiate(BulletKillAnim, KillPos, Quaternion.identity);
                    gameConstructorScript.KilledByBadges += 0.4f;
                    break;
                case 8:
                    gameConstructorScript.KilledByBadges += 1;
                    break;
            }

            yield return new WaitForSeconds(0.05f);
        }

        if (letterPropertiesScript.IsVowel) {
            // Keeps gameConstructor's vowel count in step with the tiles in play.
            gameConstructorScript.NumOfVocals--;
        }

        // Tiles whose Normal is not 1 go through trap bookkeeping before the tile is released.
        if (letterPropertiesScript.Normal != 1)
        {
            TrapControl(KilledByplayer);
        }

        // A tile killed while still selected, for example by a bomb or a badge, is taken out of
        // the word here.
        if (!clickable) {
            int i = wordFormedObjects.IndexOf(gameObject);
            if (i >= 0) {
                wordFormed.RemoveAt(i);
                wordFormedObjects.RemoveAt(i);
                selectedControllerScript.rePositionSelecteds(false);
            }
        }
        // Hands the object back to TilesController's pool with the kill type. ResetTile clears
        // Destroying and the other flags when it is reused.
        TilesC.ReturnTile(gameObject, type);

    }

    /// <summary>
    /// Runs only the first branch whose trap flag matches, in this order. Each branch lowers
    /// gameConstructor's count for that trap and records the stat. Kill statistics are recorded
    /// only when killedTrap is true.
    /// </summary>
    void TrapControl(bool killedTrap)
    {
        if (letterPropertiesScript.OriginalGhost)
        {
            if (!ObstacleB.GhostEnded)
            {
                gameConstructorScript.NumOfGhost--;
            }
            if (killedTrap)
            {
                DataControl.Instance.TrapKilled(9, true);
            }
            gameConstructorScript.StatsCount(2);
        }
        else if (letterPropertiesScript.OriginalBomb)
        {
            if (!letterPropertiesScript.BombBoomed)
            {
                if (killedTrap)
                {
                    DataControl.Instance.TrapKilled(7, true);
                }
                gameConstructorScript.NumOfBombs--;
                gameConstructorScript.StatsCount(2);
            }
        }
        else if (letterPropertiesScript.IsMagnet)
        {
            // The magnet count is set to zero rather than lowered, and its reference and sparks
            // are cleared along with it.
            gameConstructorScript.NumOfMagnet = 0;
            gameConstructorScript.MagnetOnGame = null;
            gameConstructorScript.RemoveSparks();
            if (killedTrap)
            {
                DataControl.Instance.TrapKilled(6, true);
            }
            gameConstructorScript.StatsCount(2);
        }
        else if (letterPropertiesScript.IsSpy)
        {
            // SpyActive drops only if this spy had activated, which keeps the static count matched
            // to live active spies.
            if (letterPropertiesScript.SpyActivated)
            {
                SpyActive--;
            }
            gameConstructorScript.NumOfSpy--;
            if (killedTrap)
            {
                DataControl.Instance.TrapKilled(11, true);
            }
            gameConstructorScript.StatsCount(2);
        }
        else if (letterPropertiesScript.OriginalIce)
        {
            ObstacleB.KillOriginalIce();
            gameConstructorScript.NumOfIce--;
            if (killedTrap)
            {
                DataControl.Instance.TrapKilled(10, true);
            }
            gameConstructorScript.StatsCount(2);
        }
        else if (letterPropertiesScript.IsBig)
        {
            gameConstructorScript.NumOfBig--;
            if (killedTrap)
            {
                DataControl.Instance.TrapKilled(5, true);
            }
            gameConstructorScript.StatsCount(2);
            // Casts a 1.8-unit ray along transform.right, starting 1.2 left and 1.2 up from the
            // big tile, and wakes every body it hits. Bodies that were resting on the big tile
            // then start simulating again.
            RaycastHit[] hits = Physics.RaycastAll(transform.position
                                                   + new Vector3(-1.2f, 1.2f, 0),
                                                    transform.right, 1.8f,
                                                    (int)gameConstructorScript.BoomMask);
            if (hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    hits[i].rigidbody.WakeUp();
                }
            }
        }
        else if (letterPropertiesScript.Ice > 0)
        {
            // A plain ice tile, not an original one, detaches from its joint.
            ObstacleB.DeJoint();
        }
    }

    /// <summary>
    /// Original ice kills its ice state and any other iced tile detaches its joint, but other traps
    /// are left untouched.
    /// </summary>
    public void ResetIceCheckJoint()
    {
        if (letterPropertiesScript.OriginalIce)
        {
            ObstacleB.KillOriginalIce();
        }
        else if(letterPropertiesScript.Ice > 0)
        {
            ObstacleB.DeJoint();
        }
    }
    /// <summary>
    /// Picks the pressed look from the first matching state in this order: ghost, full ice, cracked
    /// ice, bomb, bombed, big, magnet, summon, plain. Bomb state 2 shows the flag instead of
    /// changing the sprite. Layer 13 objects keep their sprite.
    /// </summary>
    public void reDrawSprite()
    {
        if (gameObject.layer != 13) {
            // Regular Sprite
            if (letterPropertiesScript.Ghost == 1) {
                if (letterPropertiesScript.OriginalGhost) {
                    ChildSpriteRenderer.sprite = GhostTileP;
                } else {
                    ChildSpriteRenderer.sprite = GhostedTileP;
                }

            } else if (letterPropertiesScript.Ice == 2) {
                if (letterPropertiesScript.OriginalIce) {
                    if (letterPropertiesScript.IsVowel) {
                        ChildSpriteRenderer.sprite = OriginalIceVowelP;
                    } else {
                        ChildSpriteRenderer.sprite = OriginalIceConsP;
                    }
                } else {
                    if (letterPropertiesScript.IsVowel) {
                        ChildSpriteRenderer.sprite = IceVowelP;
                    } else {
                        ChildSpriteRenderer.sprite = IceConsP;
                    }
                }
            } else if (letterPropertiesScript.Ice == 1) {
                if (letterPropertiesScript.IsVowel) {
                    ChildSpriteRenderer.sprite = IceVowelCrackedP;
                } else {
                    ChildSpriteRenderer.sprite = IceConsCrackedP;
                }
            } else if (letterPropertiesScript.Bomb == 2) {
                BombFlag.SetActive(true);
            } else if (letterPropertiesScript.Bomb == 1) {
                if (letterPropertiesScript.IsVowel) {
                    ChildSpriteRenderer.sprite = VowelBombedP;
                } else {
                    ChildSpriteRenderer.sprite = ConsBombedP;
                }
            } else if (letterPropertiesScript.IsBig) {
                ChildSpriteRenderer.sprite = BigPressed;
            } else if(letterPropertiesScript.IsMagnet){
                ChildSpriteRenderer.sprite = MagnetP;
            }
            else if (letterPropertiesScript.IsSummon) {
                Tileset.SummonIsPressed(true);
            } else {
                ChildSpriteRenderer.sprite = PressedSprite;
            }
        }
    }

    public void revertSprite() {
        // The reverse of reDrawSprite: hides the bomb flag, unpresses the summon, or restores
        // previousSprite. The reAssign methods keep previousSprite current as the tile changes
        // state.
        if (letterPropertiesScript.Bomb == 2) {
            BombFlag.SetActive(false);
        } else if (letterPropertiesScript.IsSummon) {
            Tileset.SummonIsPressed(false);
        } else {
            ChildSpriteRenderer.sprite = previousSprite;
        }
    }

    void TestCurve() {
        for (int i = 0; i < 21; i++) {
            float Time = 0.00848f * (i * i) + 0.0402f * i + 0.803f;
        }
    }

    /// <summary>
    /// Words of up to three letters get 1.0. Longer words follow the quadratic, so 4 letters give
    /// 1.0656, 5 give 1.2025 and 10 give 3.0.
    /// </summary>
    float WordLengthMultiplier(int l)
    {
        if (l > 3)
        {
            // f(x) = 0.0371x^2 - 0.197x + 1.26
            f = 0.0371f * (l * l) - 0.197f * l + 1.26f;
        }
        else
        {
            f = 1.0f;
        }
        return f;
    }

    /// <summary>
    /// Returns only the extra amount over the length-scaled value, using the f left by
    /// WordLengthMultiplier. Words of up to three letters use 1.85 for quad or 1.45 for double.
    /// </summary>
    float CoinMultiplier(int length, float BaseVal, bool IsQuad)
    {
        if (IsQuad)
        {
            // Quad = f(x) = 0.075x^2 - 0.525x + 2.75;
            if (length > 3)
            {
                c = 0.075f * (length * length) - 0.525f * length + 2.75f;
            }
            else
            {
                c = 1.85f;
            }
        }
        else
        {
            // Double = f(x) = 0.0579x^2 - 0.388x + 2.09;
            if (length > 3)
            {
                c = 0.0579f * (length * length) - 0.388f * length + 2.09f;
            }
            else
            {
                c = 1.45f;
            }
        }

        // Example: quad with 5 letters gives c = 2.0, so c = (2.0 − 1.2025) × base. A base of 10
        // yields 7.975, which brings the word to twice its base value.
        c = c * BaseVal - (f * BaseVal);
        return c;
    }

    public void reAssignPreviousSpriteToBombedTiles(bool isBomb)
    {
        // Changes only tiles that are active and have already landed. A bombed tile's restore
        // sprite becomes the bombed sprite and its flag is hidden when isBomb is set. If the tile
        // was selected, it is dropped from the word.
        if (!gameObject.activeSelf) { return; }
        if (collided)
        {
            if (letterPropertiesScript.IsVowel)
            {
                previousSprite = VowelBombed;
            }
            else
            {
                previousSprite = ConsBombed;
            }
            if (isBomb)
            {
                if (BombFlag.activeSelf.Equals(true))
                {
                    BombFlag.SetActive(false);
                }
            }
            if (!clickable)
            {
                clickable = true;
                int i = wordFormedObjects.IndexOf(gameObject);
                if (i.Equals(-1))
                {
                    return;
                }
                wordFormed.RemoveAt(i);
                wordFormedObjects.RemoveAt(i);
                selectedControllerScript.rePositionSelecteds(false);
            }
        }
    }

    public void reAssignPreviousSpriteToIceTiles()
    {
        if (letterPropertiesScript.IsVowel)
        {
            previousSprite = IceVowel;
        }
        else
        {
            previousSprite = IceCons;
        }
    }

    public void PrevSpriteForGhost()
    {
        previousSprite = GhostedTile;
    }

    public void ShakeTile(float D){
        // Started by name, so StopCoroutine("ShakeCo") could stop it. The Shaking flag inside
        // drops overlapping requests rather than queuing them.
        StartCoroutine("ShakeCo", D);
    }

    IEnumerator ShakeCo(float D){
        if (Shaking) { yield break; }
        Shaking = true;
        float elapsed = 0.0f;
        float duration = D;
        float magnitude = 0.05f;
        // Each step adds 0.015 to elapsed but waits 0.03 real seconds, and the wait ignores time
        // scale. A duration D therefore takes about 2D real seconds, for example 20 steps for D =
        // 0.3.
        while (elapsed < duration) {
            elapsed += 0.015f;
            float percentComplete = elapsed / duration;
            // Full strength for the first 75%, then a linear fade to zero. At 87.5% complete the
            // damper is 1 − 0.5 = 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;
            // Skips the move if the object has been destroyed while the coroutine was waiting.
            if (gameObject)
            {
                ChildSprite.transform.localPosition = new Vector3(x, y, 0F);
            }
            yield return CoroutineUtilities.WaitForRealTime(0.03f);
        }
        if (gameObject)
        {
            ChildSprite.transform.localPosition = Vector3.zero;
        }
        Shaking = false;
    }

    public void MagnetPull(Vector3 V)
    {
        StartCoroutine("MagnetPullCo", V);
    }

    /// <summary>
    /// Waits one frame. It then measures the drop below the tile against BoomMask, using 9 when
    /// nothing is hit within 9, and jumps the sprite, plus its snow overlay on full ice, to V.
    /// After 0.3 s the sprite slides back to its local origin. Example: a 4-unit drop gives a 0.6 s
    /// slide.
    /// </summary>
    IEnumerator MagnetPullCo(Vector3 V)
    {
        yield return null;
        if (ChildSprite == null)
        {
            ChildSprite = transform.Find("sprite").gameObject;
        }
        if (Physics.Raycast(transform.position, Vector3.down, out R, 9f, (int)gameConstructorScript.BoomMask))
        {
            Dist = R.distance;
        }
        else
        {
            Dist = 9f;
        }
        ChildSprite.transform.position = V;
        if (letterPropertiesScript.Ice == 2 && Tileset.Snow != null)
        {
            Tileset.Snow.transform.position = V;
            LeanTween.moveLocal(Tileset.Snow, Vector3.zero, Dist * 0.15f).setDelay(0.3f);
        }
        LeanTween.moveLocal(ChildSprite, Vector3.zero, Dist * 0.15f).setDelay(0.3f);
    }

    public void LengthBonusCandy(float AnimTime)
    {
        // The bonus pulse is skipped while another tween runs or while a bomb is ticking, so it
        // never overrides those animations.
        if (!LeanTween.isTweening(ChildSpriteAnim) && !ObstacleB.BombTicking)
        {
            ChildSpriteAnim = LeanTween.scale(ChildSprite, new Vector3(1.06f, 1.06f, 1), AnimTime).
                setEase(LeanTweenType.easeOutQuad).setRepeat(2).setLoopPingPong().id;
        }
    }

    /// <summary>
    /// Shuffles both lists together by moving random indices into temporary lists one at a time, so
    /// each pair stays matched.
    /// </summary>
    void RandomizeWord()
    {
        List<string> tmpList = new List<string>();
        List<GameObject> tmpObj = new List<GameObject>();
        int i = 0;
        while (wordFormed.Count > 0)
        {
            i = Random.Range(0, wordFormed.Count);
            tmpList.Add(wordFormed[i]);
            tmpObj.Add(wordFormedObjects[i]);
            wordFormed.RemoveAt(i);
            wordFormedObjects.RemoveAt(i);
        }
        // Both statics now point to new list instances, and the old ones are left empty.
        wordFormed = new List<string>(tmpList);
        wordFormedObjects = new List<GameObject>(tmpObj);
    }

    public void CheckNoBombTic()
    {
        ObstacleB.CheckNoBombTicAnim();
    }

    /// <summary>
    /// Traps get a quick pulse to 1.2 scale. Other tiles shrink, restart their tileset and grow
    /// back. Any running tween is cancelled first, and dying tiles are left alone.
    /// </summary>
    public void EyeAnim(bool IsTrap)
    {
        if (Destroying) { return; }
        if (LeanTween.isTweening(ChildSpriteAnim))
        {
            LeanTween.cancel(ChildSpriteAnim);
        }
        if (IsTrap)
        {
            ChildSpriteAnim = LeanTween.scale(ChildSprite, new Vector3(1.2f, 1.2f, 1.2f), 0.15f).setRepeat(2).setLoopPingPong().setEase(LeanTweenType.easeInOutQuad).id;
        }
        else
        {
            StartCoroutine(EyeAnimCo());
        }
    }

    IEnumerator EyeAnimCo()
    {
        ChildSpriteAnim = LeanTween.scale(ChildSprite, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).id;
        // The wait is slightly longer than the 0.3 s shrink, so the restart happens while the
        // sprite is at zero scale. It is skipped if the tile died or was deactivated in the
        // meantime.
        yield return new WaitForSeconds(0.31f);
        if (Destroying || !gameObject.activeSelf) { yield break; }
        Tileset.ReStart();
        ChildSpriteAnim = LeanTween.scale(ChildSprite, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack).id;
    }
}
