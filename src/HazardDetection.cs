/*
 * Sits on the player object and watches both solid collisions and trigger overlaps. When the other
 * object is tagged "Hazard", it first calls that object's Hazard.Kill if it has the component,
 * then kills the player. Both paths behave the same.
 */
using UnityEngine;

public class HazardDetection : MonoBehaviour
{

    Player player;
    // Start is called before the first frame update
    void Start()
    {
        // Player is read from the same GameObject, so this component must sit beside it; otherwise
        // player stays null.
        player = GetComponent<Player>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Hazard")
        {
            // A tagged object without a Hazard component still kills the player; only the hazard's
            // own Kill is skipped.
            if (coll.gameObject.GetComponent<Hazard>() != null)
            {
                coll.gameObject.GetComponent<Hazard>().Kill();
            };
            player.Kill();
            Debug.Log("kill");
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Hazard")
        {
            if (other.gameObject.GetComponent<Hazard>() != null)
            {
                other.gameObject.GetComponent<Hazard>().Kill();
            };
            player.Kill();
            Debug.Log("kill triger");
        }
    }
}
