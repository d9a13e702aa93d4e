/*
 * Provides one public method, PullLeaderboards, whose body contains no statements.
 */
using UnityEngine;

public class ShowLeaderboardController : MonoBehaviour
{
    public void PullLeaderboards()
    {
    }
}
