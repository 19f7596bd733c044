/*
 * Intro cutscene driven by dialogue callbacks instead of fixed waits. Each handler passed to Talk
 * starts the next line with the next handler, giving the order king_dialog_1, 2, 13, 3, 14, 5, 15,
 * 6, player_dialog_1, king_dialog_7. Completing king_dialog_7 starts the power transfer coroutine,
 * after which king_dialog_8 leads to the console reveal and the final EXIT prompt. Update walks
 * the player in while playerIsEnter is set and plays footsteps while introPlayer is set. Escape is
 * checked every frame to skip to the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroScreen2 : MonoBehaviour
{
    [HideInInspector]
    public bool playerIsEnter;
    public GameObject player;
    public GameObject king;
    DialogueTrigger playerDialog;
    DialogueTrigger kingDialog;
    public GameObject border_input;
    public UnityEngine.UI.Text dialogFix;
    AudioSource audioSource;
    public GameObject border_complete;
    public GameObject border_console;
    public GameObject particlePower;

    float counterToPlayWalk;
    float timeToPlayWalk = 0.1f;

    float counterToStandup;
    /// <summary>
    /// Seconds between footstep sounds while the run-in is active.
    /// </summary>
    float timeToStandup = 1.8f;
    /// <summary>
    /// Set when the first shout moves on, and cleared once the player stops, so footsteps cover the
    /// run-in.
    /// </summary>
    public bool introPlayer;
    public GameObject runintoAnimation;
    public UnityEngine.UI.Image image;



    // Start is called before the first frame update
    void Start()
    {
        // Both dialogue components come from the player and king objects, so each must carry a
        // DialogueTrigger.
        playerDialog = player.GetComponent<DialogueTrigger>();
        kingDialog = king.GetComponent<DialogueTrigger>();
        AudioManager.Instance.PlayTheme(0);
        StartCoroutine(WaitingToStartTalk());
        // Hidden for the cutscene; WaitToAppearConsole or the Escape skip shows it again.
        Game.Instance.coordinateSystem.gameObject.SetActive(false);
    }

    IEnumerator WaitingToStartTalk()
    {

        yield return new WaitForSeconds(1f);
        PixelCamera.Instance.GetComponent<CameraShakeV2>().ShakeCamera(1f, 1f);

        // The handlers given here shake the camera again and start the run-in animation and
        // footsteps.
        kingDialog.Talk("K415 !!!", 0.1f, OnCompleteDialog1,OnNextDialog1  );
        image.gameObject.SetActive(true);
        
       
        
    }


    void OnCompleteDialog1() 
    {
        PixelCamera.Instance.GetComponent<CameraShakeV2>().ShakeCamera(1f, 1f);

    }

    void OnNextDialog1() 
    {
        introPlayer = true;
        // Starts the run-in animation object alongside the footstep loop in Update.
        runintoAnimation.gameObject.SetActive(true);
    }
    

    /// <summary>
    /// Escape skips the intro at any point.
    /// </summary>
    void CheckSkip() 
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            border_input.SetActive(true);
            Game.Instance.coordinateSystem.gameObject.SetActive(true);
            SceneMan.Instance.GoToScene("03_main_menu");
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckSkip();

        if (introPlayer)
        {
            counterToPlayWalk += Time.deltaTime;
            if (counterToPlayWalk > timeToPlayWalk)
            {
                counterToPlayWalk = 0;
                PlayClip(8);
            }
        }
            

        if (playerIsEnter)
        {
            player.GetComponent<PlatformerController>().speedX = 40;
            // A frame can overshoot -20 at speed 40, so the player is stopped and snapped to
            // exactly -20.
            if (player.transform.position.x >= -20)
            {

                player.GetComponent<PlatformerController>().speedX = 0;
                player.transform.position = new Vector3(-20, player.transform.position.y, 0);
                playerIsEnter = false;



                // Starts the dialogue chain; each OnNextDialog handler below queues the next line.
                kingDialog.Talk(I18N.Instance.GetString("king_dialog_1"), -1, null, OnNextDialog_2);
                // Ends the footstep loop in the same frame the player stops.
                introPlayer = false;
            }

            // On the stopping frame playerIsEnter is already false, so the run animation ends with
            // the movement.
            player.GetComponent<Animator>().SetBool("isRunning", playerIsEnter);



        }

    }

    void OnNextDialog_2() 
    {
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_2"), -1, null, OnNextDialog_2_1);

    }

    void OnNextDialog_2_1() 
    {
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_13"), -1, null, OnNextDialog_3);
    }

    void OnNextDialog_2_2() 
    {
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_12"), -1, null, OnNextDialog_3);
    }
    void OnNextDialog_3()
    {
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_3"), -1, null, OnNextDialog_3_1);
    }

    void OnNextDialog_3_1() 
    {
        // Continues to king_dialog_5 through OnNextDialog_5.
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_14"), -1, null, OnNextDialog_5);
        

    }

   void OnNextDialog_4()
    {
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_4"), -1, null, OnNextDialog_5);

    }

    void OnNextDialog_5() 
    {
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_5"), -1, null, OnNextDialog_5_1);
    }
    void OnNextDialog_5_1()
    {
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_15"), -1, null, OnNextDialog_6);

    }

    void OnNextDialog_6() 
    {
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_6"), -1, null, OnNextDialog_7);
    }
    void OnNextDialog_7()
    {
        // The only player line in the chain; it hands back to the king through OnNextDialog_9.
        playerDialog.Talk(I18N.Instance.GetString("player_dialog_1"), -1, null, OnNextDialog_9);

    }
    void OnNextDialog_8()
    {
        playerDialog.Talk(I18N.Instance.GetString("player_dialog_2"), -1, null, OnNextDialog_9);
    }



    void OnNextDialog_9() 
    {
        // Only a completion handler is passed, and it starts the power transfer instead of another
        // line.
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_7"), -1, OnCompleteDialog_7);
    }


    void OnCompleteDialog_7() 
    {
        king.GetComponent<HSVBlink>().StartBlink();
        // King blink, power particles and sound 9 start together; RoutineConvertion follows with
        // the player's side.
        particlePower.SetActive(true);
        PlayClip(9, 0.5f);

        StartCoroutine(RoutineConvertion());


    }

    /// <summary>
    /// Effect timing: player blink 0.4 s after the king's, then portal, transmit particles and
    /// sound 11 after 1 s, then the powered look returns 0.25 s later. King_dialog_8 follows 0.5 s
    /// after that.
    /// </summary>
    IEnumerator RoutineConvertion()
    {

        yield return new WaitForSeconds(0.4f);


        player.GetComponent<HSVBlink>().StartBlink();

        yield return new WaitForSeconds(1f);

        PlayClip(11, 0.5f);
        PoolManager.Instance.GetPortal(player.transform.position);

        PoolManager.Instance.GetParticlesTransmit(player.transform.position);



        yield return new WaitForSeconds(0.25f);
        player.GetComponent<Animator>().SetBool("noPower", false);

        yield return new WaitForSeconds(0.5f);

        kingDialog.Talk(I18N.Instance.GetString("king_dialog_8"),-1, null, OnNextDialog_11);


    }

    void OnNextDialog_11()
    {
        border_complete.gameObject.SetActive(false);
        border_console.gameObject.SetActive(true);
        border_input.gameObject.SetActive(true);

        // The console borders are set at once, and the rest of the reveal follows 0.1 s later in
        // the coroutine.
        StartCoroutine(WaitToAppearConsole());
    }

    IEnumerator WaitToAppearConsole() 
    {

        yield return new WaitForSeconds(0.1f);
        AudioManager.Instance.PlaySFX(4);

        border_input.SetActive(true);
        border_console.gameObject.SetActive(true);
        border_complete.gameObject.SetActive(false);
        Game.Instance.coordinateSystem.gameObject.SetActive(true);
        // WaitToInput is given as both handlers, so the hint and input focus are set whichever one
        // Talk invokes.
        kingDialog.Talk(I18N.Instance.GetString("king_dialog_10") + "EXIT" + I18N.Instance.GetString("king_dialog_11"), -1, WaitToInput, WaitToInput);
    }

    void WaitToInput()
    {

        // Shows the final instruction with EXIT colored and focuses the console input so the
        // player can type it.
        dialogFix.text = I18N.Instance.GetString("king_dialog_10") + "<color=#A0F072FF>EXIT</color>" + I18N.Instance.GetString("king_dialog_11");
        Game.Instance.coordinateSystem.gameObject.GetComponent<UserInput>().SetFocus();
    }


    void PlayClip(int id)
    {
        AudioManager.Instance.PlaySFX(id);
    }
    void PlayClip(int id, float volume)
    {
        AudioManager.Instance.PlaySFX(id, volume);
    }
}
