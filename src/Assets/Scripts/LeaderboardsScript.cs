/*
 * Fills an eleven-row leaderboard panel from an array of entries and marks the player's own row
 * with a pulsing highlight bar. There are two entry points, one for a global board and one for a
 * social board, and each draws only when BoardToDisplay selects it. Each one hides the loading
 * indicator, puts a dash in rows past the data, copies names and scores in order, and swaps the
 * player's row name for text from LangManager. It then fires and clears a one-shot callback set
 * earlier through DataReadyCallback. PutMyBar owns the single highlight tween, tracked by
 * BarAnimId and CurBarAnim, so each new placement first stops and resets the previous one.
 */
using UnityEngine;
using TMPro;
using Facebook.Unity;
using System;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine.SceneManagement;


public class LeaderboardsScript : MonoBehaviour
{
    /// <summary>
    /// Highlight bar for places 4 to 11. It is moved to the player's row and pulsed, and hidden
    /// when the player holds a place from 1 to 3.
    /// </summary>
    [SerializeField]
    public RectTransform MyBar;
    /// <summary>
    /// Fixed bars for places 1 to 3. When the player holds one of these places, that bar pulses
    /// instead of MyBar.
    /// </summary>
    public RectTransform Bar1st, Bar2nd, Bar3rd;
    public RectTransform BackArrow;
    /// <summary>
    /// Id of the back arrow's looping tween, kept so OnDisable can cancel it.
    /// </summary>
    private int BackArrowTweenId;
    private Vector2 BackArrowStartPos;
    public CanvasGroup Boards;
    public GameObject ChompLoad;
    public GameObject RedBar;
    /// <summary>
    /// Selects which result is drawn: 1 lets GetGlobalLeaderboard draw and 2 lets
    /// GetSocialLeaderboard draw, and calls for the other board return at once.
    /// </summary>
    public int BoardToDisplay;
    /// <summary>
    /// Goes into both the name and the score of rows that the data does not reach.
    /// </summary>
    private string DefaultVal = "-";
    /// <summary>
    /// Row texts numbered 1 to 11 from the top; Data[k] goes to row k+1.
    /// </summary>
    public TextMeshProUGUI name1, name2, name3, name4, name5, name6, name7, name8, name9, name10, name11;
    public TextMeshProUGUI score1, score2, score3, score4, score5, score6, score7, score8, score9, score10, score11;
    /// <summary>
    /// Rank label of the last row. It shows "11" normally and the player's abbreviated real rank
    /// when they are below the top eleven.
    /// </summary>
    public TextMeshProUGUI pos11;
    public TextMeshProUGUI LonelyBarScore;

    public  delegate void DataReadyDelegate();
    /// <summary>
    /// Holds at most one pending callback, which the next draw calls once and then clears.
    /// </summary>
    private DataReadyDelegate DelegateCallback;

    /// <summary>
    /// BarAnimId is the id of the current highlight tween. CurBarAnim records which bar that tween
    /// drives: 1 to 3 for the podium bars, 4 for MyBar.
    /// </summary>
    private int BarAnimId;
    private int CurBarAnim;

    private void OnEnable()
    {
        // The start position is captured on every enable so that OnDisable can put the arrow back
        // after cancelling the tween, instead of leaving it wherever the loop stopped.
        BackArrowStartPos = BackArrow.anchoredPosition;
        // Moves the arrow to y 927 and back over 0.3 seconds each way, repeating until cancelled.
        BackArrowTweenId = LeanTween.moveY(BackArrow, 927, 0.3f).setEase(LeanTweenType.easeInOutQuad).setRepeat(-1).setLoopPingPong().id;
    }

    private void OnDisable()
    {
        LeanTween.cancel(BackArrowTweenId);
        BackArrow.anchoredPosition = BackArrowStartPos;
    }

