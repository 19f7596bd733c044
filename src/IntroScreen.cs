/*
 * Runs the timed intro cutscene. Start hides the coordinate console and starts a coroutine chain:
 * the king shouts, the camera shakes, and Update walks the player in with step sounds until x
 * reaches -20. A second coroutine then plays the king's lines, the power transfer effects and the
 * console reveal on fixed waits. The last line passes WaitToInput to Talk, which writes the
 * command hint and focuses the input. Escape at any point jumps to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroScreen : MonoBehaviour
{

    bool playerIsEnter;
    public GameObject player;
    public GameObject king;
    public DialogueTrigger playerDialog;
    public DialogueTrigger kingDialog;
    public GameObject border_input;
    public UnityEngine.UI.Text dialogFix;
    AudioSource audioSource;
    public GameObject border_complete;
    public GameObject border_console;
    public GameObject particlePower;

    float counterToPlayWalk;
    /// <summary>
    /// Seconds between footstep sounds while the player walks in.
    /// </summary>
    float tiemToPlayWalk = 0.2f;



    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitingToStartTalk());
        // Hidden for the cutscene; shown again when the console appears or when the intro is
        // skipped.
        Game.Instance.coordinateSystem.gameObject.SetActive(false);



    }
    IEnumerator WaitingToStartTalk()
    {

        yield return new WaitForSeconds(2f);
        PlayClip(1);
        kingDialog.Talk("K415 !!!", 0.1f);

        // Started after the shout, so the player's entrance begins 1.2 s after it.
        StartCoroutine(WaitinToShowPlayer());

    }

    IEnumerator WaitinToShowPlayer()
    {

        yield return new WaitForSeconds(1);
        PixelCamera.Instance.GetComponent<CameraShakeV2>().ShakeCamera(1f, 1f);
        yield return new WaitForSeconds(0.2f);


        // Hands control to Update, which moves the player until it reaches its spot.
        playerIsEnter = true;

        player.GetComponent<Animator>().SetBool("noPower", true);



    }

    void PlayClip(int id)
    {
        AudioManager.Instance.PlaySFX(id);
    }
    void PlayClip(int id, float volume)
    {
        AudioManager.Instance.PlaySFX(id, volume);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            border_input.SetActive(true);
            Game.Instance.coordinateSystem.gameObject.SetActive(true);
            // Skip path: restores the input border and console before loading the menu, since the
            // cutscene had hidden them.
            SceneMan.Instance.GoToScene("03_main_menu");


        }




        if (playerIsEnter)
        {
            counterToPlayWalk += Time.deltaTime;
            if(counterToPlayWalk > tiemToPlayWalk)
            {
                counterToPlayWalk = 0;
                PlayClip(8);
            }

            player.GetComponent<PlatformerController>().speedX = 40;
            // A frame can overshoot -20 at speed 40, so the player is stopped and snapped to
            // exactly -20.
            if (player.transform.position.x >= -20)
            {

                player.GetComponent<PlatformerController>().speedX = 0;
                player.transform.position = new Vector3(-20, player.transform.position.y, 0);
                playerIsEnter = false;
                kingDialog.Talk(I18N.Instance.GetString("king_dialog_1"));
                PlayClip(4, 1.5f);
                StartCoroutine(WaitinToShowPlayerFirstResponse());

            }

            // On the stopping frame playerIsEnter is already false, so the run animation ends on
            // the same frame as the movement.
            player.GetComponent<Animator>().SetBool("isRunning", playerIsEnter);



        }

    }


    /// <summary>
    /// Fixed pacing: each wait is tuned to the length of the line before it. The effects run in
    /// order: king blink and power particles, then player blink 0.4 s later, then portal and
    /// transmit particles 1 s later.
    /// </summary>
    IEnumerator WaitinToShowPlayerFirstResponse()
    {
        yield return new WaitForSeconds(3.5f);
        playerDialog.Talk("=) =) =)");

        yield return new WaitForSeconds(2f);

        kingDialog.Talk(I18N.Instance.GetString("king_dialog_2"));
        PlayClip(3, 1.5f);

        yield return new WaitForSeconds(3.5f);
        king.GetComponent<HSVBlink>().StartBlink();
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_3"));
        particlePower.SetActive(true);

        PlayClip(2, 1.5f);
        PlayClip(9, 0.5f);


        yield return new WaitForSeconds(0.4f);

        player.GetComponent<HSVBlink>().StartBlink();

        yield return new WaitForSeconds(1f);

        PlayClip(11, 0.5f);
        PoolManager.Instance.GetPortal(player.transform.position);

        PoolManager.Instance.GetParticlesTransmit(player.transform.position);



        yield return new WaitForSeconds(0.25f);
        // The player's powered look comes back 0.25 s after the portal effect.
        player.GetComponent<Animator>().SetBool("noPower", false);

        yield return new WaitForSeconds(0.5f);

        border_input.SetActive(true);
        border_console.gameObject.SetActive(true);
        border_complete.gameObject.SetActive(false);
        // The console is shown here so the player can type the command the king is about to give.
        Game.Instance.coordinateSystem.gameObject.SetActive(true);
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_4") + "!");
        PlayClip(6, 1.5f);
        yield return new WaitForSeconds(2f);
        PlayClip(4);
        playerDialog.Talk("? ? ? ? " );

        yield return new WaitForSeconds(2f);
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_5"), 0.06f);
        PlayClip(7, 1.5f);
        yield return new WaitForSeconds(5f);

        // WaitToInput is passed to Talk, so the hint text and input focus are set up only when
        // Talk calls it back.
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_6") + " DFFR " + I18N.Instance.GetString("king_dialog_7"),-1 ,WaitToInput);
        PlayClip(5, 1.5f);



    }

    void WaitToInput() 
    {

        // Repeats the final line with the command word colored, and keeps it on screen while input
        // is awaited.
        dialogFix.text = I18N.Instance.GetString("king_dialog_6") + " <color=#A0F072FF>DFFR</color> " + I18N.Instance.GetString("king_dialog_7");
        Game.Instance.coordinateSystem.gameObject.GetComponent<UserInput>().SetFocus();
    }

    
}
