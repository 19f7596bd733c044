/*
 * Actor that explodes once when something tagged Player enters its trigger. It spawns an effect,
 * kills a Player caught by a radius-8 circle cast 8 units upward on playermask, deactivates itself
 * and plays a sound.
 */
using UnityEngine;

public class Skull : Actor
{

    public LayerMask playermask;
    bool alreadyExplode = false;

    RaycastHit2D hit2D;

    public void Explode()
    {
        if (alreadyExplode)
            return;
        alreadyExplode = true;

        PoolManager.Instance.GetExplosionWidow(transform.position);

        hit2D = Physics2D.CircleCast(transform.position, 8, Vector2.up, 8, playermask);

        if (hit2D)
        {
            hit2D.collider.gameObject.GetComponent<Player>().Kill();
        }

        gameObject.SetActive(false);
        AudioManager.Instance.PlaySFX(29, 1f);

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Explode();
        }
    }

}
