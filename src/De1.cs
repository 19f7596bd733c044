/*
 * Scripted conversation between the player and an NPC that ends in choices answered through the
 * console. After a one-second wait the lines play in a chain, each Talk's continue callback
 * starting the next. When a choice line finishes typing, a flag is raised and dialogFix shows the
 * options with the answers coloured. CheckResponse is attached to EventManager.OnEnterConsole in
 * Start and removed in OnDestroy. It compares the entered text with the localized answer in lower
 * case, or with "a1".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class De1 : MonoBehaviour
{
    public GameObject player;
    public GameObject mod;
    DialogueTrigger playerDialog;
    DialogueTrigger modDialog;
    public Text dialogFix;

    void AddEvents()
    {
        EventManager.OnEnterConsole += CheckResponse;
    }

    bool flagQuestion1;
    bool flagQuestion2;

    /// <summary>
    /// Each flag is cleared before its route runs, so the same answer entered again does nothing.
    /// The first question's first answer leads to a second question, and that question's first
    /// answer sets idPlanet to 4.
    /// </summary>
    void CheckResponse(string val)
    {
        if (flagQuestion1)
        {
            if (val == I18N.Instance.GetString("de1_player_2").ToLower())
            {
                flagQuestion1 = false;
                OnMentir();
            }
            else if (val == "a1")
            {
                flagQuestion1 = false;
                RutaA1();

            }
        }

        if (flagQuestion2)
        {
            if (val == I18N.Instance.GetString("de1_player_4").ToLower())
            {
                flagQuestion2 = false;
                RutaB1();
            }
            else if (val == "a1")
            {
                flagQuestion2 = false;
                RutaA1();
            }
        }
    }

    void RemoveEvents()
    {
        EventManager.OnEnterConsole -= CheckResponse;
    }

    private void OnDestroy()
    {
        RemoveEvents();
    }

    private void Start()
    {
        AddEvents();
        playerDialog = player.GetComponent<DialogueTrigger>();
        modDialog = mod.GetComponent<DialogueTrigger>();

        StartCoroutine(WaitingToStartTalk());
    }

    IEnumerator WaitingToStartTalk()
    {
        yield return new WaitForSeconds(1);
        modDialog.Talk(I18N.Instance.GetString("de1_npc_1"), -1, () => { OnCompleteDialog1(); }, () => { OnNextDialog1(); });
    }

    private void OnCompleteDialog1()
    {
    }

    private void OnNextDialog1()
    {
        playerDialog.Talk(I18N.Instance.GetString("de1_player_1"), -1, null, () => { OnNextDialog2(); });
    }

    private void OnNextDialog2()
    {
        modDialog.Talk(I18N.Instance.GetString("de1_npc_2"), -1, null, () => { OnNextDialog3(); });
    }

    private void OnNextDialog3()
    {
        // The choice line has no continue callback, so the conversation waits for console input
        // once OnCompleteDialog4 raises flagQuestion1.
        playerDialog.Talk(I18N.Instance.GetString("de1_player_2") + " || " + I18N.Instance.GetString("de1_player_3") + "A1", -1, () => { OnCompleteDialog4(); });
    }

    private void OnCompleteDialog4()
    {
        flagQuestion1 = true;
        dialogFix.text = GetWithColor(I18N.Instance.GetString("de1_player_2")) + " || " + I18N.Instance.GetString("de1_player_3") + GetWithColor("A1");
    }

    private void OnMentir()
    {
        modDialog.Talk(I18N.Instance.GetString("de1_npc_3"), -1, null, () => { OnNextDialog4(); });
    }

    private void RutaA1()
    {
    }


    private void RutaB1()
    {
        Game.Instance.idPlanet = 4;
    }

    private void OnNextDialog4()
    {
        playerDialog.Talk(I18N.Instance.GetString("de1_player_4") + " || " + I18N.Instance.GetString("de1_player_5"), -1,() => { OnCompleteDialog5(); });
    }

    private void OnCompleteDialog5()
    {
        flagQuestion2 = true;
        dialogFix.text = GetWithColor(I18N.Instance.GetString("de1_player_4")) + " || " + GetWithColor(I18N.Instance.GetString("de1_player_5"));
    }


    /// <summary>
    /// Wraps text in a rich-text colour tag so the options stand out in dialogFix.
    /// </summary>
    string GetWithColor(string text)
    {
        return "<color=#A0F072FF>" + text + "</color>";
    }
}
