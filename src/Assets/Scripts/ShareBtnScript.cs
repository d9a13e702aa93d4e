/*
 * Swaps a button image between the Press and UnPress sprites. Down shows the pressed sprite, Up
 * restores the released sprite only after a Down, and Exit restores it unconditionally.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareBtnScript : MonoBehaviour
{
    private bool pressed;
    public Sprite Press;
    public Sprite UnPress;
    public int Sharetype;
    private Image Cimage;
    // Use this for initialization
    private void Start()
    {
        // Cached in Start, so Down, Up and Exit rely on Start having run.
        Cimage = GetComponent<Image>();
    }

    public void Down()
    {
        pressed = true;
        Cimage.sprite = Press;
    }

    public void Up()
    {
        if (pressed)
        {
            pressed = false;
            Cimage.sprite = UnPress;
        }
    }

    public void Exit()
    {
        pressed = false;
        Cimage.sprite = UnPress;
    }
}
