using UnityEngine;

// The ammo the tank badge fires (TankFire.PressedU): 1 bullet, 2 basket, 3 pinball, 4 double bullet, 5 double basket.
public class Bullet : MonoBehaviour
{
    public int BulletType; // TODO(#6): what each ammo does to the tiles it hits is the badges issue's
}
