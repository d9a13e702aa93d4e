/*
 * Keeps one title object alive across scene loads, animates its child title tiles, and flips one
 * tile between its skull sprite and a Back sprite depending on the scene. Awake keeps the first
 * instance through the static started flag and destroys any later copy. Start gives every
 * titleAnimation child the same random theme, finds the tile named "title05", and starts a
 * repeating hop. Every scene load runs CheckSkullTile with the build index: scene 1 replays the
 * title intro, and scenes 6 to 8 reset the flag and destroy the object so a later scene can create
 * a fresh one. CanJump, set by the tile flip, gates the hop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class persistentTitle : MonoBehaviour
{
	public static GameObject Instance;
	private GameObject SkullTile;
	public Component[] titleThemeComponents;
	public AudioClip Welcome;
	/// <summary>
	/// Static, so it outlives any single instance; it is set to false again only when scenes 6, 7
	/// or 8 load.
	/// </summary>
	public static bool started = false;
	private int titleTheme;
	public Sprite Back;
	private Sprite SkullSprite;
	private int JumpId;
	private int JumpBackId;
	private bool CanJump;

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps a destroyed copy from reacting to
		// scene loads.
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}

	void Awake()
	{
		if (!started)
		{
			started = true;
			Instance = this.gameObject;
			DontDestroyOnLoad(transform.gameObject);
			// The welcome clip plays once, for the surviving instance only.
			AudioManager.Instance.PlaySingle(Welcome);
		}
		else
		{
			Destroy(this.gameObject);
			return;
		}
	}

	void Start()
	{
		titleThemeComponents = GetComponentsInChildren<titleAnimation>();

		// The integer overload excludes its upper bound, so the theme is 1, 2 or 3.
		titleTheme = Random.Range(1,4);
		foreach (titleAnimation child in titleThemeComponents)
		{
			child.selectTitleTheme (titleTheme);
			if (child.gameObject.name.Equals ("title05")) 
			{
				SkullTile = child.gameObject;
				SkullSprite = SkullTile.GetComponent<SpriteRenderer> ().sprite;
			}	
		}
		// BackJump first runs after 3 seconds and then every 3 seconds.
		InvokeRepeating ("BackJump",3f,3f);
	}
		
	void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		// The coroutine is started by name and receives the build index as lvl, even for the loads
		// that destroy this object.
		StartCoroutine("CheckSkullTile", scene.buildIndex);

		if (scene.buildIndex.Equals (1))
		{
			// When the user comes back, play the animation for the title
			foreach (titleAnimation child in titleThemeComponents)
			{
				child.AnimIn();
			}
		}
		// Scenes 6 - 8 don't use the persistent title object
		else if (scene.buildIndex.Equals(6) || scene.buildIndex.Equals(7) || scene.buildIndex.Equals(8))
		{	
			started = false;
			Destroy (this.gameObject);
		}
	}

	public void SingleSelectSkullTile(bool putBackArrowSprite)
	{
		// 99 is just a value other than 1, 6 or 7, so true selects the Back branch and false
		// selects the skull branch.
		StartCoroutine (CheckSkullTile (putBackArrowSprite ? 99 : 1));
	}

	private IEnumerator CheckSkullTile(int lvl)
	{
		yield return new WaitForSeconds(.3f);
		if (lvl.Equals (6) || lvl.Equals(7))
		{
			yield break;

		}
		// The sprite is swapped 0.1 s into the 0.2 s turn, so the change happens halfway through
		// the flip.
		if (lvl.Equals (1) && (SkullTile.GetComponent<SpriteRenderer> ().sprite != SkullSprite)) 
		{
			LeanTween.rotateY (SkullTile, 180f, .2f).setEase (LeanTweenType.easeInOutQuad);
			yield return new WaitForSeconds(.1f);
			SkullTile.GetComponent<SpriteRenderer> ().sprite = SkullSprite;
			CanJump = false;
		}
		else if (!lvl.Equals (1) && (SkullTile.GetComponent<SpriteRenderer> ().sprite != Back)) 
		{
			LeanTween.rotateY (SkullTile, 0, .2f).setEase (LeanTweenType.easeInOutQuad);
			yield return new WaitForSeconds(.1f);
			SkullTile.GetComponent<SpriteRenderer> ().sprite = Back;
			CanJump = true;
		}
	}

	private void BackJump()
	{
		// A hop starts only while the tile rests below local y 0.1, so a hop already in the air is
		// not restarted.
		if (SkullTile.transform.localPosition.y < 0.1f && CanJump) 
		{
			JumpId = LeanTween.moveLocalY (SkullTile, .3f, .3f).setEase (LeanTweenType.easeOutCirc).id;
			// The 0.31 s delay makes the fall begin just after the 0.3 s rise finishes.
			JumpBackId = LeanTween.moveLocalY (SkullTile, 0f, .3f).setEase (LeanTweenType.easeOutBounce).setDelay (.31f).id;
		}
	}

	public void AnimOutTitleTiles()
	{
		// Clearing CanJump stops later BackJump calls from starting new hops.
		CanJump = false;
		if (LeanTween.isTweening (JumpId))
		{
			LeanTween.cancel (JumpId);
		}
		else if (LeanTween.isTweening (JumpBackId))
		{
			LeanTween.cancel (JumpBackId);
		}
		foreach (titleAnimation child in titleThemeComponents)
		{
			child.AnimateOut ();
		}
	}
}
