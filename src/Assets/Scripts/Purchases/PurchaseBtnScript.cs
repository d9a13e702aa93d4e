using UnityEngine;

// A product button in the Store scene (children of StoreManager.MainPanel): its product, owned state and the
// Baikoins-bought animation.
public class PurchaseBtnScript : MonoBehaviour
{
    public StoreItemCode ButtonCode; // TODO(#7)

    public void InitBtn(StoreManager manager) { } // TODO(#7)
    public void SetAsOwned() { } // TODO(#7)
    public void ResetBtn() { } // TODO(#7)
    public void AnimBaikoinsBought(bool bought) { } // TODO(#7)
}
