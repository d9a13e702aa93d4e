// Scene 5, "about": the camera, the banner and a text, so that the scene loads and the title can go back.
using UnityEngine;

namespace Baikoh.Example
{
    // Scene 5, "about": loaded by name in MainMenuHandler.ChangeSceneCo, but no button sets ToScene to ABOUT
    // (the About button opens the in-menu page), so it is never reached. The title keeps itself here.
    static class About
    {
        public static void Build()
        {
            Camera cam = B.Cam();
            B.BackKey();
            RectTransform c = B.Canvas();
            B.Banner(cam, c, "A B O U T");
            B.Txt("AboutTxt", c, "BAIKOH\nA word game by BraviTia.");
        }
    }
}
