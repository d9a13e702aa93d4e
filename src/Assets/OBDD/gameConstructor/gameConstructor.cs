using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// The round in the game scene (singleplayerGame), on the main camera beside TilesController, LostHandler,
// BadgeManager and BetController. The menu sets the statics before it loads the scene.
public class gameConstructor : MonoBehaviour
{
    public struct BoardSize
    {
        public int width;
    }

    #region STATICS
    public static int GameMode; // TODO(#4): 1 solo, 2 zen / challenge
    public static BoardSize boardSize; // TODO(#4)
    public static bool startedOnLastTier; // TODO(#4)
    public static bool IsMultiplayer; // TODO(#9)
    public static bool onChallenge; // TODO(#5)
    public static ChallengeType curChallengeType; // TODO(#5)
    public static bool deadlyMode; // TODO(#5)
    public static bool OnContinuePanel; // TODO(#6)
    #endregion

    #region ROUND (#4)
    public bool GameHasStarted; // TODO(#4)
    public bool IgnoreDeath; // TODO(#4)
    public int BestWord; // TODO(#4)
    public string BestWordTxt; // TODO(#4)
    public TextMeshProUGUI gameScore; // TODO(#4)
    public TilesController TilesC; // TODO(#4)
    public GameObject MagnetOnGame; // TODO(#4)
    public int NumOfBig, NumOfBombs, NumOfGhost, NumOfIce, NumOfMagnet, NumOfSpy, NumOfVocals; // TODO(#4)

    public void StartGame(GameObject badgePanel, bool noBadgePopup) { } // TODO(#4)
    public bool OnMidGame() { return false; } // TODO(#4)
    public bool OnGameOver() { return false; } // TODO(#4)
    public bool CanType() { return false; } // TODO(#4)
    public void OnMute(bool mute) { } // TODO(#4)
    public void SetTallModeCam(float size) { } // TODO(#4)
    public void ShakeCam(float time, float strength) { } // TODO(#4)
    public void SkillBarToBack() { } // TODO(#4)
    public void TierChangeAnimFinished() { } // TODO(#4)
    public Vector3 GetNewTilePosByIndex(int index) { return Vector3.zero; } // TODO(#4)
    public void SpawnExtra() { } // TODO(#4)
    public void AddDeathObj(GameObject tile) { } // TODO(#4)
    public void GameoverNOPause(bool isBig) { } // TODO(#4)
    public void LostHandle() { } // TODO(#4)
    public void DrumOnGameOver(bool start) { } // TODO(#4)
    public void CymbalSplash(int letters) { } // TODO(#4)
    public void AnimateSelectedTiles(int type) { } // TODO(#4)
    public float GetLetterVal(string letter) { return 0f; } // TODO(#4)
    public void GetSkill(int wordValue) { } // TODO(#4)
    public void StatsCount(int type) { } // TODO(#4)
    public void TrapTypedCount(int trap) { } // TODO(#4)
    public void UpdateDebugData(int type, int value) { } // TODO(#4)
    public void UpdateSpawnFromWordSent(int letters) { } // TODO(#4)
    public void ShowSpy() { } // TODO(#4)
    public void RemoveSparks() { } // TODO(#4)
    public bool BombBehavior(GameObject bomb) { return false; } // TODO(#4)
    public Image GetBombRadRef(Transform bomb) { return null; } // TODO(#4)
    public void ReleaseBombRadRef(Transform bomb) { } // TODO(#4)
    #endregion

    #region CHALLENGES AND TUTORIALS (#5)
    public bool onTrapTuto; // TODO(#5)
    public bool OnSkillbarTuto; // TODO(#5)
    public bool WillShowBadgeTutoPop; // TODO(#5)
    public bool RerollingBoard; // TODO(#5)
    public int PlayerProgress; // TODO(#5)
    public TextBlobScript Blob; // TODO(#5)
    public string wordForChallenge; // TODO(#5)
    public int pointsToWinChallenge; // TODO(#5)
    public List<int> posOfChallengeTraps; // TODO(#5)

    public bool OnWordChallenge() { return false; } // TODO(#5)
    public bool OnListChallenge() { return false; } // TODO(#5)
    public bool OnTrapChallenge() { return false; } // TODO(#5)
    public bool WordIsValidForChallenge(string word) { return false; } // TODO(#5)
    public void CheckChallengeWin(string word, bool timeOut, bool wrongWord) { } // TODO(#5)
    public void BoardRerollOutFinished() { } // TODO(#5)
    public void CheckSwipeAnimOnTuto(bool swiped) { } // TODO(#5)
    public void TrapOnTrapTutoDestroyed() { } // TODO(#5)
    public void TrapTutoInfoPanelDismissed() { } // TODO(#5)
    public void HideTutoRayBlocker() { } // TODO(#5)
    #endregion

    #region BADGES AND CONTINUE (#6)
    public bool DoneB, badgesAreSelectable; // TODO(#6)
    public bool StackBadge, BonusBadge, CreditBadge, HasDouble, HasQuad; // TODO(#6)
    public bool SaverOnGame, SaverPause, ShownRevive, Shielded, TankOut, WildOnWord; // TODO(#6)
    public GameObject DoubleB, TankB, PunchObj, Lucky, QuadB, BasketB, KnuckleObj, SaverBadge, PinballB, CutB; // TODO(#6)
    public string[] WildWords; // TODO(#6)
    public float KilledByBadges; // TODO(#6)
    public LayerMask BoomMask; // TODO(#6)

    public void PayToContinue() { } // TODO(#6)
    public void ContinueGame(int answer) { } // TODO(#6)
    public void ContinueAfterAd(bool watched) { } // TODO(#6)
    public void SaverBehavior(GameObject tile) { } // TODO(#6)
    public void CoinCandy(bool quad, int letters) { } // TODO(#6)
    public void GenerateWildWords(string start) { } // TODO(#6)
    public void AddToWords(string letter) { } // TODO(#6)
    public void ActivateTank(int type) { } // TODO(#6)
    public void TankFired(int type) { } // TODO(#6)
    public void BigBoomStart() { } // TODO(#6)
    public void LuckyCut() { } // TODO(#6)
    public void LuckySpawnLine() { } // TODO(#6)
    public void LuckyTrapSpawn(int trap) { } // TODO(#6)
    public Vector3 ReturnPosFromRand(int column) { return Vector3.zero; } // TODO(#6)
    #endregion

    #region VERSUS (#9)
    public BetController BetC; // TODO(#9)
    public int TrapsSent; // TODO(#9)

    public void MpSpawnTrap(int trap) { } // TODO(#9)
    public void MpSummonChance(float wordValue) { } // TODO(#9)
    public void WonMpGame(int opScore) { } // TODO(#9)
    public void GetWinnerScore(int opScore) { } // TODO(#9)
    #endregion
}
