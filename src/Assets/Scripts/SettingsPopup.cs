/*
 * Sizes and themes the settings popup panel. Its static IsOut flag is shared state: the settings
 * button sets it when the popup opens and the blocker clears it when the popup closes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopup : MonoBehaviour
{
    public static bool IsOut;
    public Sprite ClearPop;
    public Sprite Pop;
    private Color Dark = new Color(0.1f, 0.1f, 0.1f);
    public RectTransform dismissBtn;
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Desc;
    public TextMeshProUGUI Btn;

    // Use this for initialization
    private void Start()
    {
        // On tall screens the panel width and the dismiss button's x offset come from
        // AspectNormalized, while the height of 684 and the y offset of -230 stay fixed.
        if (DataControl.Instance.IsTallRatio())
        {
            GetComponent<RectTransform>().sizeDelta = new Vector2(DataControl.Instance.AspectNormalized(910f, 933f), 684f);

            dismissBtn.anchoredPosition = new Vector2(-DataControl.Instance.AspectNormalized(375f, 418f), -230f);
        }
    }

    /// <summary>
    /// Only 0 and 1 are handled; any other value leaves the sprite and text colors unchanged.
    /// </summary>
    public void UpdateTheme(int T)
    {
        if (T == 0)
        {
            GetComponent<Image>().sprite = Pop;
            Title.color = Color.white;
            Desc.color = Color.white;
            Btn.color = Color.white;
        }
        else if (T == 1)
        {
            GetComponent<Image>().sprite = ClearPop;
            Title.color = Dark;
            Desc.color = Dark;
            Btn.color = Dark;
        }
    }
}
