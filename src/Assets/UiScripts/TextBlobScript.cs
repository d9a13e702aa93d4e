using UnityEngine;

// The speech bubble: BlobOn(state) shows it for a state (0 tier coin, 1 use the badge, 2 destroy the trap, 4 badge slot hint), ForceHide() takes it
// away, PopScale() bumps it when the player does what the bubble says not to.
public class TextBlobScript : MonoBehaviour
{
    private int BlobState = -1;

    public void BlobOn(int state)
    {
        LeanTween.cancel(gameObject);
        if (BlobState < 0)
        {
            transform.localScale = Vector3.zero;
            gameObject.SetActive(true);
        }
        BlobState = state;
        LeanTween.scale(gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutBack);
    }

    public void ForceHide()
    {
        LeanTween.cancel(gameObject);
        BlobState = -1;
        gameObject.SetActive(false);
    }

    public int GetBlobState()
    {
        return BlobState;
    }

    public void PopScale()
    {
        if (BlobState < 0)
            return;
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.one;
        LeanTween.scale(gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.1f).setEase(LeanTweenType.easeInOutQuad).setRepeat(2).setLoopPingPong();
    }
}
