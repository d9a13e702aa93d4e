/*
 * At startup, reads the saved themeMode preference and sets Panel to the Dark sprite for 0 (the
 * default) or Clear for 1; any other value leaves Panel unchanged.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class skyboxColor : MonoBehaviour
{
    int theme;

    public Sprite Dark;
    public Sprite Clear;
    public SpriteRenderer Panel;

    void Start()
    {
        theme = PlayerPrefs.GetInt("themeMode", 0);

        switch (theme)
        {
            case 0:
                Panel.sprite = Dark;
                break;

            case 1:
                Panel.sprite = Clear;
                break;
        }
    }
}
