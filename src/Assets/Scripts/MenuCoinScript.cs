/*
 * Shows a coin that flips to a newly chosen tier. SetNewCoinTier collapses the coin's width.
 * SwapSprites then changes the coin and tier-number sprites and grows the coin back: full size and
 * white for tiers the player has reached, shrunk and gray for higher ones. CheckTierCoinIsVisible
 * snaps the scale to that target afterwards. The highest reached tier is read once in Start, so it
 * must be set before this object starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuCoinScript : MonoBehaviour, IPointerClickHandler
{
    public Image coinImg, TierNum;
    public Sprite GoldCoin, ZeroCoin, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12;
    public TextBlobScript TxtBlob;
    public AudioClip Touch;

    RectTransform coinRect, tierNumRect;
    Sprite SilverCoin;
    Vector3 shrinkedScale;
    int maxTier, selectedTier, tierChangeId;

    void Start()
    {
        // Read only here, so later tier gains are not reflected in coin tinting or clicks until
        // the object restarts.
        maxTier = DataControl.Instance.GetTier();
        coinRect = coinImg.GetComponent<RectTransform>();
        tierNumRect = TierNum.GetComponent<RectTransform>();
        // Overwrites whatever T1 held with the sprite the tier image starts with, and the starting
        // coin sprite becomes the silver coin.
        T1 = TierNum.sprite;
        SilverCoin = coinImg.sprite;
        shrinkedScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    //change coin img and tier sybmol accordning to new tier
    public void SetNewCoinTier(int newTier)
    {
        // tierChangeId holds either the collapse tween or the regrow tween. Cancelling it stops a
        // pending SwapSprites for the earlier tier, so only the latest tier is applied.
        if (LeanTween.isTweening(tierChangeId))
        {
            LeanTween.cancel(tierChangeId);
        }

        selectedTier = newTier;

        // Collapsing X to 0 over 0.09s makes the coin look edge-on, hiding the sprite swap.
        tierChangeId = LeanTween.scaleX(coinRect.gameObject, 0, 0.09f).setOnComplete(SwapSprites).id;
        AudioManager.Instance.AudioTouch();
    }

    //when the coin rotates hide, swap sprite
    void SwapSprites()
    {
        // Re-enabled each time because tier 0 hides it.
        TierNum.gameObject.SetActive(true);
        switch(selectedTier)
        {
            case 0:
                TierNum.gameObject.SetActive(false);
                coinImg.sprite = ZeroCoin;
                break;
            case 1:
                TierNum.sprite = T1;
                coinImg.sprite = SilverCoin;
                break;
            case 2:
                TierNum.sprite = T2;
                // Tiers 2 to 10 keep the current coin sprite and change only the number.
                break;
            case 3:
                TierNum.sprite = T3;
                break;
            case 4:
                TierNum.sprite = T4;
                break;
            case 5:
                TierNum.sprite = T5;
                break;
            case 6:
                TierNum.sprite = T6;
                break;
            case 7:
                TierNum.sprite = T7;
                break;
            case 8:
                TierNum.sprite = T8;
                break;
            case 9:
                TierNum.sprite = T9;
                break;
            case 10:
                TierNum.sprite = T10;
                break;
            case 11:
                TierNum.sprite = T11;
                coinImg.sprite = SilverCoin;
                break;
            case 12:
                TierNum.sprite = T12;
                coinImg.sprite = GoldCoin;
                break;
        }

        //check if the new tier is greater than player's merged tier, if it's greater, apply grayscale
        if (selectedTier > maxTier)
        {
            // scale sets all three axes, so this also restores X from 0. For example, tier 5 with
            // maxTier 3 regrows to 0.8 and turns gray.
            tierChangeId = LeanTween.scale(coinRect, shrinkedScale, 0.09f).setEase(LeanTweenType.easeOutCubic).setOnComplete(CheckTierCoinIsVisible).id;
            coinImg.color = Color.gray;
            
            if(selectedTier.Equals(12))
            {
                TierNum.color = DataControl.Instance.GoldCoinGrayColor;
            }
            else if(selectedTier > 0)
            {
                TierNum.color = DataControl.Instance.SilverCoinGrayColor;
            }
        }
        else
        {
            tierChangeId = LeanTween.scale(coinRect, Vector3.one, 0.09f).setEase(LeanTweenType.easeOutCubic).setOnComplete(CheckTierCoinIsVisible).id;
            coinImg.color = Color.white;

            if(selectedTier.Equals(12))
            {
                TierNum.color = DataControl.Instance.GoldCoinColor;
            }
            else if(selectedTier > 0)
            {
                TierNum.color = DataControl.Instance.SilverCoinColor;
            }
        }
    }

    void CheckTierCoinIsVisible()
    {
        // Repeats SwapSprites' choice of target scale so the coin never stays narrower than its
        // intended size.
        Vector3 min = selectedTier > maxTier ? shrinkedScale : Vector3.one;

        if (coinRect.localScale.x < min.x)
        {
            coinRect.localScale = min;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // With no tier reached yet (maxTier 0), clicks do nothing.
        if (maxTier > 0)
        {
            TxtBlob.BlobOn(0);
        }
    }
}
