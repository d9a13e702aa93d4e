/*
 * Keeps a pool of tile GameObjects for the board and four lists that share one index per tile: the
 * objects, their in-use flags, and their cached letterProperties and touchController components.
 * Tiles are handed out by GetFreeTile and parked again by ReturnTile. Board rerolls squash tiles
 * to zero width, reset and rename them with the new letters, then stretch them back. indexesTyped
 * must be filled by GetIndexOfTypedTiles before any reroll that touches only used tiles. The class
 * also clears obstacles in the pill pass, picks the fullest column, checks list sync every 10 s,
 * and plays the word-length banner and word-type colour flash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using System.Text;
using UnityEngine.UI;
using System;

public class TilesController : MonoBehaviour{
	/// <summary>
	/// Parking spot for idle tiles; new tiles spawn here and ReturnTile moves freed tiles back
	/// here.
	/// </summary>
	private Vector3 DefaultPos = new Vector3(-10,0,0);
	
	public GameObject TilePrefab;
	public GameObject TilesHolder;

	private gameConstructor GameC;
	private OpTilesController OpTiles;
	
	/// <summary>
	/// Index n in TilesList, TilesUse, LpComponents and TcComponents always refers to the same
	/// tile, so any add or remove must touch all four lists together, as GetFreeTile and
	/// AssertTilesSync do. The 72 is only the starting capacity.
	/// </summary>
	private List<GameObject> TilesList = new List<GameObject>(72);
	/// <summary>
	/// True while a tile is handed out. ReturnTile clears it unless KillType is 13.
	/// </summary>
	private List<bool> TilesUse = new List<bool>(72);
	private List<letterProperties> LpComponents = new List<letterProperties>(72);
	private List<touchController> TcComponents = new List<touchController>(72);
	
	private float tileScale; 

	private Vector3 curTileScale = Vector3.one;

	/// <summary>
	/// Loop counters shared by several methods. GetFreeTile, ReturnTile, GetIndexOfTypedTiles and
	/// others overwrite them, which is why the loops that call ReturnTile declare their own local i
	/// and j.
	/// </summary>
	private int i, j, k, l;

	public int lastBoardSize = 0; //we need this because the user can press next while the board is out

	/// <summary>
	/// Last value passed to SetGravity, reapplied to tiles created while a reroll grows the board.
	/// </summary>
	private bool curGravitySet;

	private GameObject Ch;

	/// <summary>
	/// Reused list filled by GetIndexOfTypedTiles. It stays null until that method first runs, and
	/// AnimUsedTilesReroll and the onlyUsedTiles reroll path read it.
	/// </summary>
	private List<int> indexesTyped;

	private int ObsActive = 0;

	/// <summary>
	/// Whether the banner cones are shown, so FireConfeti and HideBanner toggle them only when the
	/// state changes.
	/// </summary>
	private bool ConesActive = true;

	public float tileWidth;

	//Candy section
	private bool LengthActive = false;
	public RectTransform LengthBanner;
	public RectTransform Cone1;
	public RectTransform Cone2;

	public GameObject LengthEmmiter1;
	public GameObject LengthEmmiter2;
	/// <summary>
	/// Emission modules cached in Start; setting rateOverTime on them changes the live particle
	/// systems.
	/// </summary>
	private ParticleSystem.EmissionModule m1;
	private ParticleSystem.EmissionModule m2;

	public Image BannerImg;
	public TextMeshProUGUI BannerTxt;
	public Sprite Gold,Silver,Meh;
	/// <summary>
	/// True while both confetti emitters run at the high rate of 60 instead of 25.
	/// </summary>
	private bool IsCurrentHigh = false;

	private Color32 Green = new Color32(2,163,131, 255);
	private Color32 Blue =new Color32(104,170,168, 255);
	private Color32 Red = new Color32(185,63,78, 255);
	private Color32 Yellow = new Color32(245,184,79, 255);

	public Image TypeCandyBg;
	public Image TypeCandyCirc;
	public Sprite G,B,R,Y;
	/// <summary>
	/// Set while the word-type flash plays. AnimType ignores new requests until TypeCandyOut clears
	/// it.
	/// </summary>
	private bool IsAnim = false;
	// Use this for initialization
	void Start () {
		GameC = Camera.main.GetComponent<gameConstructor>();
		SetTileScale();
		// Pre-creates 30 tiles under TilesHolder, each at the scale for the current board width
		// and marked free.
		for(i=0;i<30;i++){
			TilesList.Add((GameObject)Instantiate(TilePrefab, DefaultPos, Quaternion.identity));
			TcComponents.Add(TilesList[i].GetComponent<touchController>());
			LpComponents.Add(TilesList[i].GetComponent<letterProperties>());
			TilesList[i].transform.parent = TilesHolder.transform;
			TilesList[i].transform.localScale = curTileScale;
			TilesUse.Add(false);
		}
		m1 = LengthEmmiter1.GetComponent<ParticleSystem>().emission;
		m2 = LengthEmmiter2.GetComponent<ParticleSystem>().emission;
		OpTiles = Camera.main.GetComponent<OpTilesController>();
		// AssertTilesSync repairs the lists every 10 s, starting after 10 s. ReturAllTiles cancels
		// it.
		InvokeRepeating("AssertTilesSync", 10, 10f);
		FirstTileTc = TilesList[0].GetComponent<touchController>();
		if(DataControl.Instance.IsTallRatio()) LengthBanner.anchoredPosition = new Vector2(0,DataControl.Instance.AspectNormalized(622,660));
	}

	/// <summary>
	/// Widths 3, 4 and 8 have fixed scales; any other width uses 0.5 + 0.5^(width-3). For example,
	/// width 5 gives 0.5 + 0.25 = 0.75 and width 6 gives 0.625.
	/// </summary>
	private void SetTileScale() {
		if(gameConstructor.boardSize.width.Equals(3)){
			tileScale = 1.33f;
		}else if(gameConstructor.boardSize.width.Equals(4)){
			tileScale = 1;
		}else if (gameConstructor.boardSize.width.Equals(8)) { //Special size for challenge
			tileScale = .5f;
		}else{
			tileScale = (.5f + Mathf.Pow (.5f, gameConstructor.boardSize.width - 3));
		}
		curTileScale = new Vector3(tileScale,tileScale,1);
	}


	/// <summary>
	/// Returns the first tile in list order whose flag is false and marks it used, without
	/// activating it or moving it. When forceNew is set, or no tile is free, a new tile is created
	/// at DefaultPos, parented, scaled and appended to all four lists already marked as used.
	/// </summary>
	public GameObject GetFreeTile(bool forceNew=false){
		if(!forceNew){
			for(i=0;i<TilesList.Count;i++){
				if(TilesUse[i].Equals(false)){
					TilesUse[i] = true;
					return TilesList[i];
				}
			}
		}
		TilesList.Add((GameObject)Instantiate(TilePrefab, DefaultPos, Quaternion.identity));
		TcComponents.Add(TilesList[TilesList.Count-1].GetComponent<touchController>());
		LpComponents.Add(TilesList[TilesList.Count-1].GetComponent<letterProperties>());
		TilesList[TilesList.Count-1].transform.parent = TilesHolder.transform;
		TilesList[TilesList.Count-1].transform.localScale = curTileScale;
		TilesUse.Add(true);
		return TilesList[TilesList.Count-1];
	}
	//TypeKill
	//1 = when clicking reroll 
	//2 = when tile moved to submit
	//3 = index word rdy
	//4 = spy is activated
	//5 = only button reroll (non visual)
	//6 = this is used with button reroll
	//7 = we know tile has to get hide because of bomb
	//8 = letter is about to get released (scaled to zero)
	//9 = need to end everything (e.g. if we get a new game)
	//10 = sell off
	//11 = player gets dealt new letters
	//13 = dont put position
	public void ReturnTile(GameObject TileReturned, int KillType){
		// IndexOf gives -1 for a tile not in the pool, and the indexing that follows would then
		// throw.
		i = TilesList.IndexOf(TileReturned);
		TilesList[i].SetActive(false);
		// KillType 13 keeps the tile marked in use and leaves its position, so a reroll can reuse
		// the same tile in place.
		if(!KillType.Equals(13)){
			TilesList[i].transform.position = DefaultPos;
			TilesUse[i]=false;
		}
		TcComponents[i].ResetTile();
		// Keeps the child named "sprite" but destroys that child's own children and resets its
		// scale; every other child is destroyed. Unity defers Destroy until the end of the frame,
		// so childCount does not shrink during this loop.
		for (k=0;k<TilesList[i].transform.childCount;k++){
			Ch = TilesList[i].transform.GetChild(k).gameObject;
			if (Ch.name.Equals("sprite")){
				// Only KillType 3 recentres the sprite, and only KillType 4 restores its white
				// colour.
				if(KillType.Equals(3))Ch.transform.localPosition = Vector3.zero;
				if(KillType.Equals(4)) Ch.GetComponent<SpriteRenderer>().color = Color.white;
				for (l=0;l<Ch.transform.childCount;l++){
					Destroy(Ch.transform.GetChild(l).gameObject);
				}
				Ch.transform.localScale = Vector3.one;
			}else{
				Destroy(Ch);
			}
		}
		// A tile lifted out of TilesHolder, for example while it is in a word, is put back under
		// it.
		if(!TileReturned.transform.parent.Equals(TilesHolder.transform)){
			TileReturned.transform.parent = TilesHolder.transform;
		}
	}

	/// <summary>
	/// Stops the periodic sync check first, so it cannot run while the tiles are being hidden.
	/// </summary>
	public void ReturAllTiles(){
		CancelInvoke("AssertTilesSync");
		StartCoroutine(ReturnAllTilesCo());
	}

	/// <summary>
	/// After 1.4 s, deactivates one tile every two frames. The TilesUse flags are left unchanged.
	/// </summary>
	private IEnumerator ReturnAllTilesCo(){
		yield return new WaitForSeconds(1.4f);
		for(int i=0;i<TilesList.Count;i++){
			if(TilesList[i]!=null){
				TilesList[i].SetActive(false);
				yield return null;
				yield return null;
			}
		}
	}

	/// <summary>
	/// With gravity on, only Y stays free so tiles fall straight down their column; with it off,
	/// every position is frozen. The value is stored for tiles created later.
	/// </summary>
	public void SetGravity(bool set){
		curGravitySet = set;
		Rigidbody Crb;
		for(int i=0;i<TilesList.Count;i++){
			Crb = TilesList[i].GetComponent<Rigidbody>();
			Crb.useGravity = set;
			Crb.constraints = set?RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ : RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		}
	}

	/// <summary>
	/// A tile counts as typed when it is active but no longer clickable. The same list object is
	/// returned each time and cleared on the next call, so a caller that holds it will see it
	/// change.
	/// </summary>
	public List<int> GetIndexOfTypedTiles(){
		if(indexesTyped == null){
			indexesTyped = new List<int>();
		}else{
			indexesTyped.Clear();
		}
		for(i=0;i<TilesList.Count;i++){
			if(TilesList[i].activeSelf && !TcComponents[i].clickable){
				indexesTyped.Add(i);
			}
		}
		return indexesTyped;
	}

	public int GetIndexOfTile(GameObject t){
		return TilesList.IndexOf(t);
	}

	/// <summary>
	/// Squashes active tiles to zero width in 0.2 s, or only the typed tiles when onlyUsedTiles is
	/// set. AnimBackChallengeBoardReroll then refills them 0.21 s later.
	/// </summary>
	public void AnimChallengeBoardReroll(char[]board, bool onlyUsedTiles = false){
		for(int i=0;i<TilesList.Count;i++){
			if(TilesList[i].activeSelf){
				if(!onlyUsedTiles || (onlyUsedTiles && !TcComponents[i].clickable)) LeanTween.scaleX(TilesList[i],0,0.2f).setEase(LeanTweenType.easeInCubic);
			}
		}
		StartCoroutine(AnimBackChallengeBoardReroll(board,onlyUsedTiles));

	}

	/// <summary>
	/// Tiles whose index is in indexesToOmit are neither squashed nor refilled, so they keep their
	/// letters.
	/// </summary>
	public void AnimChallengeBoardReroll(char[]board, List<int> indexesToOmit){
		for(int i=0;i<TilesList.Count;i++){
			if(TilesList[i].activeSelf && !indexesToOmit.Contains(i)){
				LeanTween.scaleX(TilesList[i],0,0.2f).setEase(LeanTweenType.easeInCubic);
			}
		}
		StartCoroutine(AnimBackChallengeBoardReroll(board,false,indexesToOmit));
	}

	/// <summary>
	/// Relies on indexesTyped from an earlier GetIndexOfTypedTiles call; only those tiles are
	/// squashed and later refilled.
	/// </summary>
	public void AnimUsedTilesReroll(char[]board){
		if(indexesTyped.Count > 0){
			StringBuilder builder = new StringBuilder("typed letter indexes: ");
			foreach (int i in indexesTyped) {
				builder.Append(i).Append(", ");
			}
			Debug.Log(builder.ToString());
		}
		for(int i=0;i<indexesTyped.Count;i++){
			LeanTween.scaleX(TilesList[indexesTyped[i]],0,0.2f).setEase(LeanTweenType.easeInCubic);
		}
		StartCoroutine(AnimBackChallengeBoardReroll(board,true));
	}

	/// <summary>
	/// Runs once the squash tween has ended. If the board size changed, it first frees or adds
	/// tiles and places them at zero width. Each tile to refill is then reset with KillType 13,
	/// renamed to its new letter, marked for traps, and stretched back one frame later.
	/// </summary>
	private IEnumerator AnimBackChallengeBoardReroll(char[]board, bool onlyUsedTiles, List<int> omit = null){
		yield return new WaitForSeconds(0.21f);
		// The first reroll only records the size, so no tiles are added or removed.
		if(lastBoardSize < 1){
			lastBoardSize = board.Length;
		}else{
			if(!lastBoardSize.Equals(board.Length)){
				if(lastBoardSize > board.Length){
					// Shrinking frees the tiles past the new length from the top down. For
					// example, going from 16 to 9 returns indexes 15 through 9.
					for(int j=lastBoardSize-1;j>=board.Length;j--){
						ReturnTile(TilesList[j],14);
					}
				}else{
					for(int j=lastBoardSize-1;j<board.Length;j++){
						// When the pool is too short, a new tile is forced and given the stored
						// gravity settings, because SetGravity only reached the tiles that existed
						// when it ran.
						if(TilesList.Count<=j){
							GameObject t = GetFreeTile(true);
							Rigidbody rb = t.GetComponent<Rigidbody>();
							rb.useGravity = curGravitySet;
							rb.constraints = curGravitySet?RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ : RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
							t.SetActive(true);
						}else{
							if(!TilesList[j].activeSelf){
								TilesList[j].SetActive(true);
								TilesUse[j] = true;
							}
						}
					}
				}
				// SetTileScale reads gameConstructor.boardSize, so the new width must already be
				// set there for the tiles to get the right scale.
				SetTileScale();
				yield return null;
				for(int j=0;j<TilesList.Count;j++){
					// Resized boards move every kept tile to its new slot at zero width, ready for
					// the stretch-back tween.
					if(TilesList[j].activeSelf && j<board.Length && (omit == null || (omit != null && !omit.Contains(j)))){
						TilesList[j].transform.localScale = new Vector3(0, tileScale, 1);
						TilesList[j].transform.position = GameC.GetNewTilePosByIndex(j);
					}
				}
				lastBoardSize = board.Length;
				yield return null;
			}
		}
		for(int i=0;i<TilesList.Count;i++){
			// A tile is refilled when it is active, inside the new board, allowed by onlyUsedTiles
			// (it must be in indexesTyped), and not omitted.
			if(TilesList[i].activeSelf && i < board.Length && ((!onlyUsedTiles || (onlyUsedTiles && indexesTyped.Contains(i))) && (omit == null || (omit != null && !omit.Contains(i))))){
				ReturnTile(TilesList[i],13);
				// The object name holds the tile's letter; NumOfActiveTilesWithLetter reads the
				// first character of this name.
				TilesList[i].name = board[i].ToString();
				// On trap challenges, tiles at GameC.posOfChallengeTraps become bombs and the rest
				// are set normal.
				if(GameC.OnTrapChallenge()){
					if(GameC.posOfChallengeTraps.Contains(i)){
						LpComponents[i].Bomb = 2;
						LpComponents[i].OriginalBomb = true;
					}else{
						LpComponents[i].Normal = 1;
					}
				}
				// ReturnTile just deactivated the tile, so it is switched back on a frame later,
				// after its destroyed children are gone.
				StartCoroutine(SetTileActiveOnNextFrame(i));
			}
		}
		// Called once the refills are scheduled, while the stretch tweens are still running.
		GameC.BoardRerollOutFinished();
	}

	private IEnumerator SetTileActiveOnNextFrame(int num){
		yield return null;
		TilesList[num].SetActive(true);
		LeanTween.scaleX(TilesList[num], tileScale, 0.2f).setEase(LeanTweenType.easeOutCubic);
	}
	public void ResetAllTiles(){
		StartCoroutine(ResetAllTilesCo());
	}

	/// <summary>
	/// After 1.2 s, returns each used, active tile that is not being destroyed with KillType 11,
	/// one tile per frame, and releases its ice joint first.
	/// </summary>
	private IEnumerator ResetAllTilesCo(){
		yield return new WaitForSeconds(1.2f);
		for(int i=0;i<TilesUse.Count;i++){
			if(TilesUse[i] && TilesList[i]!=null && TilesList[i].activeSelf && TcComponents[i]!=null && !TcComponents[i].Destroying){
				TcComponents[i].ResetIceCheckJoint();
				ReturnTile(TilesList[i],11);
				yield return null;
			}
		}
	}

	//nobombtic if no bombs active
	public void StopBombTics(int onIndex = -1){
		if(onIndex < 0 || onIndex >= LpComponents.Count){
			for(int i=0;i<LpComponents.Count;i++){
				if(LpComponents[i].OriginalBomb){
					TcComponents[i].CheckNoBombTic();
				}
			}
		}else{
			TcComponents[onIndex].CheckNoBombTic();
		}
	}

	/// <summary>
	/// Counts tiles that are active, unclickable (in the typed word) and originally bombs.
	/// </summary>
	public int GetNumOfBombsOnWord(){
		int count = 0;
		for(i=0;i<TilesList.Count;i++){
			if(TilesList[i].activeSelf && !TcComponents[i].clickable && LpComponents[i].OriginalBomb){
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Counts in-use flags, not active objects.
	/// </summary>
	public int ActiveTilesNum(){
		int ActiveTilesCount=0;
		for(int i=0;i<TilesUse.Count;i++){
			if(TilesUse[i])ActiveTilesCount++;
		}
		return ActiveTilesCount;
	}
	
	/// <summary>
	/// Calls GetComponent on each in-use tile instead of using the cache. Tiles with no
	/// letterProperties are skipped, and one report is sent naming the last of them.
	/// </summary>
	public letterProperties[] ActiveTilesLp(){ ///without logic
        List<letterProperties> ActiveLpList = new List<letterProperties>();

        bool foundNull = false;
        int curTile = 0;
        letterProperties Lp;
        for (int i=0; i<TilesUse.Count; i++)
        {
            if (TilesUse[i])
            {
                Lp = TilesList[i].GetComponent<letterProperties>();
                if (Lp != null)
                    ActiveLpList.Add(Lp);
                else
                {
                    foundNull = true;
                    curTile = i;
                }
            }   
        }
        if (foundNull)
			Bugsnag.Notify(new Exception("Method ActiveTiles() found a null letterproperties reference on object name: " + TilesList[curTile].name));

        return ActiveLpList.ToArray();
    }

	///when true : only normal tiles are counted
	public List<letterProperties> ActiveTiles(bool ForSpy){
		List<letterProperties> ActiveLpList = new List<letterProperties>();

        bool foundNull = false;
        int curTile = 0;
        letterProperties Lp;
        for (int i=0; i<TilesUse.Count; i++)
        {
            if (TilesUse[i])
            {
                Lp = LpComponents[i];
                if (Lp != null)
                {
	                if (ForSpy)
	                {
	                    if (Lp.Normal.Equals(1))
	                        ActiveLpList.Add(Lp);
	                }
	                else
	                {
	                    ActiveLpList.Add(Lp);
	                }
	            }
                else
                {
                    foundNull = true;
                    curTile = i;
                }
            }
        }
        if (foundNull)
			Bugsnag.Notify(new Exception("Method ActiveTiles() found a null letterproperties reference on object name: " + TilesList[curTile].name));

        return ActiveLpList;
	}

	public void StartPillRoutine(){
		StartCoroutine(PillbCo());
	}

	private IEnumerator PillbCo(){

		// Each active tile that is neither normal nor a summon waits 0.03 s, then only the first
		// matching obstacle kind below is cleared. Its game counter is lowered if the obstacle was
		// original, extra children are removed, the tileset is reselected and the tile is counted.
		yield return null; //Do not remove that is to wait until the canvasgroup get reactivated correctly

		int Count = 0;
		bool FoundMag = false;
		// Snapshot taken once; tiles handed out during the pass are not included.
		letterProperties[] ActiveTiles = ActiveTilesLp();
		for (int i=0;i<ActiveTiles.Length;i++){
			if (ActiveTiles[i].gameObject!=null && ActiveTiles[i].gameObject.activeSelf){
				if ((ActiveTiles[i].Normal.Equals(1) || ActiveTiles[i].IsSummon) == false){ //If it's not a summon or a normal tile
					yield return new WaitForSeconds(0.03f);
					if (ActiveTiles[i].Ghost.Equals(1)){
						ActiveTiles[i].gameObject.GetComponent<ObstacleBehavior>().CancelInvoke();
						ActiveTiles[i].Ghost = 0;
						if (ActiveTiles[i].OriginalGhost){
							GameC.NumOfGhost--;
							ActiveTiles[i].OriginalGhost=false;
						}
						ActiveTiles[i].Normal = 1;
						ActiveTiles[i].gameObject.GetComponent<changeTileset>().SelectTileset();
				    }else if (ActiveTiles[i].IsMagnet){
				    	ActiveTiles[i].IsMagnet = false;
				    	ActiveTiles[i].Normal = 1;
				    	FoundMag = true;
						foreach (Transform ch in ActiveTiles[i].transform){
							if (ch.name != "sprite"){
								Destroy(ch.gameObject);
							}else{
								for(int j=0;j<ch.childCount;j++){
									Destroy(ch.GetChild(j).gameObject);
								}
							}
						}
						ActiveTiles[i].gameObject.GetComponent<changeTileset>().SelectTileset();
				    }else if ((ActiveTiles[i].Bomb.Equals(2))){
						ActiveTiles[i].gameObject.GetComponent<ObstacleBehavior>().BombCured();
						ActiveTiles[i].Bomb = 0;
						if (ActiveTiles[i].OriginalBomb){
							GameC.NumOfBombs--;
							ActiveTiles[i].OriginalBomb=false;
						}
						ActiveTiles[i].Normal = 1;
						foreach (Transform ch in ActiveTiles[i].transform){
							if (ch.name != "sprite"){
								Destroy(ch.gameObject);
							}else{
								for(int j=0;j<ch.childCount;j++){
									Destroy(ch.GetChild(j).gameObject);
								}
							}
						}
						ActiveTiles[i].gameObject.GetComponent<changeTileset>().SelectTileset();
				    }else if ((ActiveTiles[i].Bomb.Equals(1))){
						ActiveTiles[i].Bomb = 0;
						ActiveTiles[i].Normal = 1;
						if (ActiveTiles[i].IsVowel) GameC.NumOfVocals++;
						foreach (Transform ch in ActiveTiles[i].transform){
							if (ch.name != "sprite" && ch.name != "VowMark(Clone)" ){
								Destroy(ch.gameObject);
							}else{
								for(int j=0;j<ch.childCount;j++){
									Destroy(ch.GetChild(j).gameObject);
								}
							}
						}
						ActiveTiles[i].gameObject.GetComponent<changeTileset>().SelectTileset();
				    }else if (ActiveTiles[i].Ice.Equals(2) || ActiveTiles[i].Ice.Equals(1)){
				    	if (ActiveTiles[i].OriginalIce){
				    		ActiveTiles[i].gameObject.GetComponent<ObstacleBehavior>().KillOriginalIce();
							ActiveTiles[i].gameObject.GetComponent<ObstacleBehavior>().CancelInvoke();
							GameC.NumOfIce--;
							ActiveTiles[i].OriginalIce=false;
						}
						ActiveTiles[i].Ice = 0;
						ActiveTiles[i].Normal = 1;
						ActiveTiles[i].IsFrozen = false;
						foreach (Transform ch in ActiveTiles[i].transform){
							if (ch.name != "sprite"){
								Destroy(ch.gameObject);
							}else{
								for(int j=0;j<ch.childCount;j++){
									Destroy(ch.GetChild(j).gameObject);
								}
							}
						}
						ActiveTiles[i].gameObject.GetComponent<changeTileset>().SelectTileset();
				    }else if (ActiveTiles[i].IsSpy){
						ActiveTiles[i].gameObject.GetComponent<ObstacleBehavior>().CancelInvoke();
				    	Destroy(ActiveTiles[i].GetComponent<changeTileset>().SpyFaceInstance);
						ActiveTiles[i].IsSpy = false;
						ActiveTiles[i].Normal = 1;
						if (ActiveTiles[i].SpyActivated){
							ActiveTiles[i].SpyActivated = false;
							touchController.SpyActive --;
						}
					}else if (ActiveTiles[i].IsBig){
						ActiveTiles[i].IsBig=false;
						ActiveTiles[i].BigHealth = 0;
						ActiveTiles[i].gameObject.GetComponent<BoxCollider>().size = new Vector3(1.2f,1.4f,1);
						ActiveTiles[i].gameObject.transform.localScale = new Vector3(.5f,.5f,1);
						ActiveTiles[i].Normal=1;
						GameC.NumOfBig--;
						ActiveTiles[i].gameObject.GetComponent<changeTileset>().SelectTileset();
						foreach (Transform ch in ActiveTiles[i].transform){
							if (ch.name != "sprite"){
								Destroy(ch.gameObject);
							}else{
								for(int j=0;j<ch.childCount;j++){
									Destroy(ch.GetChild(j).gameObject);
								}
							}
						}
					}
					// Every tile that reaches here gets the shine and is counted, even if none of
					// the branches above matched.
					ActiveTiles[i].gameObject.GetComponent<changeTileset>().PutPillShine();
					Count++;
				}
			}
		}
		DataControl.Instance.MaxPillCured(Count);
		touchController.SpyActive = 0;
		if (FoundMag) {
			GameC.NumOfMagnet = 0;
			GameC.MagnetOnGame = null;
			GameC.RemoveSparks();
		}
	}

	/// <summary>
	/// Matches only the first character of each active tile's name. Names are set during rerolls.
	/// </summary>
	public int NumOfActiveTilesWithLetter(char letter){
		int count = 0;
		for(i=0;i<TilesList.Count;i++){
			if(TilesList[i].activeSelf){
				if(TilesList[i].name[0].Equals(letter)) count++;
			}
		}
		return count;
	}

	public void SendTilesToOp(){

		OpTiles.GetTilesToSend(ActiveTilesLp());
	}

	/// <summary>
	/// Counts tiles per column, with columns 1 to 8 in indexes 1 to 8 and index 0 unused. A big
	/// tile adds 3 to its own column and to each neighbour inside 1 to 8. On a tie, the column
	/// whose highest collided tile is higher wins. Example: columns 2 and 5 both hold 3 tiles, with
	/// highest y of 0.2 and 1.0, so 5 is returned. With no tiles, every count is 0 and no tie beats
	/// column 1.
	/// </summary>
	public int ColWithMostTiles(){
		bool foundNull = false;
		letterProperties Lp;
		touchController tc;
		int colNum;
		float height;
		int[] colNums = new int[9];
		float[] lowestHeight = new float[]{-4,-4,-4,-4,-4,-4,-4,-4,-4};
		for(int i=0;i<TilesUse.Count;i++){
			if(TilesUse[i] && TilesList[i] != null){
				Lp = TilesList[i].GetComponent<letterProperties>();
				tc = TcComponents[i];
				if(Lp != null && tc != null){
					colNum = Lp.Column;
					// Tiles not yet landed count at height -3. This is still above the default of
					// -4, so such a column can win a tie against an empty column.
					height = tc.collided ? TilesList[i].transform.position.y : -3;
					// Out-of-range column numbers are clamped into 1 to 8, so the arrays are never
					// indexed out of bounds.
					if(colNum < 1){
						colNum = 1;
					}else if(colNum > 8){
						colNum = 8;
					}
					if(Lp.IsBig){
						colNums[colNum] += 3;
						if(colNum+1<9) colNums[colNum+1] += 3;
						if(colNum-1>0) colNums[colNum-1] += 3;
					}else{
						colNums[colNum]++;
					}
					if(lowestHeight[colNum]<height){
						lowestHeight[colNum] = height;
					}
				}else{
					if(Lp == null) Bugsnag.Notify(new Exception("Method ColWithMostTiles() found a null letterproperties reference on object name: " + TilesList[i].name));
					if(tc == null) Bugsnag.Notify(new Exception("Method ColWithMostTiles() found a null touchController reference on object name: " + TilesList[i].name));
				}
			}else if(TilesList[i] == null){
				foundNull = true;
			}
		}
		if(foundNull) Bugsnag.Notify(new Exception("Method ColWithMostTiles() found a null tile reference"));

		int colWithMostTiles = 1; //making the default value the column 1
		int lastCount = 0;
		for(int i=1;i<colNums.Length;i++){
			if(colNums[i] > lastCount){
				lastCount = colNums[i];
				colWithMostTiles = i;
			}else if(colNums[i].Equals(lastCount)){
				if(lowestHeight[i] > lowestHeight[colWithMostTiles]){
					lastCount = colNums[i];
					colWithMostTiles = i;
				}
			}
		}
		if(colWithMostTiles.Equals(0)) colWithMostTiles = 1;
		return colWithMostTiles;
	}

	/// <summary>
	/// Removes destroyed tiles from all four lists, using Unity's == null, which is true for
	/// destroyed objects. The index is stepped back after each removal so the shifted entry is
	/// checked too. Outside challenges, any active tile not marked used is then marked used.
	/// </summary>
	private void AssertTilesSync(){
		bool foundNull = false;
		if(TilesList.Count != TilesUse.Count){
			Bugsnag.Notify(new Exception("Objs and booleans list are uneven!"));
		}
		for(int i=0;i<TilesList.Count;i++){
			if(TilesList[i] == null){
				foundNull= true;
				TilesList.RemoveAt(i);
				TilesUse.RemoveAt(i);
				LpComponents.RemoveAt(i);
				TcComponents.RemoveAt(i);
				i--;
			}
		}
		if(foundNull){
			Bugsnag.Notify(new Exception("Null obj found in TilesList."));
		}
		if(gameConstructor.onChallenge){
			return;
		}
		bool Outofsync = false;
		for(int i=0;i<TilesList.Count;i++){
			if(TilesList[i].activeSelf && !TilesUse[i]){
				Outofsync =true;
				TilesUse[i]=TilesList[i].activeSelf;
			}
		}
		if(Outofsync){
			Bugsnag.Notify(new Exception("Booleans and objects list were out of sync."));
		}
	}
	
	//Candy
	public void WordCorrectCandy(int type,int WordLength){
		AnimType(type);
		if (WordLength>4){
			if (!LengthActive){
				LengthActive = true;
				if (WordLength>8){ //9, 10 and higher
					BannerImg.sprite = Gold;
					BannerTxt.text = WordLength>9 ? LangManager.instance.GetText("WordLength6"):LangManager.instance.GetText("WordLength5");
					StartCoroutine(FireConfeti(true));
				}else if (WordLength>6){ //7 and 8
					BannerImg.sprite = Silver;
					BannerTxt.text = WordLength>7 ? LangManager.instance.GetText("WordLength4"):LangManager.instance.GetText("WordLength3");
					StartCoroutine(FireConfeti(false));
				}else{ //5 and 6
					BannerImg.sprite = Meh;
					BannerTxt.text = WordLength>5 ? LangManager.instance.GetText("WordLength2"):LangManager.instance.GetText("WordLength1");
					StartCoroutine(HideBanner());
				}
				LengthBanner.gameObject.SetActive(true);
				LeanTween.scale(LengthBanner,Vector3.one,.3f).setEase(LeanTweenType.easeOutBack);
			}
		}
	}

	/// <summary>
	/// High raises both emitters to 60 if they are not already there; a non-high call after a high
	/// one lowers them to 25. The cones wobble once the emitters start, the banner scales out after
	/// 1.5 s, and LengthActive is cleared a frame after the banner is hidden, which allows the next
	/// banner.
	/// </summary>
	private IEnumerator FireConfeti(bool high){
		if (high && !IsCurrentHigh){
			IsCurrentHigh = true;
			m1.rateOverTime = new ParticleSystem.MinMaxCurve(60);
			m2.rateOverTime = new ParticleSystem.MinMaxCurve(60);
		}else if (IsCurrentHigh){
			IsCurrentHigh = false;
			m1.rateOverTime = new ParticleSystem.MinMaxCurve(25);
			m2.rateOverTime = new ParticleSystem.MinMaxCurve(25);
		}
		if (!ConesActive){
			ConesActive = true;
			Cone1.gameObject.SetActive(true);
			Cone2.gameObject.SetActive(true);
		}
		yield return new WaitForSeconds(.35f);
		LengthEmmiter1.SetActive(true);
		LengthEmmiter2.SetActive(true);
		LeanTween.rotate(Cone1,-20,.15f).setRepeat(2).setLoopPingPong();
		LeanTween.rotate(Cone2,20,.15f).setRepeat(2).setLoopPingPong();
		yield return new WaitForSeconds(1.5f);
		LeanTween.scale(LengthBanner,Vector3.zero,.3f).setEase(LeanTweenType.easeInBack);
		yield return new WaitForSeconds(.35f);
		LengthEmmiter1.SetActive(false);
		LengthEmmiter2.SetActive(false);
		LengthBanner.gameObject.SetActive(false);
		yield return null;
		LengthActive = false;
	}

	/// <summary>
	/// The banner path for short words: the cones are hidden and no confetti fires, but the
	/// emitters are still switched off in case a confetti run left them on.
	/// </summary>
	private IEnumerator HideBanner(){
		if (ConesActive){
			ConesActive = false;
			Cone1.gameObject.SetActive(false);
			Cone2.gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(1.5f);
		LeanTween.scale(LengthBanner,Vector3.zero,.3f).setEase(LeanTweenType.easeInBack);
		yield return new WaitForSeconds(.35f);
		LengthEmmiter1.SetActive(false);
		LengthEmmiter2.SetActive(false);
		LengthBanner.gameObject.SetActive(false);
		yield return null;
		LengthActive = false;
	}

	/// <summary>
	/// Types 1 to 4 choose green, red, blue or yellow. Any other value keeps the previous sprite
	/// and colour. The tweens ignore the time scale, so the flash still plays while the game is
	/// paused.
	/// </summary>
	private void AnimType(int Animtype){
		if(!IsAnim){
			IsAnim=true;
			switch (Animtype){
				case 1:
					TypeCandyBg.sprite = G;
					TypeCandyCirc.color = Green;
					break;
				case 2:
					TypeCandyBg.sprite = R;
					TypeCandyCirc.color = Red;
					break;
				case 3:
					TypeCandyBg.sprite = B;
					TypeCandyCirc.color = Blue;
					break;
				case 4:
					TypeCandyBg.sprite = Y;
					TypeCandyCirc.color = Yellow;
					break;
			}
			TypeCandyBg.gameObject.SetActive(true);
			TypeCandyCirc.transform.parent.gameObject.SetActive(true);
			LeanTween.alpha(TypeCandyBg.rectTransform,0.3f,.15f).setIgnoreTimeScale(true);
			LeanTween.scale(TypeCandyCirc.rectTransform,new Vector3(4.7f,4.7f,1),.6f).setEase(LeanTweenType.easeInOutQuad).setIgnoreTimeScale(true);
			StartCoroutine(TypeCandyOut());
		}
	}

	/// <summary>
	/// Waits in real time to match the unscaled tweens. The circle scale is set back to zero so the
	/// next flash grows from nothing.
	/// </summary>
	private IEnumerator TypeCandyOut(){
		yield return CoroutineUtilities.WaitForRealTime(.45f);
		LeanTween.alpha(TypeCandyBg.rectTransform,0f,.15f).setIgnoreTimeScale(true);
		LeanTween.alpha(TypeCandyCirc.rectTransform,0f,.15f).setIgnoreTimeScale(true);
		yield return CoroutineUtilities.WaitForRealTime(.17f);
		TypeCandyCirc.rectTransform.localScale = new Vector3(0,0,1);
		TypeCandyBg.gameObject.SetActive(false);
		TypeCandyCirc.transform.parent.gameObject.SetActive(false);
		yield return null;
		IsAnim=false;
	}

	//Tiles utilities:
	private touchController FirstTileTc;

	/// <summary>
	/// Match checks run through the first tile's touchController. The cached reference is fetched
	/// again only when Unity reports it as null.
	/// </summary>
	public void CheckForMatch(){
		if(FirstTileTc == null){
			FirstTileTc = TilesList[0].GetComponent<touchController>();
		}
		FirstTileTc.checkForMatch();
	}
	public void CheckForChallengeMatch(){
		if(FirstTileTc == null){
			FirstTileTc = TilesList[0].GetComponent<touchController>();
		}
		FirstTileTc.CheckWordChallengeMatch();
	}
}
