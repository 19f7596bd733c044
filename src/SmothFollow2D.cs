/*
 * Each frame, eases this transform toward the target's x and its y plus height, keeping its own z.
 */
using UnityEngine;

public class SmothFollow2D : MonoBehaviour {
    [SerializeField]
    public Transform target;

    public float height;

    Transform trans;

    [SerializeField] float moveDamping = 1f;

    void Start ()
    {
        trans = transform;
    }
    void LateUpdate()
    {
        if(!target)
        {
            return;
        }

        float Ypos = target.position.y + height;
        // The blend factor is moveDamping times deltaTime: with damping 1 at 60 fps it closes
        // about 1/60 of the gap per frame, and Lerp clamps factors above 1, which snaps to the
        // target.
        trans.position = Vector3.Lerp(trans.position, new Vector3(target.position.x, Ypos, trans.position.z), moveDamping* Time.deltaTime);
    }

}
