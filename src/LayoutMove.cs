/*
 * Nudges a chosen actor by one world unit per button click, in one of four directions. SetTarget
 * must be called first. The target needs an Actor component, whose basePos moves by the same
 * amount so it stays in step with the transform.
 */
using UnityEngine;

public class LayoutMove : MonoBehaviour {

    public GameObject target;

    public void SetTarget(GameObject _target)
    {
        target = _target;
    }

    public void OnClickLeft()
    {
        target.transform.position += Vector3.left;
        target.GetComponent<Actor>().basePos += Vector3.left;
    }

    public void OnClickRight()
    {
        target.transform.position += Vector3.right;
        target.GetComponent<Actor>().basePos += Vector3.right;
    }

    public void OnClickUp()
    {
        target.transform.position += Vector3.up;
        target.GetComponent<Actor>().basePos += Vector3.up;
    }

    public void OnClickDown()
    {
        target.transform.position += Vector3.down;
        target.GetComponent<Actor>().basePos += Vector3.down;
    }
}