    /// <summary>
    /// Draws the global board. Data holds the top entries in order, rank is the player's rank, and
    /// score is shown only when the player falls outside the top eleven.
    /// </summary>
    public void GetGlobalLeaderboard(LeaderboardData[] Data, int rank, int score)
    {
        if (BoardToDisplay != 1)
            return;

        SetLoading(false);
        // Dashes rows from 11 down to just past the data. With 7 entries, rows 11, 10, 9 and 8 get
        // the dash; with 11 or more entries nothing is dashed. This runs before the fill so that
        // values from an earlier draw do not linger.
        for (int i = 11; i > Data.Length; i--)
        {
            switch (i)
            {
                case 1:
                    name1.text = DefaultVal;
                    score1.text = DefaultVal;
                    break;
                case 2:
                    name2.text = DefaultVal;
                    score2.text = DefaultVal;
                    break;
                case 3:
                    name3.text = DefaultVal;
                    score3.text = DefaultVal;
                    break;
                case 4:
                    name4.text = DefaultVal;
                    score4.text = DefaultVal;
                    break;
                case 5:
                    name5.text = DefaultVal;
                    score5.text = DefaultVal;
                    break;
                case 6:
                    name6.text = DefaultVal;
                    score6.text = DefaultVal;
                    break;
                case 7:
                    name7.text = DefaultVal;
                    score7.text = DefaultVal;
                    break;
                case 8:
                    name8.text = DefaultVal;
                    score8.text = DefaultVal;
                    break;
                case 9:
                    name9.text = DefaultVal;
                    score9.text = DefaultVal;
                    break;
                case 10:
                    name10.text = DefaultVal;
                    score10.text = DefaultVal;
                    break;
                case 11:
                    name11.text = DefaultVal;
                    score11.text = DefaultVal;
                    break;
                default:
                    break;
            }
        }

        // Below the top eleven, row 11 belongs to the player: it gets the highlight, the player's
        // own score and the abbreviated rank. Because the dashing ran first, score11 is set after
        // it and keeps the player's score.
        if (rank > 11)
        {
            PutMyBar(11);
            score11.text = score.ToString();
            SetLastRank(rank);
            if (!RedBar.activeSelf)
                RedBar.SetActive(true);

            // Only Data[0] to Data[9] are copied here, since there is no case for index 10. Row 11
            // therefore keeps the player's score, and any further entries are ignored.
            for (int i = 0; i < Data.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        name1.text = Data[0].name;
                        score1.text = Data[0].score.ToString();
                        break;
                    case 1:
                        name2.text = Data[1].name;
                        score2.text = Data[1].score.ToString();
                        break;
                    case 2:
                        name3.text = Data[2].name;
                        score3.text = Data[2].score.ToString();
                        break;
                    case 3:
                        name4.text = Data[3].name;
                        score4.text = Data[3].score.ToString();
                        break;
                    case 4:
                        name5.text = Data[4].name;
                        score5.text = Data[4].score.ToString();
                        break;
                    case 5:
                        name6.text = Data[5].name;
                        score6.text = Data[5].score.ToString();
                        break;
                    case 6:
                        name7.text = Data[6].name;
                        score7.text = Data[6].score.ToString();
                        break;
                    case 7:
                        name8.text = Data[7].name;
                        score8.text = Data[7].score.ToString();
                        break;
                    case 8:
                        name9.text = Data[8].name;
                        score9.text = Data[8].score.ToString();
                        break;
                    case 9:
                        name10.text = Data[9].name;
                        score10.text = Data[9].score.ToString();
                        break;
                }
            }
        }
        else
        {
            // The highlight goes to the player's own row. A rank below 1 places no bar, because
            // PutMyBar returns early, and myPosName then changes no name.
            PutMyBar(rank);

            // Restores the plain "11" label that the other branch may have replaced.
            SetLastRank(11);
            if (RedBar.activeSelf)
                RedBar.SetActive(false);
            // Copies up to eleven entries into rows 1 to 11; indexes past 10 match no case and are
            // skipped.
            for (int i = 0; i < Data.Length; i++)
            {

                switch (i)
                {
                    case 0:
                        name1.text = Data[0].name;
                        score1.text = Data[0].score.ToString();
                        break;
                    case 1:
                        name2.text = Data[1].name;
                        score2.text = Data[1].score.ToString();
                        break;
                    case 2:
                        name3.text = Data[2].name;
                        score3.text = Data[2].score.ToString();
                        break;
                    case 3:
                        name4.text = Data[3].name;
                        score4.text = Data[3].score.ToString();
                        break;
                    case 4:
                        name5.text = Data[4].name;
                        score5.text = Data[4].score.ToString();
                        break;
                    case 5:
                        name6.text = Data[5].name;
                        score6.text = Data[5].score.ToString();
                        break;
                    case 6:
                        name7.text = Data[6].name;
                        score7.text = Data[6].score.ToString();
                        break;
                    case 7:
                        name8.text = Data[7].name;
                        score8.text = Data[7].score.ToString();
                        break;
                    case 8:
                        name9.text = Data[8].name;
                        score9.text = Data[8].score.ToString();
                        break;
                    case 9:
                        name10.text = Data[9].name;
                        score10.text = Data[9].score.ToString();
                        break;
                    case 10:
                        name11.text = Data[10].name;
                        score11.text = Data[10].score.ToString();
                        break;

                }
            }
        }
        // Clamps to 11, so for a rank of 250 the player's name goes on row 11, where their score
        // already is.
        myPosName(rank > 11 ? 11 : rank);
        // Fires the pending callback once and clears it, so a later draw does not repeat it.
        if (DelegateCallback != null)
            DelegateCallback();
        DelegateCallback = null;
    }

    /// <summary>
    /// Draws the social board. myRank is the player's place among Data, and unlike the global board
    /// no separate score is passed, so the player's row shows whatever Data holds for it.
    /// </summary>
    public void GetSocialLeaderboard(LeaderboardData[] Data, int myRank)
    {
        if (BoardToDisplay != 2)
            return;

        // Ranks 1 to 11 get a highlight. Any other value goes to PutMyBar as 0 or -1, which only
        // stops and resets the running pulse and returns without moving or hiding MyBar.
        if (myRank < 12)
            PutMyBar(myRank);
        else
        {
            PutMyBar(-1);
        }
        SetLoading(false);
        // The red bar is switched on only together with an abbreviated label in
        // GetGlobalLeaderboard, so its state shows when pos11 needs resetting.
        if (RedBar.activeSelf)
        {
            RedBar.SetActive(false);
            pos11.text = "11";
        }


        // Same dashing as the global board: rows past Data.Length get the dash before the fill.
        for (int i = 11; i > Data.Length; i--)
        {
            switch (i)
            {
                case 1:
                    name1.text = DefaultVal;
                    score1.text = DefaultVal;
                    break;
                case 2:
                    name2.text = DefaultVal;
                    score2.text = DefaultVal;
                    break;
                case 3:
                    name3.text = DefaultVal;
                    score3.text = DefaultVal;
                    break;
                case 4:
                    name4.text = DefaultVal;
                    score4.text = DefaultVal;
                    break;
                case 5:
                    name5.text = DefaultVal;
                    score5.text = DefaultVal;
                    break;
                case 6:
                    name6.text = DefaultVal;
                    score6.text = DefaultVal;
                    break;
                case 7:
                    name7.text = DefaultVal;
                    score7.text = DefaultVal;
                    break;
                case 8:
                    name8.text = DefaultVal;
                    score8.text = DefaultVal;
                    break;
                case 9:
                    name9.text = DefaultVal;
                    score9.text = DefaultVal;
                    break;
                case 10:
                    name10.text = DefaultVal;
                    score10.text = DefaultVal;
                    break;
                case 11:
                    name11.text = DefaultVal;
                    score11.text = DefaultVal;
                    break;
                default:
                    break;
            }
        }

        // Fills rows 1 to 11 from Data[0] to Data[10]; extra entries are skipped.
        for (int i = 0; i < Data.Length; i++)
        {

            switch (i)
            {
                case 0:
                    name1.text = Data[0].name;
                    score1.text = Data[0].score.ToString();
                    break;
                case 1:
                    name2.text = Data[1].name;
                    score2.text = Data[1].score.ToString();
                    break;
                case 2:
                    name3.text = Data[2].name;
                    score3.text = Data[2].score.ToString();
                    break;
                case 3:
                    name4.text = Data[3].name;
                    score4.text = Data[3].score.ToString();
                    break;
                case 4:
                    name5.text = Data[4].name;
                    score5.text = Data[4].score.ToString();
                    break;
                case 5:
                    name6.text = Data[5].name;
                    score6.text = Data[5].score.ToString();
                    break;
                case 6:
                    name7.text = Data[6].name;
                    score7.text = Data[6].score.ToString();
                    break;
                case 7:
                    name8.text = Data[7].name;
                    score8.text = Data[7].score.ToString();
                    break;
                case 8:
                    name9.text = Data[8].name;
                    score9.text = Data[8].score.ToString();
                    break;
                case 9:
                    name10.text = Data[9].name;
                    score10.text = Data[9].score.ToString();
                    break;

                case 10:
                    name11.text = Data[10].name;
                    score11.text = Data[10].score.ToString();
                    break;
            }
        }
        // A rank of 0 or below leaves every name as given, and ranks above 11 match no row in
        // myPosName.
        if (myRank > 0)
            myPosName(myRank);
        if (DelegateCallback != null)
            DelegateCallback();
        DelegateCallback = null;
    }

    /// <summary>
    /// Turns a rank into the last-row label. Ranks up to 999 are shown exactly; above that, the
    /// first threshold exceeded picks the bucket. For example, 1500 gives "~2k" and 45000 gives
    /// "~50k".
    /// </summary>
    private void SetLastRank(int rank)
    {
        string ret = string.Empty;

        if (rank > 30000000)
        {
            ret = "~50m";
        } else if (rank > 3000000)
        {
            ret = "~5m";
        } else if (rank > 300000)
        {
            ret = "~500k";
        } else if (rank > 30000)
        {
            ret = "~50k";
        } else if (rank > 3000)
        {
            ret = "~5k";
        } else if (rank > 999)
        {
            ret = "~2k";
        } else
        {
            ret = rank.ToString();
        }
        pos11.text = ret;
    }

    /// <summary>
    /// Shows or hides the loading indicator; both drawing methods hide it once data arrives.
    /// </summary>
    public void SetLoading(bool load)
    {
        ChompLoad.SetActive(load);
    }

    /// <summary>
    /// Puts the best score that DataControl returns for argument 1 in the single-bar text and hides
    /// the loader.
    /// </summary>
    public void SetFaceLoginScore()
    {
        LonelyBarScore.text = DataControl.Instance.GetBestScore(1).ToString();
        SetLoading(false);
    }

    /// <summary>
    /// Places the player highlight for a 1-based place. Any running highlight tween is stopped
    /// first and its bar is reset to 750 by 64, so only one bar pulses at a time. Places below 1 or
    /// above 11 stop after that reset.
    /// </summary>
    private void PutMyBar(int place)
    {
        if (LeanTween.isTweening(BarAnimId))
        {
            LeanTween.cancel(BarAnimId);
            switch (CurBarAnim)
            {
                case 1:
                    Bar1st.sizeDelta = new Vector2(750, 64);
                    break;
                case 2:
                    Bar2nd.sizeDelta = new Vector2(750, 64);
                    break;
                case 3:
                    Bar3rd.sizeDelta = new Vector2(750, 64);
                    break;
                case 4:
                    MyBar.sizeDelta = new Vector2(750, 64);
                    break;
            }
        }

        // Places 1 to 3 pulse the podium bar itself, so MyBar is hidden to avoid a second
        // highlight.
        if (place < 4)
        {
            if (place < 1)
                return;

            CurBarAnim = place;
            MyBar.gameObject.SetActive(false);
            // Placeholder value; for places 1 to 3 the switch replaces it with a podium bar.
            RectTransform go = new RectTransform();
            switch (place)
            {
                case 1:
                    go = Bar1st;
                    break;
                case 2:
                    go = Bar2nd;
                    break;
                case 3:
                    go = Bar3rd;
                    break;
            }

            // Reports to Bugsnag and skips the tween when the chosen bar has no game object.
            if (go.gameObject == null)
            {
                Bugsnag.Notify(new NullReferenceException("Bar object to anim is null"));
                return;
            }
            // Pulses the bar width between 750 and 800 over 0.4 seconds each way, keeping the
            // height at 64. The id is stored so the next call can cancel the pulse.
            BarAnimId = LeanTween.value(go.gameObject, 750, 800, 0.4f).setOnUpdate((float val) =>
            {
                go.sizeDelta = new Vector2(val, 64);
            }).setRepeat(-1).setLoopPingPong().setEase(LeanTweenType.easeInOutQuad).id;
        }
        else
        {
            if (place > 11)
                return;

            // 4 marks MyBar as the animated bar, for the reset at the top of this method.
            CurBarAnim = 4;
            if (!MyBar.gameObject.activeSelf)
                MyBar.gameObject.SetActive(true);

            // MyBar pulses between 790 and 840, wider than the podium bars.
            BarAnimId = LeanTween.value(MyBar.gameObject, 790, 840, 0.4f).setOnUpdate((float val) =>
            {
                MyBar.sizeDelta = new Vector2(val, 64);
            }).setRepeat(-1).setLoopPingPong().setEase(LeanTweenType.easeInOutQuad).id;

            // Rows are 83 units apart, starting at y 30 for place 4. Place p sits at 30 - 83 × (p
            // - 4), so place 11 is at -551.
            switch (place)
            {
                case 4:
                    MyBar.anchoredPosition = new Vector2(-20, 30);
                    break;
                case 5:
                    MyBar.anchoredPosition = new Vector2(-20, -53);
                    break;
                case 6:
                    MyBar.anchoredPosition = new Vector2(-20, -136);
                    break;
                case 7:
                    MyBar.anchoredPosition = new Vector2(-20, -219);
                    break;
                case 8:
                    MyBar.anchoredPosition = new Vector2(-20, -302);
                    break;
                case 9:
                    MyBar.anchoredPosition = new Vector2(-20, -385);
                    break;
                case 10:
                    MyBar.anchoredPosition = new Vector2(-20, -468);
                    break;
                case 11:
                    MyBar.anchoredPosition = new Vector2(-20, -551);
                    break;

            }
        }
    }

    /// <summary>
    /// Stores the callback to run after the next draw, replacing any callback not yet run. A draw
    /// skipped by the BoardToDisplay check leaves it pending.
    /// </summary>
    public void DataReadyCallback(DataReadyDelegate d)
    {
        DelegateCallback = d;
    }

    /// <summary>
    /// Replaces the name on the given row with the "BetMe" text from LangManager; ranks outside 1
    /// to 11 change nothing.
    /// </summary>
    private void myPosName(int rank)
    {
        string me = LangManager.instance.GetText("BetMe");
        switch (rank)
        {
            case 1:
                name1.text = me;
                break;
            case 2:
                name2.text = me;
                break;
            case 3:
                name3.text = me;
                break;
            case 4:
                name4.text = me;
                break;
            case 5:
                name5.text = me;
                break;
            case 6:
                name6.text = me;
                break;
            case 7:
                name7.text = me;
                break;
            case 8:
                name8.text = me;
                break;
            case 9:
                name9.text = me;
                break;
            case 10:
                name10.text = me;
                break;
            case 11:
                name11.text = me;
                break;
        }

    }

}
