/*
 * When a Player enters the trigger, it plays the attached sound, fires the animator's eat trigger
 * and calls endScene.OnCalderEat.
 */
using UnityEngine;

public class Cauldron : MonoBehaviour
{
    Animator animator;
    public EndScene endScene;

    // Start is called before the first frame update
    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            GetComponent<AudioSource>().Play();
            animator.SetTrigger("eat");
            endScene.OnCalderEat();
        }
    }
}
