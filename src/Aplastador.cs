/*
 * Falling crusher: it hangs still, watches below for the player, shakes once and then drops under
 * gravity until it lands. Update probes with four downward raycasts until one hits the player
 * layer. StartFall then starts a ShakeObject shake, and its callback Fall switches the fall on.
 * While falling, speed and the unrounded position in xt and yt advance each frame, RaycastingBox
 * gives the floor limit, and landing spawns smoke and plays a sound. Once isOnGround is true,
 * Update returns at once, so the crusher stays put.
 */
using UnityEngine;

public class Aplastador : Actor
{
    public LayerMask playerMask;

    public float speedY;
    public float speedX;
    public float maxFallSpeed = -50f;
    private bool isOnGround;
    private bool lastIsOnGround;

    public float xt, yt;

    private RaycastingBox box;
    private RaycastHit2D raycasthit;

    bool falling;
    bool startFalling;

    private void Start()
    {
        box = GetComponent<RaycastingBox>();
        falling = false;
        startFalling = false;
        Rotate(DIRECTION.RIGHT);
    }

    /// <summary>
    /// startFalling makes this run once, so ray hits during the shake don't restart it.
    /// </summary>
    void StartFall()
    {
        if (startFalling)
            return;

        startFalling = true;

        GetComponent<ShakeObject>().Shake(1, 0.5f, Fall);
    }

    /// <summary>
    /// Shake callback; it seeds xt and yt from the current position so the fall starts where the
    /// shake left the object.
    /// </summary>
    void Fall()
    {
        falling = true;
        xt = transform.position.x;
        yt = transform.position.y;
    }

    private void Update()
    {
        if (isOnGround)
            return;

        if (falling)
        {
            box.CheckLimitY();

            // Counts as landed once the box's bottom is within 1 unit above limitMinY.
            isOnGround = box.GetBottom() <= box.limitMinY + 1;

            if (isOnGround)
            {
                speedY = 0;
            }
            else
            {
                // Speeds are negative downward, so Max keeps the less negative value and caps the
                // fall at maxFallSpeed, -50 by default.
                speedY = Mathf.Max(speedY + Constants.GRAVITY * Time.deltaTime, maxFallSpeed);
            }

            if (!lastIsOnGround && isOnGround)
            {
                JustTouchGround();
            }

            yt += speedY * Time.deltaTime;
            xt += speedX * Time.deltaTime;

            // The position is snapped to whole units, while xt and yt keep the unsnapped fall, so
            // steps under half a unit add up at any frame rate.
            transform.position = new Vector3(Mathf.RoundToInt(xt), Mathf.RoundToInt(yt), 0);
        }
        else
        {
            // Rays start 2 and then 4 units left and right of the centre and reach 128 units down;
            // the first hit on playerMask starts the fall and skips the rest.
            raycasthit = Physics2D.Raycast(transform.position + Vector3.left * 2, Vector3.down, 128, playerMask);
            if (raycasthit)
            {
                Debug.DrawLine(transform.position, raycasthit.point);
                StartFall();
            }
            else
            {
                raycasthit = Physics2D.Raycast(transform.position + Vector3.right * 2, Vector3.down, 128, playerMask);
                if (raycasthit)
                {
                    Debug.DrawLine(transform.position, raycasthit.point);
                    StartFall();
                }
                else
                {
                    raycasthit = Physics2D.Raycast(transform.position + Vector3.left * 4, Vector3.down, 128, playerMask);
                    if (raycasthit)
                    {
                        Debug.DrawLine(transform.position, raycasthit.point);
                        StartFall();
                    }
                    else
                    {
                        raycasthit = Physics2D.Raycast(transform.position + Vector3.right * 4, Vector3.down, 128, playerMask);
                        if (raycasthit)
                        {
                            Debug.DrawLine(transform.position, raycasthit.point);
                            StartFall();
                        }
                    }
                }
            }
        }
    }

    void JustTouchGround()
    {
        falling = false;

        PoolManager.Instance.GetSmocke(transform.position);

        AudioManager.Instance.PlaySFX(26);
    }
}
