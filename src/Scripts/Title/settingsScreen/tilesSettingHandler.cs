using UnityEngine;
using UnityEngine.UI;

// The tile-set picker in the settings scene, on its previous and next arrows (ThemePrev/ThemeNext). The tile
// shown (TilesetDragScript) slides out and the other tile slides in with the chosen set, kept in "tilemode"
// for TilesetManager to read next round.
public class tilesSettingHandler : MonoBehaviour
{
    public RectTransform ShownTile, OtherTile;
    public Sprite TileT1, TileT2; // a tile of each set: "tilemode" 1 is the t1 set, 0 the t2 set (TilesetManager)

    private Color Dark = new Color(0.1f, 0.1f, 0.1f);
    private float speed = .2f;

    void Start()
    {
        UpdateTheme(PlayerPrefs.GetInt("themeMode", 0));
    }

    public void PrepareToEnter()
    {
        LeanTween.cancel(ShownTile.gameObject);
        LeanTween.cancel(OtherTile.gameObject);
        ShownTile.GetComponent<Image>().sprite = ChosenTile();
        ShownTile.localPosition = Vector3.zero;
        OtherTile.localPosition = new Vector3(1100, 0, 0);
    }

    public void PrepareToExit()
    {
        if (LeanTween.isTweening(OtherTile.gameObject))
        {
            LeanTween.cancel(ShownTile.gameObject);
            LeanTween.cancel(OtherTile.gameObject);
            SlideDone();
        }
        PlayerPrefs.Save();
    }

    public void OnNext()
    {
        Slide(1);
    }

    public void OnPrev()
    {
        Slide(-1);
    }

    public void UpdateTheme(int theme)
    {
        GetComponent<Text>().color = theme == 0 ? Color.white : Dark;
    }

    void Slide(int dir)
    {
        if (LeanTween.isTweening(OtherTile.gameObject))
            return;

        PlayerPrefs.SetInt("tilemode", PlayerPrefs.GetInt("tilemode", 0) == 1 ? 0 : 1);
        AudioManager.Instance.AudioTouch();

        OtherTile.GetComponent<Image>().sprite = ChosenTile();
        OtherTile.localPosition = new Vector3(1100 * dir, 0, 0);
        LeanTween.moveLocalX(ShownTile.gameObject, -1100 * dir, speed).setEase(LeanTweenType.easeOutQuad);
        LeanTween.moveLocalX(OtherTile.gameObject, 0, speed).setEase(LeanTweenType.easeOutQuad).setOnComplete(SlideDone);
    }

    Sprite ChosenTile()
    {
        return PlayerPrefs.GetInt("tilemode", 0) == 1 ? TileT1 : TileT2;
    }

    void SlideDone()
    {
        ShownTile.GetComponent<Image>().sprite = ChosenTile();
        ShownTile.localPosition = Vector3.zero;
        OtherTile.localPosition = new Vector3(1100, 0, 0);
    }
}
