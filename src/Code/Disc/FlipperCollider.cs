/*
 * While Pressed is set, each contact that starts or continues gives the other body an explosion
 * force from a point just below and beside it.
 */
using UnityEngine;

public class FlipperCollider : MonoBehaviour
{
    public bool Pressed;

    private void OnCollisionEnter(Collision Col)
    {
        if (Pressed)
        {
            Vector3 ExplosionPos = Col.transform.position;
            ExplosionPos.y -= 0.5f;
            // Example: a body at x = 1.0 gets its origin at x = 1.2, half a unit lower, so it is
            // pushed up and toward x = 0.
            ExplosionPos.x += ExplosionPos.x > 0 ? 0.2f : -0.2f;
            Col.rigidbody.AddExplosionForce(100, ExplosionPos, 10);
        }
    }

    private void OnCollisionStay(Collision Col)
    {
        if (Pressed)
        {
            Vector3 ExplosionPos = Col.transform.position;
            ExplosionPos.y -= 0.5f;
            ExplosionPos.x += ExplosionPos.x > 0 ? 0.2f : -0.2f;
            Col.rigidbody.AddExplosionForce(100, ExplosionPos, 10);
        }
    }
}
