/*
 * Turret that fires Bullets in its currentDirection at a fixed interval. When asleep, Initialize
 * turns shooting off and skips the base setup. Otherwise it runs the base setup and arms the
 * timer, and it fires at once when shotOnSpawn is set. Update then calls CreateBullet whenever
 * counter passes timeToShot.
 */
using UnityEngine;

public class BulletMissil : MissilBase
{
    bool canShot;
    float counter;
    public float speedBullet = 40;

    public override void Initialize(bool startSleep)
    {
        canShot = !startSleep;

        if (startSleep)
            return;

        base.Initialize(startSleep);

        if (shotOnSpawn)
        {
            CreateBullet();
            Shot();
        }
        else
        {
            Shot();
        }
    }

    private void Update()
    {
        if (!canShot)
            return;

        counter += Time.deltaTime;
        // Strictly greater, and counter resets to 0 so leftover time is dropped; with timeToShot
        // 2, a shot comes just after 2 seconds.
        if (counter > timeToShot)
        {
            counter = 0;
            CreateBullet();
        }
    }

    public void Shot()
    {
        canShot = true;
        counter = 0;
    }

    private void CreateBullet()
    {
        var pos = new Vector3();

        // The muzzle effect sits 6 units off spawnPosition on each axis; for LEFT it is 6 left and
        // 6 down, and DOWN uses the same offset.
        switch (currentDirection)
        {
            case DIRECTION.LEFT:
                pos.x = spawnPosition.position.x - 6;
                pos.y = spawnPosition.position.y - 6;
                break;
            case DIRECTION.RIGHT:
                pos.x = spawnPosition.position.x + 6;
                pos.y = spawnPosition.position.y - 6;
                break;
            case DIRECTION.UP:
                pos.x = spawnPosition.position.x - 6;
                pos.y = spawnPosition.position.y + 6;
                break;
            case DIRECTION.DOWN:
                pos.x = spawnPosition.position.x - 6;
                pos.y = spawnPosition.position.y - 6;
                break;
            default:
                break;
        }

        GameObject go = PoolManager.Instance.GetOnShot(pos);
        go.transform.localScale = transform.localScale;
        go.transform.localRotation = transform.localRotation;

        GetComponent<Animator>().SetTrigger("shot");


        // The bullet itself starts 2 right and 2 down of spawnPosition whatever the direction.
        GameObject bullet = PoolManager.Instance.GetBullet(spawnPosition.position + Vector3.down * 2 + Vector3.right * 2);
        bullet.GetComponent<Bullet>().Initialize(currentDirection, speedBullet);
    }
}
