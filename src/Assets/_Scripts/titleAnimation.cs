/*
 * Drops each title piece to local y 0 with a bouncing ease, after a delay chosen from its object
 * name. AnimateOut sends the pieces back up, and selectTitleTheme swaps the sprite for themes 2
 * and 3.
 */
using UnityEngine;

public class titleAnimation : MonoBehaviour {

    public Sprite theme01;
    public Sprite theme02;
    public Sprite theme03;

    float timeOrder;

    // Use this for initialization
    void Start () {

		// title05 gets the shortest delay (0.1 s) and lands first, while the others follow from
		// 0.4 s to 0.8 s. Any unlisted name keeps a delay of 0.
		switch (transform.gameObject.name)
		{

		case "title01":
			timeOrder = 0.4f;
			break;
		case "title02":
			timeOrder = 0.5f;
			break;
		case "title03":
			timeOrder = 0.6f;
			break;
		case "title04":
			timeOrder = 0.7f;
			break;
		case "title05":
			timeOrder = 0.1f;
			break;
		case "title06":
			timeOrder = 0.8f;
			break;
		}

		LeanTween.moveLocalY(gameObject, 0f, 0.8f).setEase(LeanTweenType.easeOutBounce).setDelay(timeOrder);

	}

	public void AnimIn()
	{
		LeanTween.moveLocalY(gameObject, 0f, 0.8f).setEase(LeanTweenType.easeOutBounce).setDelay(timeOrder);
	}

	public void AnimateOut()
	{

		// Reverses the order: title05 leaves last after 0.5 s, while the others leave after
		// timeOrder - 0.4, from 0 s for title01 to 0.4 s for title06.
		if (transform.gameObject.name == "title05")
		{
			LeanTween.moveY(gameObject, 5.53f, 0.4f).setEase(LeanTweenType.easeInCirc).setDelay(timeOrder + 0.4f);
		}
		else
		{
			LeanTween.moveY(gameObject, 5.53f, 0.4f).setEase(LeanTweenType.easeInCirc).setDelay(timeOrder - 0.4f);
		}

	}

    public void selectTitleTheme(int theme) {

        // Only 2 and 3 change the sprite; any other value keeps whichever sprite is currently set.
        switch (theme) {

            //0 is the dark theme, so we keep the default sprite

            case 2:
                gameObject.GetComponent<SpriteRenderer>().sprite = theme02;
                break;

            case 3:
                gameObject.GetComponent<SpriteRenderer>().sprite = theme03;
                break;

        }


    }
}
