/*
 * Animates a loading icon while enabled by swapping its Image sprite every 0.3 s between the
 * sprite it started with and close.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresLoading : MonoBehaviour {
    Image MyImg;
    public Sprite close;
    Sprite open;

    bool bite = false; //timer's flipflop bool.

    void OnEnable(){
        InvokeRepeating("chomp", 0.3f, 0.3f);
    }

    void OnDisable(){
        CancelInvoke("chomp");
    }

    void chomp(){
        if(MyImg == null){
            MyImg = GetComponent<Image>();
            open = MyImg.sprite;
        }

        if(bite){
            MyImg.sprite = close;
        } else {
            MyImg.sprite = open;
        }
        bite = !bite;
    }
}
