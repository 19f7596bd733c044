/*
 * GenerateSmocke spawns smoke and plays a sound at the player. OnComplete activates the player
 * with the noPower flag set, marks the player as entered on the intro, and deactivates this
 * object.
 */
using UnityEngine;

public class RunIntoAnimation : MonoBehaviour
{

    public Player player;
    public IntroScreen2 intro;

    void OnComplete()
    {
        intro.introPlayer = true;

        player.gameObject.SetActive(true);

        intro.playerIsEnter = true;

        player.GetComponent<Animator>().SetBool("noPower", true);

        gameObject.SetActive(false);
    }

    public void GenerateSmocke()
    {
        intro.introPlayer = false;
        PoolManager.Instance.GetSmocke(player.transform.position);
        AudioManager.Instance.PlaySFX(26);
    }
}
