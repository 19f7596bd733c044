/*
 * Mine that arms when something tagged Player touches it: Press plays an animation and a sound.
 * Once more than one second has passed, Update explodes it, spawning an effect and killing a
 * Player caught by a circle cast on playermask. The mine then deactivates itself and plays a
 * sound.
 */
using UnityEngine;

public class WidowMine : Actor
{

    float timeToExplode = 1f;
    float counterToExplode;

    bool alreadyExplode = false;
    bool waitingToExplode = false;

    Animator animator;

    public LayerMask playermask;

    RaycastHit2D hit2D;

    private void Start()
    {
        alreadyExplode = false;
        waitingToExplode = false;
        animator = GetComponent<Animator>();
    }

    public void Press()
    {
        // Touches during the countdown are ignored.
        if (waitingToExplode)
            return;

        waitingToExplode = true;
        animator.SetTrigger("press");
        AudioManager.Instance.PlaySFX(28, 0.5f);
    }

    private void Update()
    {
        if (waitingToExplode)
        {
            counterToExplode += Time.deltaTime;

            if (counterToExplode > timeToExplode)
            {
                Explode();
            }
        }
    }

    public void Explode()
    {
        // Explode is public and can run without Press; the flag keeps it to a single run.
        if (alreadyExplode)
            return;
        alreadyExplode = true;

        PoolManager.Instance.GetExplosionWidow(transform.position);

        // A radius-8 circle swept 8 units upward, so the kill area reaches further above the mine
        // than below it.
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
        if(other.tag == "Player")
        {
            Press();
        }
    }

}
