// Stand-in for the developer console asset (global class Console) that the game checks with
// `Console.instance != null` (DataControl.cs:2016, 2022) to keep analytics quiet while a developer console
// exists. A Console component sets instance when it wakes; no scene of the game adds one, so it stays null.
// Note: this global type hides System.Console in code that references Stubs; write System.Console there.
using UnityEngine;

public class Console : MonoBehaviour
{
    public static Console instance;

    void Awake()
    {
        instance = this;
    }
}
