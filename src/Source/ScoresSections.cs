/*
 * Handles a tab or section button under the scores popup. A release counts only after a press on
 * the same button; it then calls the ScoresHandler on the main camera and locks every button for
 * 0.2 s.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoresSections : MonoBehaviour {
    private bool Pressed;
    /// <summary>
    /// Static, so the 0.2 s lockout after any release covers every instance.
    /// </summary>
    private static bool Pressable = false;
    private ScoresHandler ScoresH;
    public Image LowBar;
    public Sprite LastBar, BestBar;

    void Start(){
        Pressable = true;
        ScoresH = Camera.main.GetComponent<ScoresHandler>();
    }

    public void Press(){
        Pressed = true;
    }

    public void Release(int btn){
        if(Pressed && Pressable){
            switch(btn){
                case 1:
                    ScoresH.ChangeArea(1);
                    // Only tabs 1 and 2 change the low bar sprite; tab 3 and section button 4
                    // leave it as it is.
                    LowBar.sprite = LastBar;
                    break;
                case 2:
                    ScoresH.ChangeArea(2);
                    LowBar.sprite = BestBar;
                    break;
                case 3:
                    ScoresH.ChangeArea(3);
                    break;
                case 4:
                    ScoresH.ChangeSection(false);
                    break;
            }
            Pressable = false;
            Pressed = false;
            StartCoroutine(PressableAgain());
        }
    }

    public void Exit(){
        Pressed = false;
    }

    IEnumerator PressableAgain(){
        yield return new WaitForSeconds(0.2f);
        Pressable = true;
    }
}
