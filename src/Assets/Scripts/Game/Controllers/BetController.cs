using UnityEngine;

// The versus bet panel before a match, on the game scene's main camera.
public class BetController : MonoBehaviour
{
    public bool Betting; // TODO(#9)
    public bool BetOn; // TODO(#9)
    public int AgreedBet; // TODO(#9)

    public int BettingVal() { return 0; } // TODO(#9)
    public void CallBetPanel(int maxOpCoins, uint variation) { } // TODO(#9)
    public void OppBetOffer(int bet) { } // TODO(#9)
    public void OpChangingBet(int bet) { } // TODO(#9)
    public void BetAssertion(int bet) { } // TODO(#9)
    public void OppCanceledBet() { } // TODO(#9)
}
