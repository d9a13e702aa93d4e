using System;
using UnityEngine;

// The cloud-save conflict canvas (Resources/CloudCanvas): the two saves side by side, the player picks one.
public class CloudSelect : MonoBehaviour
{
    public static bool CloudCanvasOut; // TODO(#11)

    public void SetCloudSelectPanel(DateTime deviceTime, DateTime cloudTime, int deviceTier, int cloudTier, int deviceCoins, int cloudCoins, Action<int> callback) { } // TODO(#11)
}
