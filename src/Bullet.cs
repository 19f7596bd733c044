/*
 * Pooled projectile that moves straight along one DIRECTION and removes itself on touching ground
 * or when its lifetime runs out. Initialize must be called on each reuse from the pool, since it
 * clears the kill flag and restarts the lifetime timer. Kill spawns an explosion, returns the
 * object to PoolManager and plays a sound.
 */
using UnityEngine;
using System.Collections;

public class Bullet : Hazard
{
    public float speed = 5;
    public float lifeTime = 8;
    public Actor parentActor;
    public DIRECTION movementDirection;

    bool isKill;

    public void Initialize(DIRECTION _direction, float _speed)
    {
        isKill = false;
        // Stops a timer left from an earlier use of this pooled object, so it can't kill the new
        // shot early.
        StopAllCoroutines();
        speed = _speed;
        movementDirection = _direction;
        StartCoroutine(LifetimeCheck());
    }

    IEnumerator LifetimeCheck()
    {
        yield return new WaitForSeconds(lifeTime);
        Kill();
    }

    public override void Kill()
    {
        // A ground hit and the timer can't both spawn an explosion and return the object to the
        // pool.
        if (isKill)
            return;

        isKill = true;
        StopAllCoroutines();

        PoolManager.Instance.GetBulletExplosion(transform.position + Vector3.down * 2);
        PoolManager.Instance.ReturnToPool(gameObject);

        AudioManager.Instance.PlaySFX(14);
    }

    void Update()
    {
        switch (movementDirection)
        {
            case DIRECTION.LEFT:
                transform.position += Vector3.left * speed * Time.deltaTime;
                break;
            case DIRECTION.RIGHT:
                transform.position += Vector3.right * speed * Time.deltaTime;
                break;
            case DIRECTION.UP:
                transform.position += Vector3.up * speed * Time.deltaTime;
                break;
            case DIRECTION.DOWN:
                transform.position += Vector3.down * speed * Time.deltaTime;
                break;
            default:
                break;
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "ground")
        {
            Kill();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "ground")
        {
            Kill();
        }
    }
}
