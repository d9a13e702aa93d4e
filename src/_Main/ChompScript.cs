using UnityEngine;

// Chomp, the mascot the Chomp / GoodBoy badges drop over the fullest column (BadgeBehavior.ChompB): it falls down
// the column eating each tile it lands on (touchController.KillTile(9)), Bites of them (the good boy, the dearer
// badge, twice as many: both numbers our pick), and leaves when it is full or at the well's floor.
public class ChompScript : MonoBehaviour
{
    public bool GoodBoy;
    public int Bites = 4;
    int Eaten;

    void OnCollisionEnter(Collision col)
    {
        if (col.transform.position.y > transform.position.y) { return; } // a letter falling on it
        touchController tile = col.gameObject.GetComponent<touchController>();
        if (tile == null) { Destroy(gameObject); return; }
        tile.KillTile(9);
        if (++Eaten >= (GoodBoy ? Bites * 2 : Bites)) { Destroy(gameObject, 0.45f); }
    }
}
