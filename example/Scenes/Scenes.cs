// The build settings: each scene the game loads, by build index and name, with its builder.
using UnityEngine;

namespace Baikoh.Example
{
    static class Scenes
    {
        public static void Register()
        {
            // Ten scenes are registered here, with build indices 0 through 9, each with its name
            // and the static Build method for that scene. The names are kept exactly as written,
            // mixed case included ("Tutorial", "VsTutorial", "Store"), so a lookup by name must
            // match them letter for letter.
            EngineHost.RegisterScene(0, "boot", Boot.Build);
            EngineHost.RegisterScene(1, "titlescreen", Titlescreen.Build);
            EngineHost.RegisterScene(2, "multiplayerSelect", MultiplayerSelect.Build);
            EngineHost.RegisterScene(3, "scores", Scores.Build);
            EngineHost.RegisterScene(4, "settings", Settings.Build);
            EngineHost.RegisterScene(5, "about", About.Build);
            EngineHost.RegisterScene(6, "singleplayerGame", SingleplayerGame.Build);
            EngineHost.RegisterScene(7, "Tutorial", Tutorial.Build);
            EngineHost.RegisterScene(8, "VsTutorial", VsTutorial.Build);
            EngineHost.RegisterScene(9, "Store", Store.Build);
            // Besides the scenes, one resource is registered under the name "CloudCanvas", taken
            // from Prefabs.
            EngineHost.RegisterResource("CloudCanvas", Prefabs.CloudCanvas);
        }
    }
}
