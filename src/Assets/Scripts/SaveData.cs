/*
 * Exposes DataControl.Instance.SaveData as a public method on a component.
 */
using UnityEngine;

public class SaveData : MonoBehaviour
{
    public void SaveDataa()
    {
        DataControl.Instance.SaveData();
    }
}
