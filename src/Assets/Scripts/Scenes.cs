// Build indices of the scenes compared with DataControl.GetCurSceneIndex() (InvitationBarScript).
public enum Scenes
{
    Versus = 2 // multiplayerSelect
}
