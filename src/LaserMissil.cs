/*
 * Laser turret. If Initialize is called asleep, it only blocks shooting and returns without base
 * setup. A timeToShot of -1 makes it infinite: Update then does nothing, and the only laser fired
 * is the optional spawn shot, which never expires. Otherwise Update cycles: count timeToShot,
 * start the shot animation, spawn a laser 0.35 s later, then wait timerShoting before counting
 * again. With timeToShot 5 and a spawn shot, lasers fire at 0 s, 7 s and 14 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LaserMissil : MissilBase
{
    bool canShot;
    bool infinite;
    float counterShoting;
    /// <summary>
    /// Cooldown after each shot before Shot restarts the fire countdown.
    /// </summary>
    float timerShoting = 2;
    private float counter;
    bool shoting;
    GameObject laser;
    Animator animator;


    public override void Initialize(bool startSleep)
    {
        // An asleep turret can't shoot; Initialize must be called again without startSleep to arm
        // it.
        canShot = !startSleep;

        if (startSleep)
            return;
        base.Initialize(startSleep);
        animator = GetComponent<Animator>();
        // -1 is the marker value for a turret that fires lasers that never expire.
        if (timeToShot == -1)
            infinite = true;

        if (shotOnSpawn)
        {
            CreateBullet();
            // Shot arms the countdown at once, but the cooldown from CreateBullet resets it after
            // 2 s, so the next shot comes timeToShot seconds after that.
            Shot();
        }
        else
            Shot();
    }

    public void Shot() 
    {
        canShot = true;
        counter = 0;
    }



    private void Update()
    {
        // Infinite turrets skip the whole cycle, so they fire only on spawn.
        if (!infinite)
        {
            if (shoting)
            {
                counterShoting += Time.deltaTime;
                if(counterShoting > timerShoting)
                {
                    counterShoting = 0;
                    shoting = false;
                    Shot();
                }
            }


            if (!canShot)
                return;

            counter += Time.deltaTime;

            // canShot goes false here, so the countdown stays paused until the cooldown ends and
            // calls Shot.
            if (counter > timeToShot)
            {
                canShot = false;
                counter = 0;
                CreateBullet();
            }

        }
    }


    void CreateBullet() 
    {
        
        animator.SetTrigger("shot");
        StartCoroutine(DelayAnimation());
        shoting = true;

    }

    IEnumerator DelayAnimation()
    {
        yield return new WaitForSeconds(0.35f);
        // Facing LEFT gives -1, so the laser appears 75 units left of the spawn point; any other
        // direction places it 75 units to the right.
        int factor = currentDirection == DIRECTION.LEFT ? -1 : 1;
        laser = PoolManager.Instance.GetLaser(spawnPosition.position  + Vector3.right*factor*75  );
        // The laser is told whether it is infinite, so lasers from an infinite turret get no
        // lifetime timer.
        laser.GetComponent<Laser>().Initialize(currentDirection, infinite);
    }

}
