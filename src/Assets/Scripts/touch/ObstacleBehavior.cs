/*
 * Runs the trap behaviours attached to one letter tile: ghost spreading, ice freezing, bomb
 * countdowns, big stones that crack as their health drops, spy and magnet. Game code starts each
 * trap through its *BehaviorCall method. That method schedules delayed or repeating Invoke
 * callbacks, and each callback stops itself once the static GameEnded is set or the tile's
 * touchController reports Destroying. OnEnable caches sibling components and gives every
 * non-normal tile its own AudioSource; OnDisable destroys that source and cancels all pending
 * invokes. Ice links two instances: the trap stores each frozen neighbour in a side field, and the
 * neighbour holds a FixedJoint and IceParent that point back, which DeJoint and RemoveIceSide keep
 * in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// All timers are Unity Invoke calls keyed by method name, so renaming a callback breaks its
/// scheduling without a compile error.
/// </summary>
public class ObstacleBehavior : MonoBehaviour {
	// scripts
	private letterProperties letterPropertiesScript;
	private gameConstructor GameConstructorScript;

	/*Ghost*/
	private int GhostedTilesCount;

	/*Bomb*/
	private int BombBehaviorLoop;
	/// <summary>
	/// Number of clicking ticks before the bomb tries to explode; 14 when totalBombTime is 10.
	/// </summary>
	private int totalBombLoops;
	private int bombTicId;
	/// <summary>
	/// Delay until the next BombTick; it shrinks by a factor of 5/6 after each tick.
	/// </summary>
	private float BombTicTime;
	/// <summary>
	/// Seconds from the first delay until the last click, and the length of the radial fill tween
	/// in challenge mode.
	/// </summary>
	private float totalBombTime;
	private float TimeAtTickStart;

	/*Ghost*/
	private GameObject lastGhostedLetter;

	/*Big*/
	private GameObject BigParticleFx;

	/*Spy*/
	private GameObject SpySprite;

	/*Ice*/
	public GameObject IceParent;

	/*Big And Ice*/
	public GameObject BigFx;
	public GameObject BigDeathFx;
	public GameObject IceFreezeFx;
	public GameObject GhostInfectFx;

	/*Bomb*/
	private GameObject SpriteChild;

	/*Ice*/
	private GameObject RightIce;
	/// <summary>
	/// Neighbours this ice trap has frozen and jointed to itself, one per side, cleared again by
	/// RemoveIceSide.
	/// </summary>
	private GameObject LeftIce;
	private GameObject UpIce;
	private GameObject DownIce;

	private GameObject IceDotLeft;
	private GameObject IceDotRight;
	private GameObject IceDotUp;
	private GameObject IceDotDown;

	/*Big And Bomb*/
	public Sprite BombTickSpriteP;
	public Sprite BigCrack1;
	public Sprite BigCrack2;
	public Sprite BigCrack3;
	private Sprite OriginalBomb;

	/*Ice*/
	private bool IceLeft;
	/// <summary>
	/// True while a side already holds a frozen neighbour; IceBehavior skips raycasting on that
	/// side.
	/// </summary>
	private bool IceRight;
	private bool IceUp;
	private bool IceDown;

	/*Bomb & Big*/
	private bool SfxOn;

	/*Big*/
	private bool KillingBig;

	/*challenge*/
	private bool bombNoTic;

	/*Ice*/
	public bool IceTrapWillDie;
	/// <summary>
	/// Set once a ghost has finished spreading, so NumOfGhost is decremented only once per ghost.
	/// </summary>
	public bool GhostEnded;
	public bool BombTicking;
	/// <summary>
	/// Static, so a single assignment stops the traps on every tile at once.
	/// </summary>
	public static bool GameEnded;

	// layer to raycast (player)
	public LayerMask ObsMask;

	/*Audio clips*/
	public AudioClip Punched;
	public AudioClip StoneCracked;
	public AudioClip StoneDeath;
	public AudioClip BombClick;
	public AudioClip BombBoom;
	public AudioClip GhostSpread;
	public AudioClip IceFreeze;
	public AudioClip Magnet;
	public AudioClip IceCrack;

	/*Big Tap*/
	public RectTransform BigTapTxtPrefab;
	private RectTransform BigTapTxtInstance;
	private TextMeshPro BigTapTxtComponent;
	/// <summary>
	/// Tween ids are kept so the looping pulse and the fade-in can be cancelled before fading out
	/// or destroying the text.
	/// </summary>
	private int BigTapTweenId;
	private int BigTapfadeInId;

	private AudioSource TrapAudioSource;

	private changeTileset ChTileset;
	private touchController Tcontroller;

	private SpriteRenderer ChildSpriteRenderer;

	/*challenge*/
	private Image myBombRadialFill;
	/// <summary>
	/// Id of the radial fill tween, cancelled before a new fill starts and when ticking is
	/// suppressed.
	/// </summary>
	private int bombRadialAnimId;
	private FixedJoint IceJoint;
	/// <summary>
	/// Used only in challenge mode, where the bomb waits for this body's gravity to be switched off
	/// before counting down.
	/// </summary>
	private Rigidbody myRb;
	/// <summary>
	/// Makes the switch to the red fill colour happen only once per fill.
	/// </summary>
	private bool redBombRadFill;

	/*ghost*/
	private GameObject TileToGhost;
	/// <summary>
	/// Scratch results of the last IsSideGhostable raycast, read back by GhostBehavior after the
	/// direction search.
	/// </summary>
	private letterProperties ghostLp;
	private touchController ghostTc;

	/// <summary>
	/// Margin used by myApproximation.
	/// </summary>
	private float tolerance = 0.02f;

	// Use this for initialization
	void Start () {
		// OnEnable normally fills these first, because Unity calls OnEnable before Start; these
		// checks only fill whatever is still missing.
		if (ChTileset == null) {
			ChTileset = GetComponent<changeTileset>();
		}

		if (Tcontroller == null) {
			Tcontroller = GetComponent<touchController>();
		}
	}

	/// <summary>
	/// Runs on every reactivation, which suggests tiles are reused. That is why the per-life flags
	/// are reset here rather than in Start.
	/// </summary>
	void OnEnable() {
		if (GameConstructorScript == null) {
			GameConstructorScript = Camera.main.GetComponent<gameConstructor> ();
		}

		if (Tcontroller == null) {
			Tcontroller = GetComponent<touchController>();
		}

		if (ChTileset == null) {
			ChTileset = GetComponent<changeTileset>();
		}

		if (letterPropertiesScript == null) {
			letterPropertiesScript = GetComponent<letterProperties> ();
		}

		if (SpriteChild == null) {
			// Tcontroller must be fetched before this line, because the sprite child and the
			// original bomb sprite come from it.
			SpriteChild = Tcontroller.ChildSprite;
		}
			
		if (ChildSpriteRenderer == null) {
			ChildSpriteRenderer = ChTileset.ChildSpriteRenderer;
		}

		if (OriginalBomb == null) {
			OriginalBomb = Tcontroller.Bomb;
		}

		KillingBig = false;
		bombNoTic = false;

		if (letterPropertiesScript != null) {
			// Only non-normal (trap) tiles get an AudioSource. It is destroyed again in OnDisable,
			// so each activation adds exactly one.
			if (letterPropertiesScript.Normal != 1) {
				TrapAudioSource = gameObject.AddComponent<AudioSource> ();
				TrapAudioSource.volume = 0.5f;

				// sfxMode defaults to 1 here, so the source is muted only when the setting is
				// explicitly 0.
				if (PlayerPrefs.GetInt ("sfxMode", 1).Equals (0)) {
					TrapAudioSource.mute = true;
				}

				// The tap hint on big stones is shown only below tier 3.
				if (letterPropertiesScript.IsBig && DataControl.Instance.GetTier() < 3) {
					StartCoroutine (PutTapTxtOnBig ());
				}
			} else {
				BombTicking = false;
			}
		}
	}

	/// <summary>
	/// Polls once per frame until gravity is off. It then takes a radial fill image from
	/// gameConstructor, moves it onto the tile at z = 0 and animates it from 0 to 1 over
	/// totalBombTime.
	/// </summary>
	IEnumerator WaitForGravityOff(bool alsoStartTick) {
		while (myRb.useGravity) {
			yield return null;
		}

		myBombRadialFill = GameConstructorScript.GetBombRadRef (transform);
		myBombRadialFill.gameObject.SetActive (true);
		Vector3 pos = transform.position;
		pos.z = 0;
		myBombRadialFill.transform.position = pos;
		redBombRadFill = false;

		// Cancelling first keeps two fill tweens from writing to the same image.
		if (LeanTween.isTweening (bombRadialAnimId)) {
			LeanTween.cancel (bombRadialAnimId);
		}

		bombRadialAnimId = LeanTween.value (myBombRadialFill.gameObject, 0f, 1f, totalBombTime).setOnUpdate (
			(x) => {
				if (myBombRadialFill != null && !bombNoTic) {
					myBombRadialFill.fillAmount = x;
					// The fill turns red once it passes half, e.g. after 5 s of a 10 s countdown.
					if (x > 0.5f && !redBombRadFill) {
						myBombRadialFill.color = new Color32(229, 76, 88, 255);
						redBombRadFill = true;
					}
				}
			}
		).id;

		// BombBehaviorCall passes true, so the first tick is timed from the moment gravity turns
		// off, not from the call.
		if (alsoStartTick) {
			TimeAtTickStart = Time.time;
			Invoke ("BombTick", BombTicTime);
			BombTicking = true;
		}
	}

	/// <summary>
	/// Clears the layer and IceParent so a reused tile starts detached. RemoveIceSide is not called
	/// on the parent here.
	/// </summary>
	void OnDisable() {
		if (TrapAudioSource != null) {
			Destroy (TrapAudioSource);
		}

		CancelInvoke ();
		if (IceParent != null) {
			IceParent = null;
		}

		if (gameObject.layer != 0) {
			gameObject.layer = 0;
		}

		if (BigTapTxtInstance != null) {
			if (LeanTween.isTweening (BigTapTweenId)) {
				LeanTween.cancel (BigTapTweenId);
			}

			Destroy (BigTapTxtInstance.gameObject);
		}
	}

	/// <summary>
	/// Starts a chain that spreads from this tile: every 3 s after a 3 s delay, GhostBehavior
	/// infects one normal neighbour of the most recently ghosted tile.
	/// </summary>
	public void GhostBehaviorCall() {
		GhostedTilesCount = 0;
		GhostEnded = false;
		lastGhostedLetter = this.gameObject;
		InvokeRepeating ("GhostBehavior", 3f, 3f);

		StartCoroutine(GhostAudioS ());

		if (!ChTileset) {
			ChTileset = GetComponent<changeTileset>();
		}
	}

	/// <summary>
	/// Waits 0.1 s before setting the clip, and skips it if the tile was deactivated in the
	/// meantime.
	/// </summary>
	IEnumerator GhostAudioS() {
		yield return new WaitForSeconds (0.1f);
		if (!gameObject.activeSelf) {
			yield break;
		}

		if (TrapAudioSource != null) {
			TrapAudioSource.clip = GhostSpread;
		}
	}

	/// <summary>
	/// Finds the "left", "right", "up" and "down" children under an "IceDots" child; these markers
	/// are lit as sides freeze. IceBehavior then repeats every 6 s after a 6 s delay.
	/// </summary>
	public void IceBehaviorCall() {
		IceTrapWillDie = false;

		foreach (Transform item in transform) {
			if (item.gameObject.name == "IceDots") {
				foreach (Transform item2 in item) {
					switch (item2.gameObject.name) {
					case "left":
						IceDotLeft = item2.gameObject;
						break;
					case "right":
						IceDotRight = item2.gameObject;
						break;
					case "up":
						IceDotUp = item2.gameObject;
						break;
					case "down":
						IceDotDown = item2.gameObject;
						break;
					default:
						break;
					}
				}
			}
		}

		InvokeRepeating ("IceBehavior", 6f, 6f);
	}

	/// <summary>
	/// Shows the tap hint 3.5 s after activation unless the tile is already being destroyed. It
	/// fades in over 0.3 s and then pulses between full and 0.9 scale, 0.08 s each way, forever.
	/// </summary>
	IEnumerator PutTapTxtOnBig() {
		yield return new WaitForSeconds (3.5f);
		if (Tcontroller.Destroying) {
			yield break;
		}

		BigTapTxtInstance = Instantiate (BigTapTxtPrefab.gameObject, this.gameObject.transform).GetComponent<RectTransform> ();
		BigTapTxtComponent = BigTapTxtInstance.GetComponent<TextMeshPro> ();
		// Replaces the prefab's text when the language setting is 2.
		if (DataControl.Instance.GetLang().Equals(2)) {
			BigTapTxtComponent.text = "ЖМИ";
		}

		BigTapfadeInId = LeanTween.value (BigTapTxtInstance.gameObject, new Color32 (244, 170, 98, 0), new Color32 (244, 170, 98, 255), 0.3f).setOnUpdateColor ((Color c) => {
			BigTapTxtComponent.color = c;
		}).id;

		BigTapTweenId = LeanTween.scale (BigTapTxtInstance, new Vector3 (0.9f, 0.9f, 0.9f), 0.08f).setRepeat (-1).setLoopPingPong ().setEase (LeanTweenType.easeInOutQuad).id;
	}

	/// <summary>
	/// Only fades the hint out over 0.2 s; the instance itself is destroyed in OnDisable.
	/// </summary>
	void BigTapInstanceOut() {
		if (BigTapTxtInstance != null) {
			if (LeanTween.isTweening (BigTapTweenId)) {
				LeanTween.cancel (BigTapTweenId);
			}

			if (LeanTween.isTweening (BigTapfadeInId)) {
				LeanTween.cancel (BigTapfadeInId);
			}

			LeanTween.value (BigTapTxtInstance.gameObject, BigTapTxtComponent.color, new Color32 (244, 170, 98, 0), 0.2f).setOnUpdateColor ((Color c) => {
				BigTapTxtComponent.color = c;
			});
		}
	}

	public void SpyBehaviorCall() {
		Invoke ("SpyBehavior", 2f);
	}

	/// <summary>
	/// GetInt here has no default, so SfxOn becomes true only when sfxMode is stored as exactly 1.
	/// </summary>
	public void BombBehaviorCall() {
		if (PlayerPrefs.GetInt ("sfxMode") == 1) {
			SfxOn = true;
		}

		BombBehaviorLoop = 0;
		totalBombTime = 10f;
		// With totalBombTime 10 the rounding term is 0, giving 14 loops; each extra 7 s of bomb
		// time would add 5 loops.
		totalBombLoops = 14 + Mathf.RoundToInt((totalBombTime - 10f) * (5f/7f));
		// Delays shrink by 5/6 per tick, so the first delay is chosen to make the first 14 delays
		// a geometric series summing to totalBombTime. For 10 s: (5/6)^14 ≈ 0.078, so the first
		// delay is 1.667 / 0.922 ≈ 1.81 s.
		BombTicTime = totalBombTime * (1f/6f) / ( 1f - Mathf.Pow((5f/6f), totalBombLoops));

		if (gameConstructor.onChallenge) {
			if (myRb == null) {
				myRb = GetComponent<Rigidbody>();
			}

			StartCoroutine (WaitForGravityOff (true));
		} else {
			TimeAtTickStart = Time.time;
			Invoke ("BombTick", BombTicTime);
			BombTicking = true;
		}
	}

	public void MagnetBehaviorCall() {
		Invoke ("MagnetBehavior", 0.2f);
	}

	/// <summary>
	/// Each run casts 0.5-unit rays in four local directions from this trap. A normal tile that has
	/// come to rest is frozen and jointed; an already-frozen trap tile without an ice parent is
	/// only jointed.
	/// </summary>
	void IceBehavior() {
		if (Tcontroller == null) {
			Tcontroller = GetComponent<touchController>();
		}

		// Only the IceBehavior invoke is cancelled, so other traps on this tile keep running.
		if (GameEnded || IceTrapWillDie || !gameObject.activeSelf || Tcontroller == null || Tcontroller.Destroying) {
			CancelInvoke ("IceBehavior");
			return;
		}

		// During a board reroll in the trap tutorial this round is skipped, but the repeat stays
		// scheduled.
		if (GameConstructorScript.onTrapTuto && GameConstructorScript.RerollingBoard) {
			return;
		}

		TrapAudioSource.clip = IceFreeze;

		// a–d mark a normal tile found up, down, left or right (to be frozen); e–h mark an
		// already-frozen tile on the same sides (to be jointed only).
		bool a = false, b = false, c = false, d = false, e = false, f = false, g = false, h = false;

		RaycastHit hitL, hitR, hitU, hitD;

		touchController tc = null;
		letterProperties lp = null;
		GameObject hitter = null;

		/*Left Ray cast start*/
		if (!IceLeft && Physics.Raycast (transform.position, transform.TransformDirection (Vector3.left), out hitL, 0.5f, ObsMask)) {
			// hitter, tc and lp are shared by all four directions, so each branch resets or
			// reassigns them before use.
			hitter = null;

			if (hitL.transform != null && hitL.transform.gameObject != null) {
				hitter = hitL.transform.gameObject;
			}

			if (hitter != null) {
				tc = hitter.GetComponent<touchController>();
				lp = hitter.GetComponent<letterProperties>();
			} else {
				lp = null;
				tc = null;
			}

			// The neighbour must not be dying, must have a Rigidbody and must be almost still
			// vertically (|vy| < 0.1), so falling tiles are not frozen.
			if (tc != null && lp != null && !tc.Destroying && hitter.GetComponent<Rigidbody>() != null) {
				if (Mathf.Abs (hitter.GetComponent<Rigidbody> ().velocity.y) < 0.1f) {
					// Horizontal neighbours must also sit on the same row, within 0.1 units in y.
					if (Mathf.Abs((hitter.transform.position - transform.position).y) < 0.1f) {
						if (lp.Normal.Equals(1)) {
							IceLeft = true;
							c = true;
							LeftIce = hitter;
						} else if (hitter.GetComponent<ObstacleBehavior>() != null && hitter.GetComponent<ObstacleBehavior>().IceParent == null && lp.IsFrozen) {
							IceLeft = true;
							g = true;
							LeftIce = hitter;
						}
					}
				}
			}
		}
		/*Left Ray cast end*/

		/*Right Ray Cast start*/
		if (!IceRight && Physics.Raycast (transform.position, transform.TransformDirection (Vector3.right), out hitR, 0.5f, ObsMask)) {
			hitter = null;

			if (hitR.transform != null && hitR.transform.gameObject != null) {
				hitter = hitR.transform.gameObject;
			}

			if (hitter != null) {
				tc = hitter.GetComponent<touchController>();
				lp = hitter.GetComponent<letterProperties>();
			} else {
				lp = null;
				tc = null;
			}

			if (tc != null && lp != null && !tc.Destroying && hitter.GetComponent<Rigidbody>() != null) {
				if (Mathf.Abs (hitter.GetComponent<Rigidbody> ().velocity.y) < 0.1f) {
					if (Mathf.Abs((hitter.transform.position - transform.position).y) < 0.1f) {
						if (lp.Normal.Equals(1)) {
							IceRight = true;
							d = true;
							RightIce = hitter;
						} else if (hitter.GetComponent<ObstacleBehavior>() != null && hitter.GetComponent<ObstacleBehavior>().IceParent == null && lp.IsFrozen) {
							IceRight = true;
							h = true;
							RightIce = hitter;
						}
					}
				}
			}
		}
		/*Right Ray Cast end*/

		/*Up Ray cast start*/
		if (!IceUp && Physics.Raycast (transform.position, transform.TransformDirection (Vector3.up), out hitU, 0.5f, ObsMask)) {
			hitter = null;

			if (hitU.transform != null && hitU.transform.gameObject != null) {
				hitter = hitU.transform.gameObject;
			}

			if (hitter != null) {
				tc = hitter.GetComponent<touchController>();
				lp = hitter.GetComponent<letterProperties>();
			} else {
				lp = null;
				tc = null;
			}

			if (tc != null && lp != null && !tc.Destroying && hitter.GetComponent<Rigidbody>() != null) {
				if (Mathf.Abs (hitter.GetComponent<Rigidbody>().velocity.y) < 0.1f) {
					// Up and down hits skip the row check, because a tile above or below differs
					// in y by design.
					if (lp.Normal.Equals(1)) {
						IceUp = true;
						a = true;
						UpIce = hitter;
					} else if (hitter.GetComponent<ObstacleBehavior>() != null && hitter.GetComponent<ObstacleBehavior>().IceParent == null && lp.IsFrozen) {
						IceUp = true;
						e = true;
						UpIce = hitter;
					}
				}
			}
		}
		/*Up Ray cast end*/

		/*Down Ray cast start*/
		if (!IceDown && Physics.Raycast (transform.position, transform.TransformDirection (Vector3.down), out hitD, 0.5f, ObsMask)) {
			hitter = null;

			if (hitD.transform != null && hitD.transform.gameObject != null) {
				hitter = hitD.transform.gameObject;
			}

			if (hitter != null) {
				tc = hitter.GetComponent<touchController>();
				lp = hitter.GetComponent<letterProperties>();
			} else {
				lp = null;
				tc = null;
			}

			if (tc != null && lp != null && !tc.Destroying && hitter.GetComponent<Rigidbody>() != null) {
				if (Mathf.Abs (hitter.GetComponent<Rigidbody>().velocity.y) < 0.1f) {
					if (lp.Normal.Equals(1)) {
						IceDown = true;
						b = true;
						DownIce = hitter;
					} else if (hitter.GetComponent<ObstacleBehavior>() != null && hitter.GetComponent<ObstacleBehavior>().IceParent == null && lp.IsFrozen) {
						IceDown = true;
						f = true;
						DownIce = hitter;
					}
				}
			}
		}
		/*Down Ray cast end*/

		if (d || h) {
			// Sides are handled in the order right, left, up, down. A frozen neighbour is only
			// jointed, while a normal one goes through Freeze, which also jointing it.
			if (h) {
				AttachIce (RightIce);
			} else {
				Freeze (RightIce);
			}

			if (IceDotRight != null) {
				IceDotRight.SetActive (true);
			}
		}

		if (c || g) {
			if (g) {
				AttachIce (LeftIce);
			} else {
				Freeze (LeftIce);
			}

			if (IceDotLeft != null) {
				IceDotLeft.SetActive (true);
			}
		}

		if (a || e) {
			if (e) {
				AttachIce (UpIce);
			} else {
				Freeze (UpIce);
			}

			if (IceDotUp != null) {
				IceDotUp.SetActive (true);
			}
		}

		if (b || f) {
			if (f) {
				AttachIce (DownIce);
			} else {
				Freeze (DownIce);
			}

			if (IceDotDown != null) {
				IceDotDown.SetActive (true);
			}
		}
	}

	public void IceCrackSFX() {
		AudioManager.Instance.PlaySingle (IceCrack);
	}

	/// <summary>
	/// Turns the tile into an ice tile and refreshes its tileset and sprite, then joints it to this
	/// trap. The target must carry letterProperties, changeTileset, touchController and
	/// ObstacleBehavior.
	/// </summary>
	void Freeze(GameObject Frozen) {
		Frozen.GetComponent<letterProperties> ().GetFrozen ();

		Frozen.GetComponent<changeTileset>().ReStart();
		Frozen.GetComponent<touchController>().reAssignPreviousSpriteToIceTiles();

		AttachIce (Frozen);
	}

	/// <summary>
	/// Plays the freeze sound unless it is already playing, asks the tile to joint itself to this
	/// trap and spawns the freeze effect at the tile.
	/// </summary>
	void AttachIce(GameObject tile) {
		if (!TrapAudioSource.isPlaying && !GameEnded) {
			TrapAudioSource.Play ();
		}
		tile.GetComponent<ObstacleBehavior> ().JointToTrap (this.gameObject);

		GameObject IceInstance = Instantiate (IceFreezeFx, tile.transform.position, Quaternion.identity) as GameObject;
	}

	/// <summary>
	/// Does nothing if a FixedJoint already exists, so a tile is bound to at most one ice parent at
	/// a time.
	/// </summary>
	public void JointToTrap(GameObject parent) {
		if (GetComponent<FixedJoint> () != null) {
			return;
		}

		IceJoint = gameObject.AddComponent<FixedJoint> ();
		IceJoint.connectedBody = parent.GetComponent<Rigidbody> ();
		IceParent = parent;
	}

	/// <summary>
	/// Breaks the joint and tells the parent to forget this side, which lets the parent's next
	/// IceBehavior run freeze that side again.
	/// </summary>
	public void DeJoint() {
		if (GetComponent<FixedJoint> () != null) {
			Destroy (GetComponent<FixedJoint>());
		}

		if (IceParent != null) {
			IceParent.GetComponent<ObstacleBehavior> ().RemoveIceSide (gameObject);
		}

		IceParent = null;
	}

	/// <summary>
	/// Matches g against the sides in the order right, left, up, down and clears only the first
	/// match; unknown objects are ignored.
	/// </summary>
	public void RemoveIceSide(GameObject g) {
		if (g == RightIce) {
			RightIce = null;
			IceRight = false;
			if (IceDotRight != null) {
				IceDotRight.SetActive (false);
			}
		} else if (g == LeftIce) {
			LeftIce = null;
			IceLeft = false;
			if (IceDotLeft != null) {
				IceDotLeft.SetActive (false);
			}
		} else if (g == UpIce) {
			UpIce = null;
			IceUp = false;
			if (IceDotUp != null) {
				IceDotUp.SetActive (false);
			}
		} else if (g == DownIce) {
			DownIce = null;
			IceDown = false;
			if (IceDotDown != null) {
				IceDotDown.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Releases every jointed neighbour and marks the trap as dying. That stops the next
	/// IceBehavior run and makes repeated calls no-ops. Each DeJoint calls back into RemoveIceSide
	/// on this trap and clears the matching field.
	/// </summary>
	public void KillOriginalIce() {
		if (IceTrapWillDie) {
			return;
		}
		if (RightIce != null) {
			RightIce.GetComponent<ObstacleBehavior>().DeJoint ();
		}

		if (LeftIce != null) {
			LeftIce.GetComponent<ObstacleBehavior>().DeJoint ();
		}

		if (UpIce != null) {
			UpIce.GetComponent<ObstacleBehavior>().DeJoint ();
		}

		if (DownIce != null) {
			DownIce.GetComponent<ObstacleBehavior>().DeJoint ();
		}
		IceTrapWillDie = true;
	}

	/// <summary>
	/// Each run targets a neighbour of lastGhostedLetter, not of this tile, so the infection
	/// advances as a path that starts at the trap.
	/// </summary>
	void GhostBehavior() {
		if (GameEnded || Tcontroller.Destroying) {
			CancelInvoke ();
			return;
		}

		if (GameConstructorScript.onTrapTuto && GameConstructorScript.RerollingBoard) {
			return;
		}

		// After 5 infections the sixth run cancels everything, decrements the ghost count once and
		// returns.
		if (GhostedTilesCount > 4) {
			if (!GhostEnded) {
				CancelInvoke ();
				GameConstructorScript.NumOfGhost--;
				GhostEnded = true;
			}
			return;
		}

		TileToGhost = null;
		ghostLp = null;
		ghostTc = null;

		if (lastGhostedLetter == null) {
			lastGhostedLetter = this.gameObject;
		}
		// Picks a start side (0 up, 1 right, 2 down, 3 left). Failing sides are tried clockwise
		// with wrap-around, e.g. 2, 3, 0, 1; if all four fail, nothing happens until the next run.
		int dir = Random.Range (0, 4);

		// Check direction
		if (!IsSideGhostable (dir)) {
			dir = dir.Equals (3) ? 0 : dir + 1;
			if (!IsSideGhostable (dir)) {
			dir = dir.Equals (3) ? 0 : dir + 1;
				if (!IsSideGhostable (dir)) {
				dir = dir.Equals (3) ? 0 : dir + 1;
					if (!IsSideGhostable (dir)) {
						return;
					}
				}
			}
		}

		// The checks are repeated because the search fills ghostLp and ghostTc even for a side it
		// rejected.
		if (ghostLp != null && ghostTc != null && !ghostTc.Destroying && ghostLp.Normal.Equals(1)) {
			ghostLp.Ghost = 1;
			ghostLp.Normal = 0;
			ghostTc.PrevSpriteForGhost();
			lastGhostedLetter = TileToGhost;
			GhostedTilesCount++;
			TileToGhost.GetComponent<ObstacleBehavior> ().GhostInfected ();
			Tcontroller.EyeAnim (true);
			if (!GameEnded) {
				TrapAudioSource.Play ();
			}
		}
		// Done getting direction
	}

	/// <summary>
	/// Casts 0.5 units from the last ghosted tile in direction r and stores what it hits, even if
	/// that tile is then rejected.
	/// </summary>
	bool IsSideGhostable(int r) {
		RaycastHit hit;

		if (Physics.Raycast (lastGhostedLetter.transform.position, NextPath (r), out hit, 0.5f, ObsMask)) {
			TileToGhost = hit.transform.gameObject;
			ghostLp = TileToGhost.GetComponent<letterProperties> ();
			ghostTc = TileToGhost.GetComponent<touchController> ();
			// Only normal tiles that are not being destroyed are accepted.
			return ghostLp.Normal.Equals (1) && !ghostTc.Destroying;
		}

		return false;
	}

	/// <summary>
	/// Anything outside 0–3 falls back to right.
	/// </summary>
	Vector3 NextPath(int curPath) {
		switch (curPath) {
		case 0:
			return Vector3.up;
		case 1:
			return Vector3.right;
		case 2:
			return Vector3.down;
		case 3:
			return Vector3.left;
		default:
			return Vector3.right;
		}
	}

	/// <summary>
	/// Runs on the newly infected tile and plays its eye animation with false, while the spreading
	/// tile uses true.
	/// </summary>
	public void GhostInfected() {
		Tcontroller.EyeAnim (false);
	}

	/// <summary>
	/// Stops the countdown. The tileset sprite is reselected after 0.1 s so a pending tick pulse
	/// cannot leave the tick sprite showing.
	/// </summary>
	public void BombCured() {
		CancelInvoke ("BombTick");
		StartCoroutine (EnsureBombSprite ());
		BombTicking = false;
	}

	IEnumerator EnsureBombSprite() {
		yield return new WaitForSeconds (0.1f);
		if (!gameObject.activeSelf) {
			yield break;
		}
		ChTileset.SelectTileset ();
	}

	/// <summary>
	/// Each call either counts one more tick and reschedules itself at 5/6 of the previous delay,
	/// or, once the count passes totalBombLoops, asks gameConstructor to explode the bomb.
	/// </summary>
	void BombTick() {
		// While the tile still falls in challenge mode, or during a tutorial reroll, the tick is
		// deferred by 0.1 s without using up a loop.
		if (gameConstructor.onChallenge && myRb.useGravity || GameConstructorScript.onTrapTuto && GameConstructorScript.RerollingBoard) {
			Invoke ("BombTick", 0.1f);
			return;
		}

		// Returning without rescheduling ends the countdown for good.
		if (GameEnded || Tcontroller.Destroying || bombNoTic) {
			return;
		}

		BombBehaviorLoop++;

		// Calls 1–14 click; the 15th call comes about 0.14 s after the 14th (1.81 × (5/6)^14) and
		// tries to explode, about 10.14 s after the start.
		if (BombBehaviorLoop <= totalBombLoops) {
			// Dividing by 1/(5/6) is the same as multiplying by 5/6, e.g. 1.81 s becomes 1.51 s.
			BombTicTime = BombTicTime / (1f / (5f / 6f));

			if (BombTicTime < 0.1f) {
				BombTicTime = 0.1f;
			}

			ResizeBombIn ();
			TrapAudioSource.clip = BombClick;
			if (!GameEnded) {
				TrapAudioSource.Play ();
			}

			Invoke ("BombTick", BombTicTime);
		} else if (!GameEnded && !GameConstructorScript.SaverPause && !Tcontroller.Destroying) {
			// If gameConstructor refuses the explosion, CheckBombing retries every 0.1 s.
			if(GameConstructorScript.BombBehavior (gameObject)) {
				TrapAudioSource.clip = BombBoom;
				if (!GameEnded) {
					TrapAudioSource.Play ();
				}
			} else {
				StartCoroutine(CheckBombing ());
			}
		}
	}

	/// <summary>
	/// Keeps retrying every 0.1 s until gameConstructor accepts the explosion or the tile starts
	/// being destroyed. In challenge mode each retry also pulses the sprite.
	/// </summary>
	IEnumerator CheckBombing() {
		if (gameConstructor.onChallenge && !bombNoTic) {
			ResizeBombIn ();
		}
		yield return new WaitForSeconds (0.1f);
		if (Tcontroller.Destroying) {
			yield break;
		}
		if (GameConstructorScript.BombBehavior (this.gameObject)) {
			TrapAudioSource.clip = BombBoom;
			if (!GameEnded) {
				TrapAudioSource.Play ();
			}
		} else {
			StartCoroutine (CheckBombing());
		}
	}

	/*Big*/
	public void BigBehavior() {
		// Called once per hit on a big stone. Health values of exactly 11, 8 and 4 show crack
		// stages 1–3 with a particle effect at a fixed offset, and 0 starts the death. Every call
		// plays the punch sound.
		if (Tcontroller.Destroying) {
			return;
		}
		if (ChTileset == null) {
			ChTileset = GetComponent<changeTileset>();
		}

		if (ChTileset.BigPunchPartInstance != null) {
			ChTileset.BigPunchPartInstance.GetComponent<ParticleSystem>().Play();		
		}

		if (SpriteChild == null) {
			SpriteChild = transform.Find ("sprite").gameObject;
		}


		// Exact equality means a hit that skips past a threshold skips that crack stage.
		if (letterPropertiesScript.BigHealth == 11) {
			BigParticleFx = Instantiate (BigFx, transform.position, Quaternion.identity) as GameObject;					
			BigParticleFx.transform.parent = transform;
			BigParticleFx.transform.localPosition = new Vector3(-2.1f, -0.12f, -0.1f);
			ChildSpriteRenderer.sprite = BigCrack1;
			AudioManager.Instance.PlayEffect2 (StoneCracked);
			ChTileset.BigFaceState(2);
		} else if (letterPropertiesScript.BigHealth == 8) {
			BigParticleFx = Instantiate (BigFx, transform.position, Quaternion.identity) as GameObject;
			BigParticleFx.transform.parent = transform;
			BigParticleFx.transform.localPosition = new Vector3(1.5f, 2f, -0.1f);
			BigParticleFx.transform.Rotate (Vector3.forward, 230f);
			ChildSpriteRenderer.sprite = BigCrack2;
			AudioManager.Instance.PlayEffect2 (StoneCracked);
		} else if (letterPropertiesScript.BigHealth == 4) {
			BigParticleFx = Instantiate (BigFx, transform.position, Quaternion.identity) as GameObject;
			BigParticleFx.transform.parent = transform;
			BigParticleFx.transform.localPosition = new Vector3(-1.58f, 2f, -0.1f);
			BigParticleFx.transform.Rotate (Vector3.forward, 320f);
			ChildSpriteRenderer.sprite = BigCrack3;
			AudioManager.Instance.PlayEffect2 (StoneCracked);
		} else if (letterPropertiesScript.BigHealth.Equals(0) && !KillingBig) {
			// KillingBig keeps a second hit at zero health from starting another death. KillBig
			// resets it.
			KillingBig = true;
			if (SpriteChild == null) {
				StartCoroutine (BigOut (true));
			} else {
				if (BigTapTxtInstance != null) {
					BigTapInstanceOut ();
				}
				StartCoroutine (BigOut (false));
				LeanTween.scale (SpriteChild, Vector3.zero, 0.3f).setEase (LeanTweenType.easeOutExpo).setOnComplete(KillBig);
				if (ChTileset.LocalBigFace != null) {
					LeanTween.scale (ChTileset.LocalBigFace, Vector3.zero, 0.3f).setEase (LeanTweenType.easeOutExpo);
				}
			}
			AudioManager.Instance.PlayEffect2 (StoneDeath);
		}
		AudioManager.Instance.PlaySingle (Punched);
	}

	/// <summary>
	/// Forces an immediate kill: shows the last crack stage, then after 0.25 s sets health to 0 and
	/// runs the death branch of BigBehavior.
	/// </summary>
	public void BigComped() {
		StartCoroutine (BigChompedCo ());
	}

	IEnumerator BigChompedCo() {
		if (Tcontroller.Destroying) {
			yield break;
		}
		if (ChTileset == null) {
			ChTileset = GetComponent<changeTileset>();
		}
		if (ChTileset.BigPunchPartInstance != null) {
			ChTileset.BigPunchPartInstance.GetComponent<ParticleSystem>().Play();
		}
		ChTileset.BigFaceState(2);
		ChildSpriteRenderer.sprite = BigCrack3;

		yield return new WaitForSeconds (0.25f);

		letterPropertiesScript.BigHealth = 0;
		BigBehavior ();
	}

	/// <summary>
	/// Shrinks the stone's sprite and face to zero over 0.2 s; does nothing for inactive or non-big
	/// tiles.
	/// </summary>
	public void PunchedBig() {
		if (!gameObject.activeSelf || !letterPropertiesScript.IsBig) {
			return;
		}
		// Comparing a Unity object with false works through its bool conversion and is true when
		// the component is missing.
		if (ChTileset == false) {
			ChTileset = GetComponent<changeTileset>();
		}

		if (ChTileset.ChildSprite != null) {
			LeanTween.scale (ChTileset.ChildSprite, Vector3.zero, 0.2f).setEase (LeanTweenType.easeOutExpo);
		}

		if (ChTileset.LocalBigFace != null) {
			LeanTween.scale (ChTileset.LocalBigFace, Vector3.zero, 0.2f).setEase (LeanTweenType.easeOutExpo);
		}
	}

	/// <summary>
	/// Spawns the death effect 0.2 s later. Only when killFromHere is set does it also kill the
	/// tile, because otherwise the shrink tween's completion calls KillBig.
	/// </summary>
	IEnumerator BigOut(bool killFromHere) {
		yield return new WaitForSeconds (0.2f);
		Vector3 objPos = transform.position;
		objPos.z = 0.1f;
		GameObject BigDeathFxInstance = Instantiate (BigDeathFx, objPos, Quaternion.identity) as GameObject;
		if (killFromHere) {
			KillBig ();
		}
	}

	/// <summary>
	/// Skips the kill if the tile was deactivated in the meantime, but always clears KillingBig.
	/// </summary>
	void KillBig() {
		if (gameObject.activeInHierarchy) {
			Tcontroller.KillTile (10);
		}
		KillingBig = false;
	}

	/*Spy*/
	void SpyBehavior() {
		// Two seconds after SpyBehaviorCall, adds to the static spy counter shared by all tiles
		// and flags this letter.
		if (Tcontroller.Destroying) {
			return;
		}
		touchController.SpyActive++;
		letterPropertiesScript.SpyActivated = true;
	}

	/*Magnet*/
	void MagnetBehavior() {
		// Sets the magnet clip 0.2 s after the call and plays it.
		if (Tcontroller.Destroying) {
			return;
		}

		if (TrapAudioSource) {
			TrapAudioSource.clip = Magnet;
			if (!GameEnded) {
				TrapAudioSource.Play ();
			}
		}
	}

	/*By Others*/
	public void PlayMagnet() {
		// Plays whatever clip is currently assigned, which is the magnet clip only if
		// MagnetBehavior has run.
		if (TrapAudioSource != null && !GameEnded) {
			TrapAudioSource.Play ();
		}
	}

	/// <summary>
	/// First half of the tick pulse: swaps in the tick sprite and grows to 1.1 scale. Each half
	/// lasts 0.1 s, or half the tick delay once that is 0.2 s or less, e.g. 0.075 s for a 0.15 s
	/// tick, so the pulse fits in one tick.
	/// </summary>
	void ResizeBombIn() {
		if (Tcontroller.Destroying || bombNoTic) {
			return;
		}

		ChildSpriteRenderer.sprite = BombTickSpriteP;
		if (gameConstructor.onChallenge) {
			// In challenge mode there is no scaling; the sprite is only swapped back after the
			// same delay.
			Invoke ("ResizeBombOut", ((BombTicTime) > 0.2f) ? 0.1f : BombTicTime / 2f);
		} else {
			bombTicId = LeanTween.scale (SpriteChild, new Vector3 (1.1f, 1.1f, 1.1f), ((BombTicTime) > 0.2f) ? 0.1f : BombTicTime / 2f).setEase (LeanTweenType.easeInQuad).setOnComplete (ResizeBombOut).id;
		}
	}

	/// <summary>
	/// Second half of the pulse: restores the bomb sprite and, outside challenge mode, scales back
	/// to 1.
	/// </summary>
	void ResizeBombOut() {
		if (Tcontroller.Destroying) {
			return;
		}

		ChildSpriteRenderer.sprite = OriginalBomb;
		if (!gameConstructor.onChallenge) {
			bombTicId = LeanTween.scale (SpriteChild, Vector3.one, ((BombTicTime) > 0.2f) ? 0.1f : BombTicTime / 2f).id;
		}
	}

	/// <summary>
	/// Permanently silences this bomb's ticking. BombTick, ResizeBombIn and the radial fill update
	/// all check bombNoTic, and the radial image is handed back to gameConstructor.
	/// </summary>
	public void CheckNoBombTicAnim() {
		bombNoTic = true;

		if (LeanTween.isTweening (bombRadialAnimId)) {
			LeanTween.cancel (bombRadialAnimId);
		}
		if (myBombRadialFill != null) {
			GameConstructorScript.ReleaseBombRadRef (transform);
			myBombRadialFill = null;
		}
	}

	/// <summary>
	/// Lets other code mute or unmute this trap's sound; tiles without an AudioSource ignore the
	/// call.
	/// </summary>
	public void UpdateTrapAudioMute(bool M) {
		if (TrapAudioSource != null) {
			TrapAudioSource.mute = M;
		}
	}

	/// <summary>
	/// Returns true when |a| differs from b by more than tolerance, e.g. a = -1.01, b = 1 gives
	/// 0.01 and so false.
	/// </summary>
	bool myApproximation(float a, float b) {
		return Mathf.Abs (Mathf.Abs (a) - b) > tolerance;
	}
}
