/*
 * Once InitBtn has stored the StoreManager and chosen what the button shows, presses go to that
 * manager with the button's code. InitBtn first resets to the localized price and an enabled
 * button, then marks the product owned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// A product button in the Store scene (children of StoreManager.MainPanel): its product, its price or owned
// state, the buy and info presses, and the Baikoins-bought animation.
public class PurchaseBtnScript : MonoBehaviour
{
    public StoreItemCode ButtonCode;
    public Button BuyBtn;
    public TextMeshProUGUI PriceTxt;
    public Image Icon;

    /// <summary>
    /// Set only in InitBtn, so BuyPressed and InfoPressed need InitBtn to have run.
    /// </summary>
    private StoreManager Manager;

    public void InitBtn(StoreManager manager){
        Manager = manager;
        // Resetting first clears an earlier owned state when the checks below no longer hold.
        ResetBtn ();
        switch (ButtonCode) {
        case StoreItemCode.SPECIAL_REMOVEADS:
            if (AppodealManager.instance.UserIsPremium ())
                SetAsOwned ();
            break;
        case StoreItemCode.SUBSCRIPTION_MONTH:
            // An unlimited subscription also counts as owning the monthly one.
            if (DataControl.Instance.userHasActiveSubscription || DataControl.Instance.userHasUnlimitedSubscription)
                SetAsOwned ();
            break;
        case StoreItemCode.SUBSCRIPTION_UNLIMITED:
            if (DataControl.Instance.userHasUnlimitedSubscription)
                SetAsOwned ();
            break;
        default:
            // Any other code is taken as a badge number, its enum value passed to OwnedBadge.
            if (DataControl.Instance.OwnedBadge ((int)ButtonCode))
                SetAsOwned ();
            break;
        }
    }
    public void BuyPressed(){
        Manager.BuyBtnPressed (ButtonCode);
    }
    public void InfoPressed(){
        Manager.ShowMoreInfo (ButtonCode, Icon.sprite);
    }
    public void SetAsOwned(){
        PriceTxt.text = LangManager.instance.GetText ("OwnedCaps");
        BuyBtn.interactable = false;
    }
    public void ResetBtn(){
        // The price is looked up by the enum member's name.
        PriceTxt.text = PurchaseManager.instance.GetLocalizedPrice (ButtonCode.ToString ());
        BuyBtn.interactable = true;
    }
    /// <summary>
    /// With false nothing happens; with true the button grows to 1.2 times its size and back.
    /// </summary>
    public void AnimBaikoinsBought(bool bought){
        if (bought)
            LeanTween.scale (gameObject, new Vector3 (1.2f, 1.2f, 1.2f), 0.2f).setEase (LeanTweenType.easeOutQuad).setRepeat (2).setLoopPingPong ();
    }
}
