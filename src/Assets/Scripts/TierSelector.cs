/*
 * Sets the saved tier to T, resets PlayerSkill and saves.
 */
using UnityEngine;

public class TierSelector : MonoBehaviour 
{
	public void SetTier(int T)
	{
		DataControl.Instance.PlayerSkill = 0;
		DataControl.Instance.Tier = T;
		DataControl.Instance.SaveData();
	}
}
