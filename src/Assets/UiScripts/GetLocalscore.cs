/*
 * Sets the attached Text to the last or best score, chosen by the GameObject's name; any other
 * name leaves the text unchanged.
 */
using UnityEngine.UI;
using UnityEngine;

public class GetLocalscore : MonoBehaviour
{
    private void Start()
    {
        switch (gameObject.name)
        {
            case "LastLocalScore":
                var lastscore = DataControl.Instance.LastScore;
                // Concatenating with an empty string turns the numeric score into its text form.
                GetComponent<Text>().text = string.Concat(lastscore, string.Empty);
                break;
            case "BestLocalScore":
                var bestscore = DataControl.Instance.BestScore;
                GetComponent<Text>().text = string.Concat(bestscore, string.Empty);
                break;

        }
    }
}
