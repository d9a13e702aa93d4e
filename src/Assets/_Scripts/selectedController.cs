/*
 * Keeps a row of letter tiles in step with the static touchController.wordFormed list and shows
 * the score text. rePositionSelecteds trims, renames and instantiates tiles from the
 * selectedDefault template. Each tile is named after its letter, so PutSprite runs only when a
 * slot's letter changes, and rows longer than eight are respaced by resizeSelecteds.
 * ResetTypingZone destroys the row and clears the shared word lists. The score methods write
 * scoreText and run LeanTween pulses, and shakeSelecteds starts one ShakeCo per tile, guarded by
 * the shared Shaking flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class selectedController : MonoBehaviour {

	//Class that sets and manages the word display

	//letters images
	public Sprite aS, bS, cS, dS, eS, fS, gS, hS, iS, jS, kS, lS, mS, nS, nnS, oS, pS, qS, rS, sS, tS, uS, vS, wS, xS, yS, zS, äS, öS, üS, ßS, çS;
    public Sprite WildS, Ru_А, Ru_Б, Ru_В, Ru_Г, Ru_Д, Ru_Е, Ru_Ж, Ru_З, Ru_И, Ru_Й, Ru_К, Ru_Л, Ru_М, Ru_Н, Ru_О, Ru_П, Ru_Р, Ru_С, Ru_Т, Ru_У;
    public Sprite Ru_Ф, Ru_Х, Ru_Ц, Ru_Ч, Ru_Ш, Ru_Щ, Ru_Ъ, Ru_Ы, Ru_Ь, Ru_Э, Ru_Ю, Ru_Я, Ru_Ё;

	//Text for score
	public Text scoreText, PlusPoints;

	//Templates
	public GameObject selectedDefault;
    private float parentObjSize;

	//Temp objects
    GameObject tempSelectedObject;

    private string word;
    private float spaceBetweenTiles;
    private gameConstructor GameC;

    /// <summary>
    /// Shared z for every tile position, both the fixed slots and the resized ones.
    /// </summary>
    private const float zIn = -2.1f;

	//Create a list for hold the played letters
	public List<GameObject> selectedObjectsList = new List<GameObject>();

	/// <summary>
	/// Nine fixed slots, 0.52 apart from x -2.44 to 1.72 at y -3.75, returned by selectPosition for
	/// indices 0 to 8.
	/// </summary>
	private Vector3 selectedPos01 = new Vector3(-2.44f, -3.75f, zIn); //-2.44f
	private Vector3 selectedPos02 = new Vector3(-1.92f, -3.75f, zIn); //-1.92f
	private Vector3 selectedPos03 = new Vector3(-1.4f, -3.75f, zIn); //-1.4f
	private Vector3 selectedPos04 = new Vector3(-0.88f, -3.75f, zIn); //-0.88f
	private Vector3 selectedPos05 = new Vector3(-0.36f, -3.75f, zIn); //-0.36f
	private Vector3 selectedPos06 = new Vector3(0.16f, -3.75f, zIn); //0.16f
	private Vector3 selectedPos07 = new Vector3(0.68f, -3.75f, zIn); //0.68f
	private Vector3 selectedPos08 = new Vector3(1.2f, -3.75f, zIn); //1.2f
	private Vector3 selectedPos09 = new Vector3(1.72f, -3.75f, zIn); //1.72f

    /// <summary>
    /// True while a batch of shake coroutines is running; any ShakeCo started while it is set exits
    /// at once.
    /// </summary>
    private bool Shaking;

    private bool tallMode;

    //============<<< UPDATE FUNCTIONS >>>============

    void Awake() {
        // Read once here; updateScore uses it to choose the target height of the +points text.
        tallMode = DataControl.Instance.IsTallRatio();
        // Expects a gameConstructor on the main camera, whose pointsToWinChallenge is read by
        // UpdateChallengeScore.
        GameC = Camera.main.GetComponent<gameConstructor>();
    }

    void Start () {
    }

	//Positions each available selected to be animated below the row
	public void rePositionSelecteds(bool Add)
	{

		//We start by bringing down any tile that is below the current word count
		//then instantiating or switching the sprite of the current letters

		//1st, remove any leftover letters

		if (!Add) {
			// Walks from the end so RemoveAt never shifts an index still to be visited. Each tile
			// is first moved back to its fixed slot, which undoes any resizeSelecteds spread;
			// indices past 8 get the zero vector from selectPosition.
			for (int i = selectedObjectsList.Count; i > 0; i--) {
                selectedObjectsList [i - 1].transform.localPosition = selectPosition (i - 1);

				// Removes tiles at or past index wordFormed.Count - 1. With a 3-letter word and 5
				// tiles, indices 4, 3 and 2 are removed, and the loop below builds index 2 again.
				// An empty word empties the list.
				if (touchController.wordFormed.Count <= i ) {
					Destroy (selectedObjectsList [i - 1]);
					selectedObjectsList.RemoveAt (i - 1);
				} 
			}
		}


		
		// Reuses the tile at the same index when one exists, else appends a new one. When Add is
		// true nothing was trimmed, so existing tiles are only renamed and new letters appended.
		for (int i = 0; i < touchController.wordFormed.Count; i++) {

			word = touchController.wordFormed[i];

            if (selectedObjectsList.Count > i && selectedObjectsList[i] != null) {
                //if the letters dont match the name, update them
                if (!selectedObjectsList [i].name.Equals (word)) {
                    selectedObjectsList[i].name = word;
                    PutSprite(word, selectedObjectsList[i]);
                }

            } else {    //else, instance a new one
                // New tiles start at their fixed slot; index 9 and above start at the origin until
                // resizeSelecteds moves them.
                tempSelectedObject = Instantiate (selectedDefault, selectPosition (i), Quaternion.identity) ;
                tempSelectedObject.name = word;
                selectedObjectsList.Add(tempSelectedObject);
                PutSprite(word, tempSelectedObject);
            }
		}

		// A nine-tile row also goes through the resize, which puts it on the same x values as the
		// fixed slots.
		if (selectedObjectsList.Count > 8) {
            resizeSelecteds();
		}
	}

	//Hides all selecteds
	public void ResetTypingZone() {

        //Destroy all selected objects and clean the list
        for (int i = 0; i < selectedObjectsList.Count; i++) {
			// Unity's Destroy takes effect later in the frame, so the list can be cleared straight
			// after.
			Destroy(selectedObjectsList [i]) ;
		}

		selectedObjectsList.Clear();
		// wordFormed and wordFormedObjects are static lists on touchController, so this also
		// clears the word state that other code reads.
		touchController.wordFormed.Clear();
		touchController.wordFormedObjects.Clear();

	}

    //Set letter positions, maxLetters = 9!
    Vector3 selectPosition (int pos) {

		// Maps a row index to its fixed slot; any index outside 0 to 8 falls through the switch
		// and returns (0, 0, 0).
		Vector3 returnPos = new Vector3();

		switch (pos) {

		case 0:
			returnPos = selectedPos01;
			break;

		case 1:
			returnPos = selectedPos02;
			break;

		case 2:
			returnPos = selectedPos03;
			break;

		case 3:
			returnPos = selectedPos04;
			break;

		case 4:
			returnPos = selectedPos05;
			break;

		case 5:
			returnPos = selectedPos06;
			break;

		case 6:
			returnPos = selectedPos07;
			break;

		case 7:
			returnPos = selectedPos08;
			break;

		case 8:
			returnPos = selectedPos09;
			break;

		}

		return returnPos;

	}

    //This function resizes and reposition the letters in the selecteds zone according to its amount in the screen
    void resizeSelecteds() {

        for (int i = 0; i < selectedObjectsList.Count; i++) {

            // Spreads the tiles evenly so the last one always lands at x 1.72, using x = 4.68 /
            // count * (i + 1) - 2.96. With 9 tiles the step is 0.52 and the first tile sits at
            // -2.44; with 12 tiles the step is 0.39, giving -2.57 to 1.72.
            spaceBetweenTiles = 4.68f / selectedObjectsList.Count;
            spaceBetweenTiles *= (i + 1);
            spaceBetweenTiles -= 2.96f;
            // Sets world position, whereas rePositionSelecteds and ShakeCo work in localPosition.
            selectedObjectsList[i].transform.position = new Vector3(spaceBetweenTiles, -3.75f, zIn);
        }

    }


    //============<<< POINTS FUNCTIONS >>>============


    //Score update (amount of letters and sprites should update elsewhere!)
    public void updateScore(string newScore, int Plus, bool P) {

        // newScore is shown exactly as passed. The pulse scales the text to 1.2 over 0.1 s, then
        // ScaleBack returns it to 1.
        scoreText.text = newScore;

        LeanTween.scale(scoreText.rectTransform, new Vector3(1.2f, 1.2f, 1f), 0.1f).setOnComplete(ScaleBack);

        // When P is true, the +Plus label slides to y -710 over 0.5 s (or to an aspect-based value
        // in tall mode), and PlusBack then carries it on. Both tweens ignore time scale.
        if (P) {

            PlusPoints.text = "+" + Plus;
            LeanTween.moveLocalY(PlusPoints.gameObject, tallMode ? -DataControl.Instance.AspectNormalized(670, 710) : -710f,
                0.5f).setEase(LeanTweenType.easeOutCirc).setOnComplete(PlusBack).setIgnoreTimeScale(true);

        }

    }

    public void UpdateChallengeScore() {
        // Shows progress as score over target, for example 40/100.
        scoreText.text = touchController.score + "/" + GameC.pointsToWinChallenge;
    }

    public void UpdateWordListChallengeScore(int typed, int total) {
        scoreText.text = typed + "/" + total;
    }

    public void UpdateTrapChallengeScore(int boards) {
        scoreText.text = boards.ToString();
    }

    public void UpdateScoreNoAnim() {
        scoreText.text = touchController.score.ToString();
    }

    public void ShowOpScore() {
        scoreText.text = MultiplayerController.Instance.curOpScore.ToString();
    }

    //Score animation
    void ScaleBack()
    {

        LeanTween.scale(scoreText.rectTransform, new Vector3(1f, 1f, 1f), 0.1f);

    }

    void PlusBack() {
        // Second leg of the +points animation: eases in to y -1150 over 0.4 s, ignoring time
        // scale.
        LeanTween.moveLocalY(PlusPoints.gameObject, -1150f, 0.4f).setEase(LeanTweenType.easeInCirc).setIgnoreTimeScale(true);
    }


    //============<<< UI FUNCTIONS >>>============


    //Shake effect when word is invalid, or no more bonus tiles
    public void shakeSelecteds()
    {

        // An empty row has nothing to shake and leaves Shaking untouched.
        if (selectedObjectsList.Count < 1)
        {
            return;
        }

        for (int i = 0; i < selectedObjectsList.Count; i++)
        {
            // A coroutine started this way runs up to its first yield immediately, so each ShakeCo
            // here still sees Shaking as false and starts. Setting the flag only after the loop
            // lets this batch run while blocking the next one.
            StartCoroutine("ShakeCo", selectedObjectsList[i]);
        }

        Shaking = true;

    }

    //Bonus character selecteds shake effect
    IEnumerator ShakeCo(GameObject G) {

        // Calls made while a batch is already shaking end here without moving the tile.
        if (Shaking)
        {
            yield break;
        }

        float elapsed = 0.0f;
        float duration = 0.2f;
        float magnitude = 0.05f;

        Vector3 originalPos = G.transform.localPosition;

        // elapsed grows by a fixed 0.015 per step rather than by real time, so the loop always
        // runs 14 steps, with a 0.03 s WaitForRealTime between them.
        while (elapsed < duration) {

            elapsed += 0.015f;

            float percentComplete = elapsed / duration;
            // damper stays at 1 up to 75% progress, then falls linearly to 0 at 100%. At 90% it is
            // 1 - (3.6 - 3) = 0.4, so offsets shrink to at most ±0.02.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;

            x *= magnitude * damper;
            y *= magnitude * damper;

            // The tile can be destroyed mid-shake by trimming or ResetTypingZone, so every access
            // is guarded.
            if (G)
            {
                G.transform.localPosition = new Vector3(originalPos.x + x, originalPos.y + y, originalPos.z);

            }

            yield return CoroutineUtilities.WaitForRealTime(0.03f);

        }

        if (G)
        {
            G.transform.localPosition = originalPos;
        }

        // The first coroutine of a batch to finish clears the flag for the whole batch.
        Shaking = false;

    }

    //////////// updates the displayed letter sprites for each object name

	private void PutSprite(string word, GameObject Obj)
	{
		// Sets the sprite for a one-character letter string; W gives the wild sprite. Any unlisted
		// string leaves the current sprite in place.
		switch (word) {

		case "a":
			Obj.GetComponent<SpriteRenderer>().sprite = aS;  
			break;

		case "b":
			Obj.GetComponent<SpriteRenderer>().sprite = bS;  
			break;
		
		case "c":
			Obj.GetComponent<SpriteRenderer>().sprite = cS;  
			break;

		case "d":
			Obj.GetComponent<SpriteRenderer>().sprite = dS;  
			break;

		case "e":
			Obj.GetComponent<SpriteRenderer>().sprite = eS;  
			break;

		case "f":
			Obj.GetComponent<SpriteRenderer>().sprite = fS;  
			break;

		case "g":
			Obj.GetComponent<SpriteRenderer>().sprite = gS;  
			break;

		case "h":
			Obj.GetComponent<SpriteRenderer>().sprite = hS;  
			break;

		case "i":
			Obj.GetComponent<SpriteRenderer>().sprite = iS;  
			break;

		case "j":
			Obj.GetComponent<SpriteRenderer>().sprite = jS;  
			break;

		case "k":
			Obj.GetComponent<SpriteRenderer>().sprite = kS;  
			break;

		case "l":
			Obj.GetComponent<SpriteRenderer>().sprite = lS;  
			break;

		case "m":
			Obj.GetComponent<SpriteRenderer>().sprite = mS;  
			break;

		case "n":
			Obj.GetComponent<SpriteRenderer>().sprite = nS;  
			break;

		case "ñ":
			Obj.GetComponent<SpriteRenderer>().sprite = nnS;  
			break;

		case "o":
			Obj.GetComponent<SpriteRenderer>().sprite = oS;  
			break;

		case "p":
			Obj.GetComponent<SpriteRenderer>().sprite = pS;  
			break;

		case "q":
			Obj.GetComponent<SpriteRenderer>().sprite = qS;  
			break;

		case "r":
			Obj.GetComponent<SpriteRenderer>().sprite = rS;  
			break;

		case "s":
			Obj.GetComponent<SpriteRenderer>().sprite = sS;  
			break;

		case "t":
			Obj.GetComponent<SpriteRenderer>().sprite = tS;  
			break;

		case "u":
			Obj.GetComponent<SpriteRenderer>().sprite = uS;  
			break;

		case "v":
			Obj.GetComponent<SpriteRenderer>().sprite = vS;  
			break;

		case "w":
			Obj.GetComponent<SpriteRenderer>().sprite = wS;  
			break;

		case "x":
			Obj.GetComponent<SpriteRenderer>().sprite = xS;  
			break;

		case "y":
			Obj.GetComponent<SpriteRenderer>().sprite = yS;  
			break;

		case "z":
			Obj.GetComponent<SpriteRenderer>().sprite = zS;  
			break;

		case "W":
			Obj.GetComponent<SpriteRenderer>().sprite = WildS;  
			break;

		case "ä":
			Obj.GetComponent<SpriteRenderer>().sprite = äS;  
			break;

		case "ö":
			Obj.GetComponent<SpriteRenderer>().sprite = öS;  
			break;

		case "ü":
			Obj.GetComponent<SpriteRenderer>().sprite = üS;  
			break;

		case "ß":
			Obj.GetComponent<SpriteRenderer>().sprite = ßS;  
			break;

		case "ç":
			Obj.GetComponent<SpriteRenderer>().sprite = çS;  
			break;

            // These case labels are Cyrillic characters and do not match the look-alike Latin
            // cases above.
            case "а":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_А;
                break;

            case "б":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Б;
                break;

            case "в":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_В;
                break;

            case "г":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Г;
                break;

            case "д":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Д;
                break;

            case "е":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Е;
                break;

            case "ё":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Ё;
                break;

            case "ж":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Ж;
                break;

            case "з":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_З;
                break;

            case "и":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_И;
                break;

            case "й":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Й;
                break;

            case "к":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_К;
                break;

            case "л":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Л;
                break;

            case "м":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_М;
                break;

            case "н":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Н;
                break;

            case "о":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_О;
                break;

            case "п":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_П;
                break;

            case "р":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Р;
                break;

            case "с":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_С;
                break;

            case "т":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Т;
                break;

            case "у":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_У;
                break;

            case "ф":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Ф;
                break;

            case "х":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Х;
                break;

            case "ц":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Ц;
                break;

            case "ч":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Ч;
                break;

            case "ш":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Ш;
                break;

            case "щ":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Щ;
                break;

            case "ъ":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Ъ;
                break;

            case "ы":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Ы;
                break;

            case "ь":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Ь;
                break;

            case "э":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Э;
                break;

            case "ю":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Ю;
                break;

            case "я":
                Obj.GetComponent<SpriteRenderer>().sprite = Ru_Я;
                break;

		}
	}
}
