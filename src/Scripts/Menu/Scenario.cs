// Build indices of the scenes the tutorial goes to (TutorialControl.EndTutorial).
public enum Scenario
{
    MENU = 1, // titlescreen
    SOLO = 6  // singleplayerGame
}
