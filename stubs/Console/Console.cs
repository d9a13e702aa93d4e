// Stand-in for the developer console asset (global class Console), which callers check with
// `Console.instance != null` to keep analytics quiet while a developer console exists. No scene here
// holds one, so instance stays null.
// Note: this global type hides System.Console in code that references Stubs; write System.Console there.
using UnityEngine;

public class Console : MonoBehaviour
{
    public static Console instance;
}
