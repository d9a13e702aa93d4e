using TMPro;
using UnityEngine;

// The versus bet before a match (game variations 2 and 4), on the game scene's main camera. When both players
// are ready CallBetPanel opens the panel; each may offer a bet up to what both can pay (sent as state 0, then 1
// for a change), take the opponent's offer (4, the final word: the offerer's BetAssertion), turn it down (-1:
// OppCanceledBet) or play without one (4 with 0). When the time runs out there is no bet. Then the game starts
// (badgeDoneButtonScript.DoneBet).
public class BetController : MonoBehaviour
{
    public bool Betting;
    public bool BetOn;
    public int AgreedBet;

    public GameObject BetPanel, OpOffer; // OpOffer: the opponent's offer, with the accept and decline buttons
    public TextMeshProUGUI MyBetTxt, OpBetTxt, TimeTxt;
    public badgeDoneButtonScript DoneBtn;

    const int Step = 10, BetTime = 15;
    int myBet, opBet = -1, maxBet, timeLeft;
    bool offered, done;

    // What leaving the match early costs.
    public int BettingVal()
    {
        return BetOn ? AgreedBet : 0;
    }

    public void CallBetPanel(int maxOpCoins, uint variation)
    {
        Betting = true;
        if (variation == 4) DoneBtn.HideBadgesPanel(false); // the badges are chosen: the bet comes next
        maxBet = Mathf.Min(variation == 4 ? GetComponent<BadgeManager>().PointsToSpend : DataControl.Instance.TotalScore, maxOpCoins);
        if (maxBet < Step)
        {
            Done(0);
            return;
        }
        myBet = Step;
        timeLeft = BetTime;
        BetPanel.SetActive(true);
        ShowBets();
        InvokeRepeating("CountDown", 1f, 1f);
    }

    // The + and - buttons; an offer made follows the change.
    public void ChangeBet(int steps)
    {
        if (done) return;
        myBet = Mathf.Clamp(myBet + steps * Step, Step, maxBet);
        ShowBets();
        if (offered) MultiplayerController.Instance.SendBetMessage(myBet, 1);
    }

    public void OfferBet()
    {
        if (done || offered) return;
        offered = true;
        MultiplayerController.Instance.SendBetMessage(myBet, 0);
    }

    public void AcceptOpBet()
    {
        if (done || opBet < 0) return;
        MultiplayerController.Instance.SendBetMessage(opBet, 4);
        Done(opBet);
    }

    public void DeclineOpBet()
    {
        if (done || opBet < 0) return;
        MultiplayerController.Instance.SendBetMessage(opBet, -1);
        opBet = -1;
        ShowBets();
    }

    public void NoBet()
    {
        if (done) return;
        MultiplayerController.Instance.SendBetMessage(0, 4);
        Done(0);
    }

    public void OppBetOffer(int bet)
    {
        if (done) return;
        opBet = Mathf.Min(bet, maxBet);
        ShowBets();
    }

    public void OpChangingBet(int bet)
    {
        OppBetOffer(bet);
    }

    public void BetAssertion(int bet)
    {
        if (!done) Done(bet);
    }

    public void OppCanceledBet()
    {
        offered = false;
    }

    void CountDown()
    {
        if (--timeLeft <= 0) Done(0);
        else ShowBets();
    }

    void ShowBets()
    {
        MyBetTxt.text = myBet.ToString();
        TimeTxt.text = timeLeft.ToString();
        OpOffer.SetActive(opBet >= 0);
        OpBetTxt.text = opBet.ToString();
    }

    void Done(int bet)
    {
        done = true;
        CancelInvoke("CountDown");
        AgreedBet = bet;
        BetOn = bet > 0;
        BetPanel.SetActive(false);
        DoneBtn.DoneBet(bet);
    }
}
