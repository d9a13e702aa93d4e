/*
 * Holds the state of one letter tile: its column, integer effect counters (Normal, Ghost, Ice,
 * Bomb, Electric, BigHealth), and flags for original effects, summon kinds and live states. Other
 * code sets this state through the SetSpawnVals overloads and SummonData. GetFrozen, GetBombed and
 * Boomed change it later, and Reset returns every field to its declared initial value.
 */
using UnityEngine;

public class letterProperties : MonoBehaviour {

	public int Column = 0;

	//These are the lower values aka the bulk of the effects of the letter
	public int Normal = 0;
	public int Ghost = 0;
	public int Ice = 0;
	public int Bomb = 0;
	public int Electric = 0;
    public int BigHealth = 0;

	public bool OriginalIce = false;
	public bool OriginalGhost = false;
	public bool OriginalBomb = false;
    public bool OriginalElectric = false;

    public bool IsSummon = false;

    public bool IsElectricSummon = false;
    public bool IsIceSummon = false;
    public bool IsGhostSummon = false;
    public bool IsBombSummon = false;
    public bool IsSpySummon = false;
    public bool IsBigSummon = false;
    public bool IsMagnetSummon = false;

    public bool IsFrozen = false;
    public bool IsVowel = false;
    public bool IsBig = false;
    public bool BombBoomed = false;
    public bool IsMagnet = false;
    public bool IsSpy = false;
    public bool SpyActivated = false;

    /// <summary>
    /// Clears every field listed above. Unity also calls a method with this name in the editor when
    /// the component is added or reset.
    /// </summary>
    public void Reset() {
        Column = 0;

    //These are the lower values aka the bulk of the effects of the letter
     Normal = 0;
     Ghost = 0;
     Ice = 0;
     Bomb = 0;
     Electric = 0;
     BigHealth = 0;

     OriginalIce = false;
     OriginalGhost = false;
     OriginalBomb = false;
     OriginalElectric = false;

     IsSummon = false;

     IsElectricSummon = false;
     IsIceSummon = false;
     IsGhostSummon = false;
     IsBombSummon = false;
     IsSpySummon = false;
     IsBigSummon = false;
     IsMagnetSummon = false;

     IsFrozen = false;
     IsVowel = false;
     IsBig = false;
     BombBoomed = false;
     IsMagnet = false;
     IsSpy = false;
     SpyActivated = false;
}

    /// <summary>
    /// Freezing replaces the normal effect. Ice is set to 2 rather than added to, so freezing an
    /// already frozen tile leaves Ice at 2.
    /// </summary>
    public void GetFrozen() {
        Normal = 0;
        Ice = 2;
        IsFrozen = true;
    }

    /// <summary>
    /// Unlike Boomed, this turns Normal off. Bomb is set to 1, not incremented.
    /// </summary>
    public void GetBombed() {
        Normal = 0;
        Bomb = 1;
    }

    /// <summary>
    /// Leaves Normal as it is and records that the bomb has gone off.
    /// </summary>
    public void Boomed() {
        Bomb = 1;
        BombBoomed = true;
    }

    /// <summary>
    /// Marks the tile as summoned and sets one flag from SumType: 1 ice, 2 ghost, 3 spy, 4 big, 5
    /// bomb, 6 magnet. A value of 0, or any other value, sets no summon-kind flag.
    /// </summary>
    public void SummonData(int SumType, int SumCol, bool isVowel) {
        IsSummon = true;
        Column = SumCol;
        IsVowel = isVowel;

        switch (SumType) {
            //case 0: Normal, nothing changes
            case 1:
                IsIceSummon = true;
                break;
            case 2:
                IsGhostSummon = true;
                break;
            case 3:
                IsSpySummon = true;
                break;
            case 4:
                IsBigSummon = true;
                break;
            case 5:
                IsBombSummon = true;
                break;
            case 6:
                IsMagnetSummon = true;
                break;

        }
    }

    /// <summary>
    /// Only places the tile; all effect counters keep whatever values they already had.
    /// </summary>
    public void SetSpawnVals(bool isVowel, int col) {
        IsVowel = isVowel;
        Column = col;
    }

    public void SetSpawnVals(bool isVowel, int col, bool normal) {
        IsVowel = isVowel;
        Column = col;

        // When normal is false, Normal is left unchanged rather than set to 0.
        if (normal)
        {
            Normal = 1;
        }
    }

    public void SetSpawnVals(bool isVowel, int col, int tileType) {

        IsVowel = isVowel;
        Column = col;
        // Only tileType 2 is special (Bomb 2 plus OriginalBomb). Every other value, including 0
        // and negatives, gives a normal tile.
        switch (tileType) {
        case 2:
            Bomb = 2;
            OriginalBomb = true;
            break;
        default:
            Normal = 1;
            break;
            }
    }
}
