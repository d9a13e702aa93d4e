/*
 * Fades this button out when it is released after a press, then destroys the assigned tutorial
 * panel; Exit cancels the pending press.
 */
using UnityEngine;

public class SkipTutorial : MonoBehaviour
{
    private bool press;
    public GameObject TutPanel;

    public void Pressed()
    {
        press = true;
    }

    public void UnPressed()
    {
        if (press)
        {
            LeanTween.alpha(gameObject, 0.0f, 0.8f).setOnComplete(DestoryTut);
        }
    }

    public void Exit()
    {
        press = false;
    }

    private void DestoryTut()
    {
        Destroy(TutPanel);
    }
}
