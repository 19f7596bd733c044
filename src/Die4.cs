using UnityEngine;

/// <summary>
/// Behaviour for a death scene. Start and Update do nothing.
/// </summary>
public class Die4 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
