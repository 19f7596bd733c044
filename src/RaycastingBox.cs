/*
 * Casts three downward rays from the collider's centre height: one at the left edge inset by 2
 * units, one at the right edge inset by 2 units, and one at the centre. They find the ground
 * height and whether a collider tagged Movible lies below. CheckLimitY stores the height in
 * limitMinY, which PlatformerController compares with GetBottom. The platform result is left in
 * isOnMovible and movible.
 */
using UnityEngine;

public class RaycastingBox : MonoBehaviour
{

    BoxCollider2D box;
    public float limitMinY;

    float rayDistance = 16f;
    RaycastHit2D rh_bottomLeft;
    RaycastHit2D rh_bottomRight;
    RaycastHit2D rh_bottomCenter;

    public bool isOnMovible = false;
    public GameObject movible;

    private void Awake()
    {
        box = GetComponent<BoxCollider2D>();
    }

    public void Move(float x, float y)
    {
    }

    float minG;
    public LayerMask groundMask;

    public float GetLimitBottom()
    {
        Vector2 fOriginLeft = new Vector2(GetLeft() + 2f, GetCenterY());
        Vector2 fOriginRight = new Vector2(GetRight() - 2f, GetCenterY());
        Vector2 fOriginCenter = new Vector2(GetCenterX(), GetCenterY());

        // A ray that misses counts as ground at its end point, 16 units below the centre height.
        Vector2 oLeft = new Vector2(GetLeft() + 2f, GetCenterY()) + Vector2.down * rayDistance;
        Vector2 oRight = new Vector2(GetRight() - 2f, GetCenterY()) + Vector2.down * rayDistance;

        rh_bottomLeft = Physics2D.Raycast(fOriginLeft, Vector2.down, rayDistance, groundMask);
        rh_bottomRight = Physics2D.Raycast(fOriginRight, Vector2.down, rayDistance, groundMask);
        rh_bottomCenter = Physics2D.Raycast(fOriginCenter, Vector2.down, rayDistance, groundMask);

        if (rh_bottomLeft)
            oLeft = rh_bottomLeft.point;

        if (rh_bottomRight)
            oRight = rh_bottomRight.point;

        // Only the left and right rays set the height, and the higher one wins. Example: hits at y
        // 10 and 14 give 14, so the object rests on the taller edge.
        minG = Mathf.Max(oLeft.y, oRight.y);

        // A hit counts as a platform only when the player's pivot is less than 2 units above the
        // hit point. The left ray decides first, so a left miss clears isOnMovible before the
        // centre and right rays can still find a platform.
        if (rh_bottomLeft && rh_bottomLeft.collider.tag == "Movible" && transform.position.y - rh_bottomLeft.point.y < 2f)
        {
            isOnMovible = true;
            movible = rh_bottomLeft.collider.gameObject;
        }
        else
        {
            isOnMovible = false;
            movible = null;
        }

        if (rh_bottomCenter && rh_bottomCenter.collider.tag == "Movible")
        {
            if (transform.position.y - rh_bottomCenter.point.y < 2f)
            {
                isOnMovible = true;
                movible = rh_bottomCenter.collider.gameObject;
            }
        }

        // The right ray is checked last, so when several rays find platforms, the one under the
        // right edge becomes movible.
        if (rh_bottomRight && rh_bottomRight.collider.tag == "Movible")
        {
            if (transform.position.y - rh_bottomRight.point.y < 2f)
            {
                isOnMovible = true;
                movible = rh_bottomRight.collider.gameObject;
            }
        }

        return minG;
    }

    public void CheckLimitY()
    {
        limitMinY = GetLimitBottom();
    }

    public float GetLeft() { return box.bounds.min.x; }
    public float GetRight() { return box.bounds.max.x; }
    public float GetBottom() { return box.bounds.min.y; }
    public float GetUp() { return box.bounds.max.y; }

    public float GetCenterX() { return box.bounds.center.x; }
    public float GetCenterY() { return box.bounds.center.y; }
}
