/*
 * Base component for objects that face a DIRECTION: Rotate turns the transform toward a requested
 * direction, measured against the direction the art was drawn in, and subclasses override
 * Initialize for their own setup. The outer switch on initialDirection picks the art's axis, and
 * the inner switch on the request picks a flip, a 90-degree turn about Z, or both. Only the LEFT
 * and UP drawn facings move the object, always measured from basePos, so basePos must hold the
 * resting position before Rotate is called. The RIGHT and DOWN branches leave position unchanged.
 */
using UnityEngine;

public class Actor : MonoBehaviour
{
    /// <summary>
    /// Facing the art was drawn in; it picks which branch of Rotate applies.
    /// </summary>
    public DIRECTION initialDirection;
    /// <summary>
    /// Last facing passed to Rotate; subclasses read it, for example to aim shots.
    /// </summary>
    public DIRECTION currentDirection;
    /// <summary>
    /// Anchor that the LEFT and UP branches of Rotate reset to or offset from.
    /// </summary>
    public Vector3 basePos;

    public int idActor = -1;

    /// <summary>
    /// Empty hook that subclasses override; startSleep lets a subclass begin inactive.
    /// </summary>
    virtual public void Initialize(bool startSleep = false)
    {
    }

    private int curDir;
    public float offsetx;
    /// <summary>
    /// The result depends on both the designed facing and the requested one. Flips use a negative
    /// localScale, and facings across the designed axis rotate 90 degrees about Z.
    /// </summary>
    public void Rotate(DIRECTION _direction)
    {
        // Stored before any transform change, so it holds the request even when no inner case
        // matches.
        currentDirection = _direction;

        switch (initialDirection)
        {
            case DIRECTION.LEFT:
                switch (currentDirection)
                {
                    case DIRECTION.LEFT:
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.localRotation = Quaternion.identity;
                        transform.position = basePos;
                        break;
                    case DIRECTION.RIGHT:
                        // Mirroring on X makes left-drawn art face right, and rotation stays
                        // identity.
                        transform.localScale = new Vector3(-1, 1, 1);
                        transform.localRotation = Quaternion.identity;
                        transform.position = basePos;
                        break;
                    case DIRECTION.UP:
                        transform.localScale = new Vector3(1, 1, 1);
                        // Left-drawn art turned -90 degrees about Z faces up and is moved 4 up and
                        // 4 left of basePos; for example, basePos (10,0,0) gives (6,4,0).
                        transform.rotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        transform.position = basePos + Vector3.up * 4 + Vector3.left * 4;
                        break;
                    case DIRECTION.DOWN:
                        // Facing down uses the opposite turn plus a Y flip, with the same 4 up, 4
                        // left offset as UP.
                        transform.localScale = new Vector3(1, -1, 1);
                        transform.rotation = Quaternion.AngleAxis(+90, Vector3.forward);
                        transform.position = basePos + Vector3.up * 4 + Vector3.left * 4;
                        break;
                    default:
                        break;
                }
                break;
            // Right-drawn art changes only scale and rotation here, with no position reset, so any
            // earlier offset on the object stays.
            case DIRECTION.RIGHT:
                switch (currentDirection)
                {
                    case DIRECTION.LEFT:
                        transform.localScale = new Vector3(-1, 1, 1);
                        transform.localRotation = Quaternion.identity;
                        break;
                    case DIRECTION.RIGHT:
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.localRotation = Quaternion.identity;
                        break;
                    case DIRECTION.UP:
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.rotation = Quaternion.AngleAxis(+90, Vector3.forward);
                        break;
                    case DIRECTION.DOWN:
                        transform.localScale = new Vector3(1, -1, 1);
                        transform.rotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        break;
                    default:
                        break;
                }
                break;
            case DIRECTION.UP:
                switch (currentDirection)
                {
                    case DIRECTION.LEFT:
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.rotation = Quaternion.AngleAxis(+90, Vector3.forward);
                        // Up-drawn art turned sideways is lifted 4 units above basePos.
                        transform.position = basePos + Vector3.up * 4;
                        break;
                    case DIRECTION.RIGHT:
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.rotation = Quaternion.AngleAxis(270f, Vector3.forward);
                        transform.position = basePos + Vector3.up * 4;
                        break;
                    case DIRECTION.UP:
                        transform.rotation = Quaternion.identity;
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.position = basePos;
                        break;
                    case DIRECTION.DOWN:
                        transform.rotation = Quaternion.identity;
                        // Facing down is a Y flip, not a turn, and it puts the object 8 units
                        // above basePos; for example, basePos y 0 gives y 8.
                        transform.localScale = new Vector3(1, -1, 1);
                        transform.position = basePos + Vector3.up * 8;
                        break;
                    default:
                        break;
                }
                break;
            case DIRECTION.DOWN:
                switch (currentDirection)
                {
                    case DIRECTION.LEFT:
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.rotation = Quaternion.AngleAxis(-90, Vector3.forward);
                        break;
                    case DIRECTION.RIGHT:
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.rotation = Quaternion.AngleAxis(+90, Vector3.forward);
                        break;
                    case DIRECTION.UP:
                        // Down-drawn art facing up is a Y flip with no position change.
                        transform.localScale = new Vector3(1, -1, 1);
                        transform.rotation = Quaternion.identity;
                        break;
                    case DIRECTION.DOWN:
                        transform.localScale = new Vector3(1, 1, 1);
                        transform.localRotation = Quaternion.identity;
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }
}
