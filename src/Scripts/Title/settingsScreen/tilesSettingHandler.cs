using UnityEngine;

// The tile-set picker in the settings scene.
public class tilesSettingHandler : MonoBehaviour
{
    public void PrepareToEnter() { } // TODO(#13)
    public void PrepareToExit() { } // TODO(#13)
    public void OnNext() { } // TODO(#13)
    public void OnPrev() { } // TODO(#13)
    public void UpdateTheme(int theme) { } // TODO(#13)
}
