using UnityEngine;

// The device's back key, one in each scene. It hands the key to the scene's own back handler; Blocked is set
// while a scene change or the game-over panel is under way (MainMenuHandler, LostHandler) and cleared by
// TitleTouch when the scene stays, and by every scene's start.
public class AndroidBackBtn : MonoBehaviour
{
    public static bool Blocked;
    public backButtonScript GameBackBtn; // singleplayerGame: the pause menu's back button (its Mot is the pause toggle)

    void Start()
    {
        Blocked = false;
    }

    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape) || Blocked)
            return;

        int scene = DataControl.Instance.GetCurSceneIndex();
        if (scene.Equals(1))
        {
            Camera.main.GetComponent<MainMenuHandler>().BackOnMainMenu(true);
        }
        else if (scene.Equals(2) || scene.Equals(3) || scene.Equals(4) || scene.Equals(5) || scene.Equals(9))
        {
            Blocked = true;
            persistentTitle.Instance.GetComponentInChildren<TitleTouch>().OutFromAndroidBackBtn();
        }
        else if (scene.Equals(6) && !gameConstructor.OnContinuePanel) // the last-chance panel answers with its own buttons
        {
            gameConstructor gameC = Camera.main.GetComponent<gameConstructor>();
            if (gameC.OnGameOver() || !gameC.GameHasStarted)
            {
                if (!LostHandler.ReadyToGo)
                    return;
                Blocked = true;
                GameBackBtn.BackFromAndroidBtn(gameC.OnGameOver());
            }
            else
            {
                GameBackBtn.Mot.AndroidBtnPause();
            }
        }
    }
}
