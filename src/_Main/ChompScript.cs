using UnityEngine;

// Chomp, the mascot the Chomp / GoodBoy badges drop on the board (BadgeBehavior.ChompB).
public class ChompScript : MonoBehaviour
{
    public bool GoodBoy; // TODO(#6): the bite itself (badge 4, badge 10 when GoodBoy) is the badges issue's
}
