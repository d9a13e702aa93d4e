/*
 * Draws one tile of the opponent's mirrored board from a tile record. Status "1" uses the
 * pressed-letter sprite from the main camera's TilesetManager, and "2" to "8" use the special
 * sprites assigned in the inspector. Awake caches the renderer and the manager, so GetTileData
 * relies on Awake having already run. Any other status, including "0", leaves the current sprite
 * in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpTileScript : MonoBehaviour
{
    SpriteRenderer TileSprite;
    TilesetManager tilesetManager;
    int col, row, Ipos;

    public Sprite ghost, ice, bomb, bombed, magnet, big, sum;
    static Dictionary<string, int> statCodes;

    private void Awake()
    {
        TileSprite = GetComponent<SpriteRenderer>();
        tilesetManager = Camera.main.GetComponent<TilesetManager>();
    }

    public void GetTileData(BaikohTile Bt)
    {
        // The controller hides tiles that arrive with status "0", so a later non-empty record for
        // the same slot must show the tile again before drawing it.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        PutSprite(Bt.letter, Bt.stat);
    }

    private void PutSprite(string L, string S)
    {
        switch (S)
        {
            case "1":
                TileSprite.sprite = tilesetManager.GetPressedSprite(L);
                break;
            case "2":
                TileSprite.sprite = ghost;
                break;
            case "3":
                TileSprite.sprite = ice;
                break;
            case "4":
                TileSprite.sprite = bomb;
                break;
            case "5":
                TileSprite.sprite = bombed;
                break;
            case "6":
                TileSprite.sprite = magnet;
                break;
            case "7":
                TileSprite.sprite = big;
                break;
            case "8":
                TileSprite.sprite = sum;
                break;
        }
    }
}
