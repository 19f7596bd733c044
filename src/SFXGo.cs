/*
 * Hands this object back to the pool on any frame its AudioSource is not playing.
 */
using UnityEngine;

public class SFXGo : MonoBehaviour
{

    AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {

        if(!audioSource.isPlaying)
        {
            PoolManager.Instance.ReturnToPool(gameObject);
        }
    }
	
}
