/*
 * Platform that slides back and forth from its start position, on x when directionMovement is 1
 * and on y when it is 0. Initialize records the anchor position unless the platform starts asleep.
 * Update advances percent, turns it into a whole-pixel offset, and switches direction near either
 * end. The easing helpers are pure functions of their input.
 */
using UnityEngine;

public class Movible : Actor
{
    private float percent;
    private float initX;
    private float initY;
    private bool returnStartPoint;
    public int directionMovement;
    bool canMove;
    float snappedOffset;
    /// <summary>
    /// Fraction of a pass per second, so one pass takes about 2.5 s.
    /// </summary>
    float speed = 0.4f;
    public float numPixels = 20;
    /// <summary>
    /// Multiplies the vertical offset only, so -1 moves the platform down instead of up; horizontal
    /// movement ignores it.
    /// </summary>
    int factor = 1;

    public override void Initialize(bool startSleep)
    {
        // An asleep platform never moves and captures no anchor until Initialize runs again
        // without startSleep.
        canMove = !startSleep;

        if (startSleep)
            return;

        base.Initialize(startSleep);

        returnStartPoint = false;
        percent = 0;

        // The anchor is taken at wake-up, so offsets are measured from where the platform stood
        // then.
        initX = transform.position.x;
        initY = transform.position.y;

    }

    public void SetData(float _numPixels, int dir, int fa)
    {

        Debug.Log("dir " + dir);
        directionMovement = dir;
        numPixels = _numPixels;
        factor = fa;

    }


    private void Update()
    {

        if (!canMove)
            return;
        percent += speed * Time.deltaTime;
        // Keeps percent in [0, 1) even if a long frame would push it past 1.
        percent %= 1;

        float newP = 0;
        if (returnStartPoint)
        {
            // The return pass mirrors progress, so the offset runs from numPixels back toward 0.
            newP = (1 - percent);
        }
        else
        {
            newP = percent;
        }


        // NoEasing returns its input, so this lerp equals newP, and the offset is newP times
        // numPixels.
        float offset = Mathf.Lerp(NoEasing(newP), newP, 0.4f) * numPixels;


        // Ceil snaps to whole pixels. With numPixels 20, the outward pass turns once the offset
        // reaches 19. The return pass then starts near 20 and turns back at 1.
        snappedOffset = Mathf.Ceil(offset);
        if (snappedOffset >= numPixels-1 && !returnStartPoint)
        {
            returnStartPoint = true;
            percent = 0;
        }
        else
        if (snappedOffset <= 1 && returnStartPoint)
        {

            returnStartPoint = false;
            percent = 0;
        }
        if (directionMovement == 1)
        {
            transform.position = new Vector2(initX + snappedOffset, transform.position.y);
        }
        else if (directionMovement == 0)
        {
            transform.position = new Vector2(transform.position.x, initY + snappedOffset * factor);
        }
    }


    float noEasing(float t, float b, float c, float d)
    {
        // Linear map: start b plus change c scaled by t/d; t 1, b 0, c 10, d 2 gives 5.
        return (c * t / d + b);
    }


    /// <summary>
    /// Cubic ease-in then ease-out: 0.25 gives Cubic(0.5)/2 = 0.0625, and 0.75 gives (1 - 0.125)/2
    /// + 0.5 = 0.9375.
    /// </summary>
    public float EaseInOutCubic2(float val)
    {
        if (val <= 0.5f)
        {
            return Cubic(val * 2) / 2;
        }

        return (Invert((val * 2) - 1) / 2) + 0.5f;
    }
    public float Cubic(float val)
    {
        return val * val * val;
    }
    public float Invert(float val)
    {
        return 1 - Cubic(1 - val);
    }

    public float NoEasing(float val)
    {
        return val;
    }

}
