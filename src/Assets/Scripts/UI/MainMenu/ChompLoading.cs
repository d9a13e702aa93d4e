using UnityEngine;

// The loading screen MainMenuHandler puts up before it loads the game scene (mode 1 solo, 2 zen / challenge):
// Chomp chews until the game scene replaces the menu.
public class ChompLoading : MonoBehaviour
{
    public GameObject Chomp;

    public void StartLoad(int mode)
    {
        gameObject.SetActive(true);
        LeanTween.scale(Chomp, new Vector3(1f, 0.8f, 1f), 0.15f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong();
    }
}
