// How far a versus match got when it ended (MultiplayerController.SendMatchFinishedLogData logs its name).
public enum MatchProgression
{
    atHandshake,
    onBetPanel,
    onBadgesPanel,
    iLeftMidMatch,
    opponentLeftMidMatch,
    iLostConnection,
    opponentLostConnection,
    onGameOver
}
