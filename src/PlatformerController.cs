/*
 * Moves the object each frame with gravity and horizontal speed, and uses a RaycastingBox to find
 * the ground height and snap onto it. While the box reports a Movible platform underneath, the
 * object follows that platform at a horizontal offset taken when it lands. Landing spawns smoke
 * and plays a sound.
 */
using UnityEngine;

public class PlatformerController : MonoBehaviour
{

    RaycastingBox box;

    public float speedY;
    public float speedX;

    public float maxFallSpeed = -50f;

    public bool lastIsOnGround = false;
    public bool isOnGround = false;

    public float xt = 0;
    public float yt = 0;

    public bool noGravity = false;

    public float offsetX = 0;

    private void Awake()
    {
        box = GetComponent<RaycastingBox>();
    }

    private void Update()
    {
        if (noGravity)
            return;

        lastIsOnGround = isOnGround;

        xt = transform.position.x;
        yt = transform.position.y;

        box.CheckLimitY();

        // Grounded when the collider's bottom is at most one unit above the highest ray hit, or
        // anywhere below it.
        isOnGround = box.GetBottom() <= box.limitMinY + 1;

        if (box.isOnMovible)
            isOnGround = true;

        if (isOnGround)
        {
            speedY = 0;
			// This sets the pivot height, not the collider bottom, to the ground height.
			yt = box.limitMinY;
		}
        else
            speedY = Mathf.Max(speedY + Constants.GRAVITY * Time.deltaTime, maxFallSpeed);

        if (!lastIsOnGround && isOnGround)
        {
			JustTouchGround();
        }

        if (box.isOnMovible)
        {
            yt = box.movible.transform.position.y + 4.0f;
            xt = box.movible.transform.position.x + offsetX;
        }else
        {
            yt += speedY * Time.deltaTime;
            xt += speedX * Time.deltaTime;
        }
		

        // xt and yt are read back from this rounded position every frame. As a result, movement of
        // under half a unit per frame can be rounded away.
        transform.position = new Vector3(Mathf.RoundToInt(xt), Mathf.RoundToInt(yt), 0f);

    }

    private void JustTouchGround()
    {
        if (box.isOnMovible)
        {
            // The offset is held while riding, and speedX is not applied, so the object moves only
            // with the platform.
            offsetX = xt - box.movible.transform.position.x;

            PoolManager.Instance.GetSmocke(box.movible.transform.position + Vector3.up * 4);
            AudioManager.Instance.PlaySFX(26);
        }
		else
		{
			PoolManager.Instance.GetSmocke(transform.position);
            AudioManager.Instance.PlaySFX(26);
        }
	}

}
