/*
 * Plays the ending once OnCalderEat is called. The player is hidden, the camera follow height is
 * raised, and a coroutine shows a question prompt and a glitch animation before it opens the
 * thanks panel. Update then types the localized thanks text one character per tick. When typing
 * ends, OnCompleteTyping shows the death counter, and Update counts it up from zero to the saved
 * death total. Escape, which returns to the main menu, is checked only after the count has
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndScene : MonoBehaviour
{

    public Player player;
    public GameObject question;
    public GameObject glitch;
    public GameObject containerUI;
    public Text numDeadths_title_txt;
    public Text numDeadths_txt;
    public Text thanks_txt;
    public SmothFollow2D smothFollow;
    /// <summary>
    /// Set by OnCompleteTyping and cleared when the count reaches limit; while false, the counting
    /// part of Update does nothing.
    /// </summary>
    bool increase;
    int val;
    float counter;
    /// <summary>
    /// Seconds between counter steps, so a total of 30 deaths takes about 1.5 s to count up.
    /// </summary>
    float tToChange = 0.05f;
    int limit;
    /// <summary>
    /// Becomes true only after the death count finishes, so Escape is ignored during the whole
    /// ending.
    /// </summary>
    bool canSkip;

    string curSentence = string.Empty;
    float counterSpeed;
    /// <summary>
    /// Seconds between typed characters.
    /// </summary>
    float speed = 0.08f;
    float minSpeed = 0.04f;
    bool typing;
    int counterLenght;
    int curLenght;

    




    public void OnCalderEat()
    {
        player.platformerController.noGravity = true;
        player.gameObject.SetActive(false);
        // Raises the camera follow height while the player object is disabled.
        smothFollow.height = 14;
        StartCoroutine(Waiting());


    }

    /// <summary>
    /// Timeline: wait 1 s, show the question for 1 s, fire the glitch "end" trigger, wait 1 s, then
    /// open the panel and start typing.
    /// </summary>
    IEnumerator Waiting()
    {
        
        yield return new WaitForSeconds(1f);
        question.SetActive(true);
        yield return new WaitForSeconds(1f);
        question.SetActive(false);
        glitch.GetComponent<Animator>().SetTrigger("end");

        yield return new WaitForSeconds(1f);

        curSentence = I18N.Instance.GetString("thanks");
        // Stored so Update knows when the typed prefix covers the whole sentence.
        curLenght = curSentence.Length;

        containerUI.gameObject.SetActive(true);
        typing = true;
         
        
    }

    private void Update()
    {
        if (canSkip) 
        {
            CheckSkip();
        }


        //typing
        if (typing)
        {
            counterSpeed += Time.deltaTime;
            if(counterSpeed >= speed)
            {
                counterSpeed = 0;
                // The typed prefix grows by one character each tick while the rest of the sentence
                // stays in the string inside a color tag. A 5-character sentence takes 6 ticks (0
                // to 5 characters shown) before counterLenght reaches 6 and typing ends.
                thanks_txt.text = curSentence.Substring(0, counterLenght) + "<color=#0000>" + curSentence.Substring(counterLenght) + "</color>";
                counterLenght++;
                if(counterLenght > curLenght)
                {
                    typing = false;
                    OnCompleteTyping();
                }
            }
        }



        //nums
        if (!increase)
            return;

        counter += Time.deltaTime;
        if(counter > tToChange)
        {
            counter = 0;
            // val never passes limit; on the tick it reaches limit, the loop sound started in
            // OnCompleteTyping is stopped and sound 12 plays.
            if (val < limit) val++;
            numDeadths_txt.text = string.Empty+val;
            // With a limit of zero or less, the count stops at 0.
            if(val >= limit)
            {
                increase = false;
                canSkip = true;
                AudioManager.Instance.StopSFXLoop();
                AudioManager.Instance.PlaySFX(12);
            }
                
        }
        
    }

    void OnCompleteTyping()
    {
        numDeadths_title_txt.gameObject.SetActive(true);
        numDeadths_txt.gameObject.SetActive(true);
        increase = true;
        // The target is the saved death total; val starts where it is, which is 0 on a first run.
        limit = DataManager.Instance.numDies;
        numDeadths_txt.text = string.Empty + val;
        AudioManager.Instance.PlaySFXWithLoop(1);
    }

    void CheckSkip()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Shows the coordinate console again before leaving, since the menu scene uses it.
            Game.Instance.coordinateSystem.gameObject.SetActive(true);
            SceneMan.Instance.GoToScene("03_main_menu");
        }
    }
}
