/*
 * Shows the application version string in this object's TextMeshPro text on start.
 */
using UnityEngine;

public class VerOnMain : MonoBehaviour
{
	private TMPro.TextMeshProUGUI T;

	void Start()
	{
		T = gameObject.GetComponent<TMPro.TextMeshProUGUI>();
		T.text = Application.version;
	}
}
