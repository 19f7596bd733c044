/*
 * Singleton that types one line at a time into dialogueText and then waits for a key to continue.
 * Talk stores the timing and two callbacks, shows the dialog box and queues the line. Update
 * reveals one more character each time speed seconds pass. OnCompleteTyping then runs onComplete
 * and waits for Space or Return to call onPressContinue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
	public GameObject dialog;
	public Text dialogueText;
	/// <summary>
	/// Seconds per revealed character; Talk sets it to minSpeed when passed -1.
	/// </summary>
	private float speed = 0.03f;
	private float minSpeed = 0.04f;
	private Queue<string> sentences;

	public static DialogueManager Instance;

	private string curSentence = string.Empty;

	private OnCompleteDialog onComplete;
	private OnPressContinue onPressContinue;

	public ContainerDialog containerDialog;

	private bool noHide;
	private float counterSpeed;
	private bool typing;
	private int counterLenght;
	private int curLenght;

	private bool waitingNext;
	private bool waitKeyUp;

	private void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		sentences = new Queue<string>();
	}

	public void StartDialogue(Dialogue dialogue)
	{
		dialog.SetActive(true);

		sentences.Clear();

		foreach (string sentence in dialogue.sentences)
		{
			sentences.Enqueue(sentence);
		}

		DisplayNextSentence();
	}

	public void Talk(string nameChar, string sentence, Color color, Sprite portrait, Sprite title, float _speed = -1, OnCompleteDialog _onComplete = null, OnPressContinue _onPressNext = null, bool noHide = false)
	{
		counterSpeed = 0;

		this.noHide = noHide;
		if (_speed == -1)
			speed = minSpeed;
		else
			speed = _speed;

		onComplete = _onComplete;
		onPressContinue = _onPressNext;

		containerDialog.Show(portrait, title);

		dialog.SetActive(true);

		sentences.Clear();

		sentences.Enqueue(sentence);

		DisplayNextSentence();

		// Cleared after the new line starts, so a continue still pending from the previous line
		// can't fire for this one.
		waitingNext = false;
	}

	public void DisplayNextSentence()
	{
		if (sentences.Count == 0)
		{
			EndDialogue();
			return;
		}

		string sentence = sentences.Dequeue();

		StopAllCoroutines();
		typing = true;

		curSentence = sentence;
		counterLenght = 0;
		counterSpeed = 0;
		curLenght = curSentence.Length;
	}

	IEnumerator TypeSentence(string sentence)
	{
		for (int i = 0; i < sentence.Length; i++)
		{
			dialogueText.text = sentence.Substring(0, i) + "<color=#0000>" + sentence.Substring(i) + "</color>";
			yield return null;
		}
	}

	void Update()
	{
		if (typing)
		{
			counterSpeed += Time.deltaTime;
			if (counterSpeed >= speed)
			{
				counterSpeed = 0;
				// The hidden rest stays in the text in a transparent colour, so the line keeps its
				// final layout. For "Hi" the steps show none, then "H", then "Hi"; counterLenght
				// then reaches 3, which is above length 2, and typing completes.
				dialogueText.text = curSentence.Substring(0, counterLenght) + "<color=#0000>" + curSentence.Substring(counterLenght) + "</color>";
				counterLenght++;

				if (counterLenght > curLenght)
				{
					OnCompleteTyping();
				}
			}

			if (typing && Input.GetKeyDown(KeyCode.Space))
			{
				counterSpeed = 0;
				OnCompleteTyping();
				dialogueText.text = curSentence;
				// waitKeyUp makes the Space press that skipped typing wait for its release before
				// it can also continue.
				waitKeyUp = true;
			}
		}

		if (Input.GetKeyUp(KeyCode.Space) && waitKeyUp)
			waitKeyUp = false;

		if (waitingNext && !waitKeyUp)
		{
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
			{
				if (onPressContinue != null)
				{
					waitingNext = false;
					AudioManager.Instance.PlaySFX(28, 2);
					onPressContinue();
				}
			}
		}
	}

	private void OnCompleteTyping()
	{
		typing = false;
		if (onComplete != null)
		{
			// When noHide is true, the text is cleared and the box hidden before onComplete runs.
			if (noHide)
			{
				dialogueText.text = string.Empty;
				containerDialog.Hide();
			}

			onComplete();
		}

		// Set even without onPressContinue, but Update only continues when that callback exists.
		waitingNext = true;
		containerDialog.NextDialog();
	}

	private void EndDialogue()
	{
	}
}
