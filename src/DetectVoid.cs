using UnityEngine;

public class DetectVoid : MonoBehaviour
{
    Player player;

    // Start is called before the first frame update
    private void Start()
    {
        player = GetComponent<Player>();
    }

    private void Update()
    {
        // Falling below y = -80 counts as leaving the level. Kill is called every frame while the
        // player stays below.
        if (transform.position.y < -80)
        {
            player.Kill();
        }
    }
}
