/*
 * Keeps an Inspector-editable test flag plus Android and iOS game ID strings.
 */
using UnityEngine;

public class UnityAdsInitializer : MonoBehaviour
{
	[SerializeField] private bool testMode;
	[SerializeField] private string androidGameId = "YOUR_ANDROID_GAME_ID";
	[SerializeField] private string iosGameId = "YOUR_IOS_GAME_ID";

	void Start()
	{
	}
}
