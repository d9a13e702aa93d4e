/*
 * Provides one public method, ShowSaves, whose body contains no statements.
 */
using UnityEngine;

public class ShowSavegames : MonoBehaviour
{
    public void ShowSaves()
    {
    }
}
