/*
 * Sets up and restyles one letter tile from its letterProperties flags. On enable it caches the
 * child sprite renderer, the TilesetManager on the main camera and the sibling components, then
 * picks one look in priority order: ghost, ice, bomb, big, magnet, otherwise a plain tileset
 * sprite, or a summon look instead. Each chosen sprite is also written to
 * touchController.previousSprite so touch code can restore it. Other code later re-skins the tile
 * (ReStart, TileBurned, SelectTileset) and spawns child effects whose timing runs through Invoke,
 * coroutines and LeanTween. OnDisable cancels every pending Invoke on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class changeTileset : MonoBehaviour {
	public Sprite IceVowel;
	public Sprite IceCons;
	public Sprite Ghost;
	public Sprite OriginalIceVowel;
	public Sprite OriginalIceVocal;

	public Sprite IceVowelCrack, IceConsCrack;
	public Sprite Bomb;
	public Sprite SpyFaceV;
	public Sprite Bombed;
	public Sprite BombedVowel;

	public Sprite OriginalGhost;

	public Sprite SummonIce;
	public Sprite SummonGhost;
	public Sprite SummonBomb;
	public Sprite SummonSpy;
	public Sprite SummonBig;
	public Sprite SummonMagnet;

	public Sprite Magnet;
	public Sprite Big;
	public Sprite GhostP, IceVowelP, IceConsP, BombedConsP, BombedVowelP;

	private TilesetManager tilesetManager;
	private letterProperties letterPropertiesScript;
	private ObstacleBehavior obstacleBehaviorScript;
	private touchController Tcontroller;

	public GameObject TrapLetterPrefab;
	public GameObject IceDotsObject;
	public GameObject BombFlag;
	public GameObject Rays;
	public GameObject BigFace;
	public GameObject LocalBigFace;
	public GameObject ChildSprite;
	public GameObject BigPunchPartPrefab;
	public GameObject BigPunchPartInstance;
	public GameObject IceLoop;
	public GameObject IcePunchPrefab;
	public GameObject IcePunchInstance;	

	public GameObject MagnetLoop;

	public GameObject SummonFire;
	public GameObject SummonSmoke;
	public GameObject SummonPartic;
	public GameObject SummonSwap;
	public GameObject SumPinstance;
	private Vector3 SummonPressPos = new Vector3(0,0,-0.1f);
	public GameObject SummonPress;

	public GameObject SpyFace;
	public GameObject SpyFaceInstance;
	
	public GameObject PillShineVoc;
	public GameObject PillShineCons;
	private Vector3 PillShinePos = new Vector3(0,0,-0.1f);

	public GameObject Snow;

	private Animator Mloop;

	public AudioClip BigFall;

	[HideInInspector] public SpriteRenderer ChildSpriteRenderer;
	private SpriteRenderer TrapLetter;
	private Vector3 Dir;
	private GameObject TrapFire;
	private GameObject TrapParts;
	/// <summary>
	/// Seconds until the next spy face flash; SpyFaceAnim shortens it step by step, with
	/// SpyLoopCount counting the steps up to 4.
	/// </summary>
	private float SpyLoop = 2;
	private int SpyLoopCount;
	/// <summary>
	/// State kept for BigFaceDelayedState when the face was not ready at the time of the call.
	/// </summary>
	private int bfstate;
	/// <summary>
	/// LeanTween id of the running pulse, used to test for and cancel that one tween.
	/// </summary>
	private int PulseId;

	public GameObject RedCross;
	private GameObject CrossInstance;

	void OnEnable () {
		PopulateTile();

        // Runs 0.1 s after enabling to put the child sprite back to unit scale; OnDisable cancels
        // it if the tile is disabled first.
        Invoke("EnsureSpriteScale", 0.1f);
	}

	void EnsureSpriteScale() {
		//Ensure Scale is Vector3.one when its not.
		ChildSprite.transform.localScale = Vector3.one;
	}

	void OnDisable () {
		CancelInvoke();
	}

	/// <summary>
	/// References are looked up only while still unset, so re-enabling a pooled tile skips the
	/// lookups. The branches are exclusive and the first match wins, so a tile with both Ghost 1
	/// and Ice 2 gets only the ghost look.
	/// </summary>
	void PopulateTile(){
		if(ChildSprite == null){
			// Needs a direct child named "sprite"; without one, Find returns null and reading
			// .gameObject throws.
			ChildSprite = transform.Find("sprite").gameObject;
		}
		if(ChildSpriteRenderer == null){
			ChildSpriteRenderer = ChildSprite.GetComponent<SpriteRenderer>();
		}
		if(tilesetManager == null){
			// Camera.main only finds a camera tagged MainCamera, and TilesetManager must sit on
			// it.
			tilesetManager = Camera.main.GetComponent<TilesetManager>();
		}
		if(!letterPropertiesScript){
			letterPropertiesScript = GetComponent<letterProperties>();
		}
		if(!obstacleBehaviorScript){
			obstacleBehaviorScript = GetComponent<ObstacleBehavior>();
		}
		if(!Tcontroller){
			Tcontroller = GetComponent<touchController>();
		}

		if(!letterPropertiesScript.IsSummon){
			if(letterPropertiesScript.Ghost.Equals(1)){
				ChildSpriteRenderer.sprite = OriginalGhost;
				Tcontroller.previousSprite = OriginalGhost;
				obstacleBehaviorScript.GhostBehaviorCall();
			}
			else if(letterPropertiesScript.Ice.Equals(2)){
				if(letterPropertiesScript.IsVowel){
					ChildSpriteRenderer.sprite = OriginalIceVowel;
					Tcontroller.previousSprite = OriginalIceVowel;
				}
				else{
					ChildSpriteRenderer.sprite = OriginalIceVocal;
					Tcontroller.previousSprite = OriginalIceVocal;
				}
				PutLetterOnIceObject();
				PutIceDots();

				// Both instances are parented to the tile; IcePunchInstance is the particle system
				// that PlayIceTouch plays.
				Snow = Instantiate(IceLoop, transform);
				IcePunchInstance = Instantiate(IcePunchPrefab, transform);
				obstacleBehaviorScript.IceBehaviorCall();
			}
			else if(letterPropertiesScript.Bomb.Equals(2)){
				ChildSpriteRenderer.sprite = Bomb;
				Tcontroller.previousSprite = Bomb;

				PutLetterOnBomb();
				PutFlagOnBomb();
				obstacleBehaviorScript.BombBehaviorCall();
			}
			else if(letterPropertiesScript.IsBig){
				ChildSpriteRenderer.sprite = Big;
				Tcontroller.previousSprite = Big;

				LocalBigFace = Instantiate(BigFace, transform.position, Quaternion.identity);
				LocalBigFace.transform.parent = transform;
				LocalBigFace.transform.localPosition = new Vector3(0,0,-0.1f);
				// The big tile's BoxCollider is enlarged to 3.6 by 4.2 by 1 in local units.
				GetComponent<BoxCollider>().size = new Vector3(3.6f, 4.2f, 1f);

				BigPunchPartInstance = Instantiate(BigPunchPartPrefab, transform.position, Quaternion.identity);
				BigPunchPartInstance.transform.parent = transform;
			}
			else if(letterPropertiesScript.IsMagnet){
				ChildSpriteRenderer.sprite = Magnet;
				Tcontroller.previousSprite = Magnet;

				PutLetterOnMagnet();
				obstacleBehaviorScript.MagnetBehaviorCall();

				GameObject Mag = Instantiate(MagnetLoop, gameObject.transform.position, Quaternion.identity);
				Mag.transform.parent = transform;
				Mloop = Mag.GetComponent<Animator>();
				// Restarts the magnet loop animation every 1.5 s, first after 1.5 s; AnimMloop
				// stops the repetition once the loop object is gone.
				InvokeRepeating("AnimMloop", 1.5f, 1.5f);
			}
			else if(gameConstructor.onChallenge){
				// ResetTileset, unlike SelectTileset, also marks the tile clickable.
				ResetTileset();
			}
			else{
				SelectTileset();
			}
		}
		else{
			PutSummonSprite();
		}
	}

	/// <summary>
	/// Vowels swap in the SpyFaceV sprite; consonants keep the prefab's own sprite. Flashing starts
	/// 2 s later.
	/// </summary>
	public void InfectedSpy(){
		obstacleBehaviorScript.SpyBehaviorCall();

		SpyFaceInstance = Instantiate(SpyFace, gameObject.transform.position, Quaternion.identity);
		if(letterPropertiesScript.IsVowel){
			SpyFaceInstance.GetComponent<SpriteRenderer>().sprite = SpyFaceV;
		}
		SpyFaceInstance.transform.parent = gameObject.transform;
		SpyFaceInstance.transform.localPosition = new Vector3(0,0,-0.1f);

		Invoke("SpyFaceAnim", 2);
	}

	public void TileBurned(int i, Vector3 dir){
		// Dir is stored in a field because StartCoroutine with a method name passes only one
		// argument, the delay.
		Dir = dir;
		StartCoroutine("BombedDelay", i);
	}

	/// <summary>
	/// The wait is 0.02 s per delay step, e.g. delay 5 waits 0.1 s, which staggers tiles hit at
	/// different distances. Delay 0, as ReStart passes, skips both the wait and the spin. The
	/// bombed sprite follows 0.08 s after the trap letter changes; the P sprites are used when the
	/// tile is not clickable.
	/// </summary>
	IEnumerator BombedDelay(int delay){
		if(delay > 0){
			yield return new WaitForSeconds(0.02f*delay);
		}

        if (!gameObject.activeSelf)
        {
            yield break;
        }

		PutLetterOnBombedObject();
		
		if(delay>0){
			for(int i=0; i<transform.childCount; i++){
				// Every child spins 1080 degrees, three full turns, around Dir over 1.5 s.
				LeanTween.rotateAroundLocal(transform.GetChild(i).gameObject, Dir, 1080, 1.5f).setEase(LeanTweenType.easeOutQuad);
			}
		}

		yield return new WaitForSeconds(0.08f);
		if(letterPropertiesScript.IsVowel){
			if(Tcontroller.clickable)
				ChildSpriteRenderer.sprite = BombedVowel;
			else
				ChildSpriteRenderer.sprite = BombedVowelP;
		}
		else{
			if(Tcontroller.clickable)
				ChildSpriteRenderer.sprite = Bombed;
			else
				ChildSpriteRenderer.sprite = BombedConsP;
		}
	}

	/// <summary>
	/// Re-applies the look for the tile's current state. It uses Tcontroller and
	/// ChildSpriteRenderer without looking them up, so PopulateTile must have run first. Bomb 1 or
	/// 2 gets the bombed look at once; Ice 1 shows a cracked sprite with no pressed variant; a big
	/// tile is left as it is.
	/// </summary>
	public void ReStart(){
		if(!gameObject.activeSelf){
			return;
		}
		if(letterPropertiesScript==null){
			letterPropertiesScript = GetComponent<letterProperties>();
		}

		if(letterPropertiesScript.Ghost==1){
			if(Tcontroller.clickable)
				ChildSpriteRenderer.sprite = Ghost;
			else
				ChildSpriteRenderer.sprite = GhostP;
		}
		else if(letterPropertiesScript.Bomb==1 || letterPropertiesScript.Bomb==2){
			StartCoroutine("BombedDelay", 0);
		}
		else if(letterPropertiesScript.Ice==2){
			if(letterPropertiesScript.IsVowel){
				if(Tcontroller.clickable)
					ChildSpriteRenderer.sprite = IceVowel;
				else
					ChildSpriteRenderer.sprite = IceVowelP;
			}
			else{
				if(Tcontroller.clickable)
					ChildSpriteRenderer.sprite = IceCons;
				else
					ChildSpriteRenderer.sprite = IceConsP;
			}
			// Each call with Ice 2 creates fresh loop and punch instances.
			Snow = Instantiate(IceLoop, transform);
			IcePunchInstance = Instantiate(IcePunchPrefab, transform);
			PutLetterOnIceObject();
		}
		else if(letterPropertiesScript.Ice==1){
			if(letterPropertiesScript.IsVowel){
				ChildSpriteRenderer.sprite = IceVowelCrack;
			}
			else{
				ChildSpriteRenderer.sprite = IceConsCrack;
			}
		}
		else if(letterPropertiesScript.IsBig){

		}
	}

	public void PlayIceTouch(){
		// Skips quietly when the punch instance or its ParticleSystem is missing.
		if(IcePunchInstance != null && IcePunchInstance.GetComponent<ParticleSystem>() != null){
			IcePunchInstance.GetComponent<ParticleSystem>().Play();
		}
	}

	/// <summary>
	/// The Put…Letter methods share one TrapLetter renderer, created once under ChildSprite, and
	/// later calls only swap its sprite. For example, bomb to bombed reuses the same child. The
	/// sprite is looked up by this tile's GameObject name and a trap type.
	/// </summary>
	void PutLetterOnIceObject(){
		if(TrapLetter == null){
			TrapLetter = Instantiate(TrapLetterPrefab, ChildSprite.transform).GetComponent<SpriteRenderer>();
		}
		
		TrapLetter.sprite = tilesetManager.GetTrapLetter(gameObject.name, TrapType.Ice);
	}
	void PutLetterOnBomb(){
		if(TrapLetter == null){
			TrapLetter = Instantiate(TrapLetterPrefab, ChildSprite.transform).GetComponent<SpriteRenderer>();
		}

		TrapLetter.sprite = tilesetManager.GetTrapLetter(gameObject.name, TrapType.Bomb);
	}

	void PutLetterOnBombedObject(){
		if(TrapLetter == null){
			TrapLetter = Instantiate(TrapLetterPrefab, ChildSprite.transform).GetComponent<SpriteRenderer>();
		}

		TrapLetter.sprite = tilesetManager.GetTrapLetter(gameObject.name, TrapType.Bombed);
	}

	void PutFlagOnBomb(){
		GameObject Flag = Instantiate(BombFlag, ChildSprite.transform);
		Tcontroller.BombFlag = Flag;
	}

	void PutLetterOnMagnet(){
		if(TrapLetter == null){
			TrapLetter = Instantiate(TrapLetterPrefab, ChildSprite.transform).GetComponent<SpriteRenderer>();
		}

		TrapLetter.sprite = tilesetManager.GetTrapLetter(gameObject.name, TrapType.Mag);
		// The magnet letter sits 0.28 lower than the other trap letters.
		TrapLetter.transform.localPosition = new Vector3(0,-0.28f,-0.1f);
	}

	/// <summary>
	/// Codes 1 to 6 map to Ice, Eye, Spy, Big, Bomb and Mag; the ghost summon passes 2, so it gets
	/// the Eye letter. Any other value leaves the sprite unchanged.
	/// </summary>
	void PutSummonLetter(int type){
		if(TrapLetter == null){
			TrapLetter = Instantiate(TrapLetterPrefab, ChildSprite.transform).GetComponent<SpriteRenderer>();
		}

		switch(type){
			case 1:	TrapLetter.sprite = tilesetManager.GetSummonLetter(gameObject.name, TrapType.Ice);		break;
			case 2: TrapLetter.sprite = tilesetManager.GetSummonLetter(gameObject.name, TrapType.Eye);		break;
			case 3: TrapLetter.sprite = tilesetManager.GetSummonLetter(gameObject.name, TrapType.Spy);		break;
			case 4:	TrapLetter.sprite = tilesetManager.GetSummonLetter(gameObject.name, TrapType.Big);		break;
			case 5: TrapLetter.sprite = tilesetManager.GetSummonLetter(gameObject.name, TrapType.Bomb);		break;
			case 6: TrapLetter.sprite = tilesetManager.GetSummonLetter(gameObject.name, TrapType.Mag);		break;
		}
	}

	/// <summary>
	/// The first summon flag that is set wins. If none is set the sprite stays as it was, but the
	/// press overlay is still created. Tcontroller must already be cached by PopulateTile.
	/// </summary>
	public void PutSummonSprite(){
		if(letterPropertiesScript==null){
			letterPropertiesScript = GetComponent<letterProperties>();
		}

		if(ChildSprite == null){
			ChildSprite = transform.Find("sprite").gameObject;
		}
		if(ChildSpriteRenderer == null){
			ChildSpriteRenderer = ChildSprite.GetComponent<SpriteRenderer>();
		}

		if(letterPropertiesScript.IsIceSummon){
			ChildSpriteRenderer.sprite = SummonIce;
			Tcontroller.previousSprite = SummonIce;
			PutSummonLetter(1);
		}
		else if(letterPropertiesScript.IsGhostSummon){
			ChildSpriteRenderer.sprite = SummonGhost;
			Tcontroller.previousSprite = SummonGhost;			
			PutSummonLetter(2);
		}
		else if(letterPropertiesScript.IsSpySummon){
			ChildSpriteRenderer.sprite = SummonSpy;
			Tcontroller.previousSprite = SummonSpy;
			PutSummonLetter(3);
		}
		else if(letterPropertiesScript.IsBigSummon){
			ChildSpriteRenderer.sprite = SummonBig;
			Tcontroller.previousSprite = SummonBig;
			PutSummonLetter(4);
		}
		else if(letterPropertiesScript.IsBombSummon){
			ChildSpriteRenderer.sprite = SummonBomb;
			Tcontroller.previousSprite = SummonBomb;
			PutSummonLetter(5);
		}
		else if(letterPropertiesScript.IsMagnetSummon){
			ChildSpriteRenderer.sprite = SummonMagnet;
			Tcontroller.previousSprite = SummonMagnet;
			PutSummonLetter(6);
		}

		// The press overlay is stored so SummonIsPressed can toggle it; calling that before this
		// method finds SumPinstance null.
		SumPinstance = Instantiate(SummonPress, transform.position, Quaternion.identity);
		SumPinstance.transform.parent = transform;
		SumPinstance.transform.localPosition = SummonPressPos;
	}

	public void SummonIsPressed(bool p){
		if(p)
			SumPinstance.SetActive(true);
		else
			SumPinstance.SetActive(false);
	}

	/// <summary>
	/// Builds a separate copy one unit lower in z that shows previousSprite. The copy takes over
	/// the trap letter and carries fire and particles below it, then StartAscent moves it. The
	/// smoke is only shifted 0.3 down in world space and is not parented to the copy.
	/// </summary>
	public void SummonExit(){
		Vector3 VectorTransform = transform.position;
		VectorTransform.z-=1;
		GameObject ExitInstance = Instantiate(SummonSwap, VectorTransform, Quaternion.identity);
		ExitInstance.GetComponent<SpriteRenderer>().sprite = Tcontroller.previousSprite;

		if(TrapLetter != null){
			TrapLetter.transform.SetParent(ExitInstance.transform);
			TrapLetter.transform.localPosition = new Vector3(0,0,-0.1f);
			TrapLetter.transform.localScale = Vector3.one;
		}

		GameObject SFire = Instantiate(SummonFire, transform.position, Quaternion.identity);
		SFire.transform.parent = ExitInstance.transform;
		SFire.transform.localPosition = new Vector3(0f, -0.6f, 0.1f);
		SFire = Instantiate(SummonPartic, transform.position, Quaternion.identity);
		SFire.transform.parent = ExitInstance.transform;
		SFire.transform.localPosition = new Vector3(0f, -0.95f, 0.2f);


		SFire = Instantiate(SummonSmoke, transform.position, Quaternion.identity);
		SFire.transform.position = new Vector3(SFire.transform.position.x, SFire.transform.position.y - 0.3f, SFire.transform.position.z);

		ExitInstance.GetComponent<SummonBasicScript>().StartAscent();
	}
	
	/// <summary>
	/// Reuses the summon fire flipped vertically (y scale -1) above the tile at 0.6, with particles
	/// at 0.95, mirroring the offsets in SummonExit. RemoveTrapTail destroys only the pair held in
	/// these two fields.
	/// </summary>
	public void SetTrapTail(){
		TrapFire = Instantiate(SummonFire, transform.position, Quaternion.identity);
		TrapFire.transform.parent = gameObject.transform;
		TrapFire.transform.localPosition = new Vector3(0f, 0.6f, 0.1f);
		TrapFire.transform.localScale = new Vector3(1f, -1f, 1f);
		TrapParts = Instantiate(SummonPartic, transform.position, Quaternion.identity);
		TrapParts.transform.parent = gameObject.transform;
		TrapParts.transform.localPosition = new Vector3(0f, 0.95f, 0.2f);
	}

	public void RemoveTrapTail(){
		if(TrapFire != null){
			Destroy(TrapFire);
		}
		if(TrapParts != null){
			Destroy(TrapParts);
		}
	}

	void PutIceDots(){
		GameObject ice = Instantiate(IceDotsObject);
		ice.transform.parent = gameObject.transform;
		ice.name = "IceDots";
		ice.transform.localScale = new Vector3(1,1,1);
		ice.transform.localPosition = new Vector3(0,0,-0.1f);
	}

	/// <summary>
	/// Deactivating and reactivating the loop object makes its Animator start over. Once the loop
	/// is destroyed, the repeating invoke cancels itself.
	/// </summary>
	void AnimMloop(){
		if(Mloop == null){
			CancelInvoke("AnimMloop");
			return;
		}

		Mloop.gameObject.SetActive(false);
		Mloop.gameObject.SetActive(true);
	}

	/// <summary>
	/// Each flash fades to alpha 0.5 in 0.2 s, then to 0 after 0.25 s. The next call is scheduled
	/// with SpyLoop before it is shortened. The gaps are 2 s (from InfectedSpy), 2, 1.5, 1.1, 0.8,
	/// then 0.5 from then on.
	/// </summary>
	void SpyFaceAnim(){
		if(SpyFaceInstance == null){
			CancelInvoke("SpyFaceAnim");
			return;
		}

		LeanTween.alpha(SpyFaceInstance, 0.5f, 0.2f);
		LeanTween.alpha(SpyFaceInstance, 0, 0.2f).setDelay(0.25f);
		Invoke("SpyFaceAnim", SpyLoop);
		
		if(SpyLoopCount<4){
			SpyLoopCount++;
			switch(SpyLoopCount){
				case 1: SpyLoop = 1.5f;		break;
				case 2: SpyLoop = 1.1f;	break;
				case 3: SpyLoop = 0.8f;	break;
				case 4: SpyLoop = 0.5f;		break;
			}
		}
	}

	/// <summary>
	/// State 1 means fallen, with the BigFall sound and HasFallen; any other value sets Damaged. If
	/// the face or its Animator is not there yet, one retry runs after 0.2 s. A second call before
	/// then overwrites bfstate, so both delayed runs use the latest state.
	/// </summary>
	public void BigFaceState(int State){
		if(LocalBigFace != null && LocalBigFace.GetComponent<Animator>() != null){
			if(State.Equals(1)){
				AudioManager.Instance.PlayEffect2(BigFall);
				LocalBigFace.GetComponent<Animator>().SetBool("HasFallen", true);
			}
			else{
				LocalBigFace.GetComponent<Animator>().SetBool("Damaged", true);
			}
		}
		else{
			bfstate = State;
			Invoke("BigFaceDelayedState", 0.2f);
		}
	}

	void BigFaceDelayedState(){
		if(LocalBigFace != null && LocalBigFace.GetComponent<Animator>() != null){
			if(bfstate.Equals(1)){
				AudioManager.Instance.PlayEffect2(BigFall);
				LocalBigFace.GetComponent<Animator>().SetBool("HasFallen", true);
			}
			else{
				LocalBigFace.GetComponent<Animator>().SetBool("Damaged", true);
			}
		}
	}


	/// <summary>
	/// Moves the child sprite to local y 0.1 and back, ping-pong twice. On completion it calls
	/// itself, so pulsing goes on until CancelPulse. The isTweening check stops a second call from
	/// stacking another tween.
	/// </summary>
	public void PulseLetter(){
		if (!LeanTween.isTweening(PulseId))
        {
            PulseId = LeanTween.moveLocalY(ChildSprite.gameObject, 0.1f, 0.1f).setRepeat (2).setLoopPingPong ().setOnComplete (PulseLetter).id;
        }
	}

	public void CancelPulse(){
		if (LeanTween.isTweening(PulseId))
		{
			// Cancels by id without running onComplete, so the pulse does not restart, then eases
			// the sprite back to y 0 in 0.1 s.
			LeanTween.cancel(ChildSprite.gameObject, PulseId, false);
			LeanTween.moveLocalY(ChildSprite.gameObject, 0, 0.1f);
		}
	}

	public void PutPillShine(){
		// StartCoroutine fails on an inactive object; ShinePill checks again after its 0.4 s wait.
		if(gameObject.activeSelf)
			StartCoroutine("ShinePill");
	}

	IEnumerator ShinePill(){
		yield return new WaitForSeconds(0.4f);

        if (gameObject.activeSelf)
        {
            GameObject PillShineInstance;

            if (letterPropertiesScript.IsVowel)
            {
                PillShineInstance = Instantiate(PillShineVoc, gameObject.transform.position, Quaternion.identity);
            }
            else
            {
                PillShineInstance = Instantiate(PillShineCons, gameObject.transform.position, Quaternion.identity);
            }
            PillShineInstance.transform.parent = gameObject.transform;
            PillShineInstance.transform.localPosition = PillShinePos;
        }
	}

	/// <summary>
	/// The cross sits at z -0.15, ahead of the -0.1 overlays. After 1.85 s it shrinks to zero in
	/// 0.4 s with easeInBack and is then destroyed.
	/// </summary>
	public void PutRedCross(){
		CrossInstance = Instantiate(RedCross, transform.position, Quaternion.identity);
		CrossInstance.transform.SetParent(transform);
		CrossInstance.transform.localPosition = new Vector3(0, 0, -0.15f);

		StartCoroutine("AnimateCross");
	}

	IEnumerator AnimateCross(){
		yield return new WaitForSeconds(1.85f);

		if(gameObject.activeSelf && CrossInstance){
			LeanTween.scale(CrossInstance, Vector3.zero, 0.4f).
				setEase(LeanTweenType.easeInBack).setOnComplete(KillCross);
		}
	}

	void KillCross(){
		Destroy(CrossInstance);
	}

	/// <summary>
	/// Fetches the normal and pressed sprites by this GameObject's name and stores both on
	/// touchController. A tile that is not clickable shows the pressed one.
	/// </summary>
	public void SelectTileset(){
		Tcontroller.previousSprite = tilesetManager.GetSprite(gameObject.name);
		Tcontroller.PressedSprite = tilesetManager.GetPressedSprite(gameObject.name);
		
		if(Tcontroller.clickable)
			ChildSpriteRenderer.sprite = Tcontroller.previousSprite;
		else
			ChildSpriteRenderer.sprite = Tcontroller.PressedSprite;
	}

	public void ResetTileset(){
		// clickable is set before the check, so the normal sprite is shown.
		Tcontroller.clickable = true;
		Tcontroller.previousSprite = tilesetManager.GetSprite(gameObject.name);
		Tcontroller.PressedSprite = tilesetManager.GetPressedSprite(gameObject.name);
		
		if(Tcontroller.clickable)
			ChildSpriteRenderer.sprite = Tcontroller.previousSprite;
		else
			ChildSpriteRenderer.sprite = Tcontroller.PressedSprite;
	}

	/// <summary>
	/// Returns the plain tileset sprite for this letter, whatever trap or summon look the tile
	/// shows now.
	/// </summary>
	public Sprite GetLetterSprite(){
		return tilesetManager.GetSprite(gameObject.name);
	}

}
