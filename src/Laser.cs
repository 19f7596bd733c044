/*
 * Pooled laser hazard. Initialize stores the direction, fires the animator trigger for LEFT or
 * RIGHT (other directions fire none) and plays a sound. Unless it is infinite, it also starts a
 * timer that calls Kill after lifeTime seconds. Kill returns the object to the pool, either from
 * that timer or when HazardDetection reports contact with the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Laser : Hazard
{
    public DIRECTION shotDirection;
    public Animator animator;

    /// <summary>
    /// Seconds a finite laser lasts before it removes itself.
    /// </summary>
    public float lifeTime = 8;
    public void Initialize(DIRECTION dir, bool infinite) 
    {
        shotDirection = dir;


        switch (dir)
        {
            case DIRECTION.LEFT:
                animator.SetTrigger("left");
                break;
            case DIRECTION.RIGHT:
                animator.SetTrigger("right");
                break;
        }

        
        // Infinite lasers get no timer and stay until something calls Kill.
        if (!infinite) 
        {
            StartCoroutine(LifetimeCheck());
        }

        AudioManager.Instance.PlaySFX(25,0.5f);
    }

    IEnumerator LifetimeCheck() 
    {
        yield return new WaitForSeconds(lifeTime);
        Kill();
    }
    /// <summary>
    /// Returns to the pool instead of destroying, so the same object can be handed out again by
    /// GetLaser.
    /// </summary>
    public override void Kill()
    {
            PoolManager.Instance.ReturnToPool(this.gameObject);
            AudioManager.Instance.PlaySFX(14);
    }
}
