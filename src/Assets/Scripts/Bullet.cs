using UnityEngine;

// The ammo the tank badge fires (TankFire.PressedU): 1 bullet, 2 basket, 3 pinball, 4 double bullet, 5 double basket.
// It breaks each tile it hits (touchController.KillTile(7)): a bullet is spent on the first; a ball bounces back
// up off each and falls again until it has broken its tiles (how many is our pick) or reaches the well's floor
// (a pinball on the flippers can be sent back up). Whatever is left of a shot is gone Life seconds after it.
public class Bullet : MonoBehaviour
{
    public int BulletType;
    public int BallHits = 6, PinballHits = 12;
    public float Bounce = 5f, Life = 12f;
    int Broken;

    void Start()
    {
        Invoke("Gone", Life);
    }

    void OnCollisionEnter(Collision col)
    {
        touchController tile = col.gameObject.GetComponent<touchController>();
        if (tile == null)
        {
            if (col.gameObject.layer.Equals(8)) { Gone(); }
            return;
        }
        tile.KillTile(7);
        if (BulletType.Equals(1) || BulletType.Equals(4) || ++Broken >= (BulletType.Equals(3) ? PinballHits : BallHits)) { Gone(); }
        else { GetComponent<Rigidbody>().velocity = Vector3.up * Bounce; }
    }

    void Gone()
    {
        if (BulletType.Equals(3)) { Camera.main.GetComponent<gameConstructor>().PinballLost(); }
        Destroy(gameObject);
    }
}
