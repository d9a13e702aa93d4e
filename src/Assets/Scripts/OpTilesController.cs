/*
 * Mirrors the opponent's board during a multiplayer match on a grid of 72 slots (8 columns by 9
 * rows). Start spawns one tile object per slot. GetTilesToSend snapshots the local letters into
 * per-slot records, compares them with the previous snapshot and sends only the slots that
 * changed. RecieveTiles applies the opponent's changed slots the same way. Two Invoke timers watch
 * the link: an 8 s one rearmed on own sends and their success, and a 15 s one rearmed on each
 * receipt or skipped send. Whichever fires first sets connectionLost, cancels the other and
 * reports to MultiplayerController.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//struct for each tile
public struct BaikohTile { //could be a class to make efficient/reusable
    public string letter; //A-Z (Uppercase)
    public string pos;
    public string stat; //0-8

    /// <summary>
    /// Marks the slot as empty ("0" letter and status) but keeps pos, so the per-update clearing in
    /// GetTilesToSend does not lose the slot index.
    /// </summary>
    public void Reset()
    {
        letter = "0"; //normal
        //pos can't be reset
        stat = "0"; //null
    }
}

public class OpTilesController : MonoBehaviour
{
    #region public vars
    public GameObject Tile, OpTilesHolder;
    #endregion

    #region private vars
    //general
    int ObjsToInit = 72;
    GameObject Itile;
    /// <summary>
    /// Scratch vector filled by GetPosVector. Vector3 is a struct, so each caller gets its own copy
    /// of the result.
    /// </summary>
    Vector3 Ivector = Vector3.zero;
    int i, e, a;
    byte B;

    private BaikohTile tempTile;
    /// <summary>
    /// Last snapshot that was sent. Each new snapshot is compared against it slot by slot and then
    /// copied over it.
    /// </summary>
    BaikohTile[] PrevTileState;
    /// <summary>
    /// Rebuilt from scratch on every send, indexed by slot number 0 to 71.
    /// </summary>
    BaikohTile[] NewTileState;
    List<BaikohTile> TilesThatChanged;
    /// <summary>
    /// Pairs each spawned tile with its OpTileScript once at creation. RecieveTiles indexes this
    /// list directly by slot number.
    /// </summary>
    struct OpTilesMap
    {
        public OpTileScript tileScript;
        public GameObject tileObject;
        public OpTilesMap(GameObject tileObj)
        {
            tileScript = tileObj.GetComponent<OpTileScript>();
            tileObject = tileObj;
        }
    }
    List<OpTilesMap> OpponentTiles;
    #endregion //private

    #region touch optimization experiement
    /// <summary>
    /// X offsets for the columns. GetPosVector mirrors them around zero, so C1 is the outermost
    /// pair and C4 the centre pair.
    /// </summary>
    private float C1 = 2.38f; 
    private float C2 = 1.7f; 
    private float C3 = 1.02f; 
    private float C4 = .34f; 

    /// <summary>
    /// Y positions of rows 1 to 9, from bottom to top.
    /// </summary>
    private float R1 = -2.85f; 
    private float R2 = -2.15f; 
    private float R3 = -1.45f; 
    private float R4 = -0.75f; 
    private float R5 = -0.05f; 
    private float R6 = 0.64f; 
    private float R7 = 1.34f; 
    private float R8 = 2.04f; 
    private float R9 = 2.74f; 

    /// <summary>
    /// Scratch values used by GetPosCode: the row band and the slot number before it is converted.
    /// </summary>
    int H; 
    int pos;
    #endregion

    #region connectionLost help
    /// <summary>
    /// Only set to true in this class, never cleared. Once set, updates are discarded and neither
    /// timer is rearmed.
    /// </summary>
    bool connectionLost = false;
    bool startedConnectionCheck;
    /// <summary>
    /// True from the moment a send starts until SendUpdateSuccess runs, so at most one update is in
    /// flight.
    /// </summary>
    bool sendingUpdate;
    int missedUpdates;
    #endregion


    void Start()
    {        
        // Tiles and state arrays are created only when the match is multiplayer.
        if(gameConstructor.IsMultiplayer)
        {
            Ivector = Vector3.zero;
            tempTile = new BaikohTile();
            tempTile.Reset();
            // ObjsToInit is 72, which matches the 8 columns and 9 rows that GetPosVector can
            // place.
            PrevTileState = new BaikohTile[ObjsToInit];
            NewTileState = new BaikohTile[ObjsToInit];
            TilesThatChanged = new List<BaikohTile>();
            OpponentTiles = new List<OpTilesMap>(ObjsToInit);

            #region Init tiles
            for (int i = 0; i < ObjsToInit; i++)
            {
                // Slot i sits at column i % 8 and row i / 8. For example, i = 13 gives column 5 (x
                // = C3 = 1.02) and row 1 (y = R2 = -2.15).
                Itile = Instantiate(Tile, GetPosVector(i), Quaternion.identity, OpTilesHolder.transform);

                // The reused tempTile is copied into both arrays after its pos is set, so each
                // slot starts empty with its own index.
                tempTile.pos = Convert.ToString(i);

                OpponentTiles.Add(new OpTilesMap(Itile));
                PrevTileState[i] = tempTile;
                NewTileState[i] = tempTile;

                Itile.layer = 27; //opTile layer
            }
            #endregion
        }
    }

    public void GameStarted(float delayForFirstUpdate) //on every assignment to startTimer, make sure to call this function (works on single player)
    {
        // The first check begins at 70% of the given delay; for example, a 3 s delay arms it after
        // 2.1 s.
        Invoke("StartConnectionCheck", (delayForFirstUpdate * .7f));
    }

    public void GameEnded()
    {
        //hide all items in OpTilesHolder
        for (i = 0; i < OpponentTiles.Count; i++)
        {
            if (OpponentTiles[i].tileObject != null)
            {
                OpponentTiles[i].tileObject.SetActive(false);
            }
        }
    }

    #region connection loss
    //avoid invoking when invoked or connectionLost is true
    void StartConnectionCheck()
    {
        Debug.Log("starting connection check");
        // Arms both timers. From here on, each send or receipt pushes its own deadline back.
        RestartMyConnectionTimeout();
        RestartOpConnectionTimeout();
        startedConnectionCheck = true;
    }

    void RestartMyConnectionTimeout()
    {
        // The pending call is cancelled before rescheduling, so at most one timeout is queued.
        if (IsInvoking("IlostConnection"))
            CancelInvoke("IlostConnection");
        
        if(!connectionLost)
            Invoke("IlostConnection", 8f);
    }

    void RestartOpConnectionTimeout()
    {
        if (IsInvoking("OpConnectionLost"))
            CancelInvoke("OpConnectionLost");

        if (!connectionLost)
            Invoke("OpConnectionLost", 15f);
    }

    #endregion


    /// <summary>
    /// Called once per local update with every letter. Only letters whose touchController reports
    /// collided are placed on the grid.
    /// </summary>
    public void GetTilesToSend(letterProperties[] Objs)
    {
        #region comprobations
        if (connectionLost)
        {
            //discard update
            return;
        }
        #endregion

        if (!sendingUpdate)
        {
            #region processing
            //Send the tiles that changed since last update
            TilesThatChanged.Clear();

            // Every slot is cleared first, so a letter that left a slot shows up as a change of
            // that slot to "0".
            for (int i = 0; i < ObjsToInit; i++)
            {
                NewTileState[i].Reset();
            }

            for (int a = 0; a < Objs.Length; a++)
            {
                if (Objs[a].GetComponent<touchController>().collided)
                {
                    // GetPosCode takes the letter's world y and its Column and returns a slot
                    // number.
                    byte posCode = GetPosCode(Objs[a].transform.position.y, Objs[a].Column);

                    NewTileState[posCode].letter = Objs[a].gameObject.name;
                    NewTileState[posCode].stat = GetStat(Objs[a]);
                }

            }

            // A slot counts as changed if its letter or its status differs. For example, a letter
            // moving from slot 3 to slot 11 yields two entries: slot 3 emptied and slot 11 filled.
            for (int i = 0; i < ObjsToInit; i++)
            {
                if (PrevTileState[i].stat != NewTileState[i].stat || PrevTileState[i].letter != NewTileState[i].letter)
                {
                    TilesThatChanged.Add(NewTileState[i]);
                }

                PrevTileState[i] = NewTileState[i];
            }
            #endregion

            #region update logic
            // The flag is raised before SendMyUpdate is called. If the callback runs inside that
            // call, it still clears the flag afterwards.
            sendingUpdate = true;
            missedUpdates = 0;
            RestartMyConnectionTimeout();

            MultiplayerController.Instance.SendMyUpdate(TilesThatChanged, SendUpdateSuccess); //needs a callback to support fast send-receive and receive-send           
            #endregion
        }
        else
        {
            // A send is still pending, so this tick is skipped and only counted. It still rearms
            // the opponent timeout.
            missedUpdates++;
            Debug.Log("missed update # " + missedUpdates);
            RestartOpConnectionTimeout();
        }
    }

    void SendUpdateSuccess()
    {
        RestartMyConnectionTimeout();
        sendingUpdate = false;
    }

    #region get updates from opponent
    /// <summary>
    /// Only changed slots arrive, and each pos is parsed as the slot index. Slots that are not in
    /// the list keep whatever they last showed.
    /// </summary>
    public void RecieveTiles(List<BaikohTile> OpTiles) //callback when firebase sends the tiles
    {
        RestartOpConnectionTimeout();
        #region output
        if (OpTiles.Count > 0)
        {
            i = 0;
            while (i < OpTiles.Count)
            {
                if (OpTiles[i].stat == "0")
                {
                    OpponentTiles[int.Parse(OpTiles[i].pos)].tileObject.SetActive(false);
                }
                else
                {
                    OpponentTiles[int.Parse(OpTiles[i].pos)].tileScript.GetTileData(OpTiles[i]);
                }

                i++;
            }
        }
        #endregion
    }
    #endregion

    #region Opponent connection lost
    /// <summary>
    /// Does nothing once the game has ended. It cancels the opponent timer so that only one
    /// ConnectionLost call happens, with true meaning the local side timed out.
    /// </summary>
    void IlostConnection()
    {
        if (ObstacleBehavior.GameEnded)
            return;

        connectionLost = true;

        Debug.Log("I lost connection.");

        if (IsInvoking("OpConnectionLost"))
            CancelInvoke("OpConnectionLost"); //to avoid two invocations appearing at the same time

        MultiplayerController.Instance.ConnectionLost(true);
    }

    /// <summary>
    /// Mirror of IlostConnection. It reports false, meaning the opponent's updates stopped
    /// arriving.
    /// </summary>
    void OpConnectionLost()
    {
        if (ObstacleBehavior.GameEnded)
            return;

        connectionLost = true;

        Debug.Log("OP update timeout, op lost connection.");

        if (IsInvoking("IlostConnection"))
            CancelInvoke("IlostConnection");  //to avoid two invocations appearing at the same time

        MultiplayerController.Instance.ConnectionLost(false);
    }
    #endregion

    #region optimization

    /// <summary>
    /// Maps y to a row band H from 1 to 9, with 0 for y of 3 or more. For H of 2 or more, the slot
    /// is (H-1)*8 + col - 1, so col is 1-based. For example, y = -1.5 gives H = 3, and col 4 gives
    /// 19, which GetPosVector places at column 3, row 2 (x = -C4, y = R3 = -1.45). H of 1 or 0 both
    /// fall into the bottom row as col - 1.
    /// </summary>
    private byte GetPosCode(float height, int col)
    {
        #region Find posCode version 2
        if (height < -2.5f)
            H = 1;
        else if (height < -1.8f)
            H = 2;
        else if (height < -1.1f)
            H = 3;
        else if (height < -.4f)
            H = 4;
        else if (height < .3f)
            H = 5;
        else if (height < 1f)
            H = 6;
        else if (height < 1.6f)
            H = 7;
        else if (height < 2.4f)
            H = 8;
        else if (height < 3f)
            H = 9;
        else
            H = 0;

        if (H > 1)
        {
            H--; //number of column/row
            pos = H * 8 + col;

            // Clamping to 1..255 keeps the byte conversion below within range.
            if (pos > 255)
            {
                pos = 255;
            }
            else if (pos < 1)
            {
                pos = 1;
            }

            return Convert.ToByte(pos - 1);
            }
        else
        {
            if (col > 255)
            {
                col = 255;
            }
            else if (col < 1)
            {
                col = 1;
            }        

            return Convert.ToByte(col - 1);
        }

        #endregion
    }

    /// <summary>
    /// The first matching property wins, in the order normal, ghost, ice, armed bomb, bombed,
    /// magnet, big, summon. For example, Ghost = 1 together with Ice &gt; 0 gives "2". If nothing
    /// matches, the result is "1".
    /// </summary>
    private string GetStat(letterProperties LP)
    {
        B = 1; //normal

        if (LP.Normal.Equals(1))
            B = 1;
        else if (LP.Ghost.Equals(1))
            B = 2;
        else if (LP.Ice > 0)
            B = 3;
        else if (LP.Bomb.Equals(2))
            B = 4;
        else if (LP.Bomb.Equals(1))
            B = 5;
        else if (LP.IsMagnet)
            B = 6;
        else if (LP.IsBig)
            B = 7;
        else if (LP.IsSummon)
            B = 8;


        return B.ToString();
    }

    /// <summary>
    /// Inverse of GetPosCode: column = posCode % 8 (0 to 7, left to right) and row = posCode / 8
    /// rounded down (0 to 8). Anything outside those ranges is placed at -15.
    /// </summary>
    private Vector3 GetPosVector(int posCode)
    {
        #region Find vectors from code version 2
        switch (Convert.ToInt32(posCode % 8f)) //col
        {
            case 0:
                Ivector.x = -C1; //col1
                break;
            case 1:
                Ivector.x = -C2; //col2
                break;
            case 2:
                Ivector.x = -C3; //col3
                break;
            case 3:
                Ivector.x = -C4; //center left
                break;
            case 4:
                Ivector.x = C4; //center right
                break;
            case 5:
                Ivector.x = C3; //col6
                break;
            case 6:
                Ivector.x = C2; //col7
                break;
            case 7:
                Ivector.x = C1; //col8
                break;
            default:
                Ivector.x = -15f;
                break;
        }

        switch (Mathf.FloorToInt(posCode / 8f)) //row
        {
            case 0:
                Ivector.y = R1; //row1
                break;
            case 1:
                Ivector.y = R2; //row2
                break;
            case 2:
                Ivector.y = R3; //row3
                break;
            case 3:
                Ivector.y = R4; //row4
                break;
            case 4:
                Ivector.y = R5; //row5
                break;
            case 5:
                Ivector.y = R6; //row6
                break;
            case 6:
                Ivector.y = R7; //row7
                break;
            case 7:
                Ivector.y = R8; //row8
                break;
            case 8:
                Ivector.y = R9; //row9
                break;
            default:
                Ivector.y = -15f;
                break;
        }

        return Ivector;
        #endregion
    }
    #endregion
}
