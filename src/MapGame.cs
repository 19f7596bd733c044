using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class MapGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

 
}
