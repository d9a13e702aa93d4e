using System;
using UnityEngine;

// The panel (ConsentPanelPrefab) that asks for privacy consent or for the storage permission.
public class WriteExternalRequestScript : MonoBehaviour
{
    public void SetAsConsentPanel(Action<bool> callback) { } // TODO(#13)
    public void SetExternalPermissionPanel(bool fromGame, bool hasPerms, Action<bool> callback) { } // TODO(#13)
}
