/*
 * A destination code shown in the world whose characters light up as the player types them into
 * the console. While the portal is active, the object listens to EventManager.OnChangeConsole.
 * Each event gives a position and a character, charsCorrect records which positions match, and
 * textOver is rebuilt with unmatched characters made transparent. Initialize or ActivePortal must
 * create stringBuilder before typing events arrive. OnStartTransmition ends a single-use
 * coordinate by hiding its texts and stopping the events.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Coordinate : MonoBehaviour
{
	public Text text;
	public Text textOver;
	public string value;

	public bool isDoor = false;
	public int type = 0;
	Door door;

	public bool portalIsActive = false;
	public bool used = false;
	public bool forceShow = false;
	public bool multipleUse = false;


	bool[] charsCorrect;
	char[] characters;
	StringBuilder stringBuilder;

	private void Awake()
	{
		if (isDoor)
			door = GetComponent<Door>();

		SetDataPreCharge();
	}

	public void UpdateValue(string _value)
	{
		value = _value;
		SetDataPreCharge();
	}

	public void SetData(Text _text, Text _textOver, string coord, int type)
	{
		portalIsActive = false;
		text = _text;
		textOver = _textOver;		

		// value is kept lowercase for comparison, while characters holds the uppercase form that
		// typed characters are matched against.
		value = coord.ToLower();
		this.type = type;

		text.text = value.ToUpper();

		if (type == 0)
			text.color = Game.Instance.palette[10];
		else if (type == 1)
			text.color = Game.Instance.palette[4]; 

		characters = value.ToUpper().ToCharArray();
		charsCorrect = new bool[characters.Length];
	}

	public void SetDataPreCharge()
	{
		characters = value.ToUpper().ToCharArray();
		charsCorrect = new bool[characters.Length];
	}

	public void Initialize()
	{
		used = false;
		if (portalIsActive)
		{
			ActivePortal();
		}
		else
		{
			DeactivePortal();
		}

		if (forceShow)
			text.gameObject.SetActive(true);

		stringBuilder = new StringBuilder(30);
	}

	void AddEvents()
	{
		EventManager.OnChangeConsole += OnTypeConsole;
	}

	private void RemoveEvents()
	{
		EventManager.OnChangeConsole -= OnTypeConsole;
	}

	public void Remove()
	{

	}

	public void OnTypeConsole(int idx, char val)
	{
		textOver.text = string.Empty;
		
		stringBuilder.Length = 0;
		// An index of -1 clears all matches and leaves textOver empty.
		if (idx == -1)
		{
			for (int i = 0; i < charsCorrect.Length; i++)	
			{
				charsCorrect[i] = false;
			}
			return;
		}

		if (idx < characters.Length)
			charsCorrect[idx] = characters[idx] == val;

		// Positions after idx are cleared, so deleting back forgets later matches. For example,
		// with value "ab1", typing 'A' at 0 and then 'X' at 1 shows "A" plus a transparent "B" and
		// "1".
		for (int i = 0; i < characters.Length; i++)
		{
			if (i > idx)
				charsCorrect[i] = false;

			if (charsCorrect[i])
				stringBuilder.Append(characters[i]);
			else
				stringBuilder.Append("<color=#0000>" + characters[i] + "</color>");
		}

		textOver.text = stringBuilder.ToString();
	}

	public void OnStartTransmition()
	{
		if (multipleUse)
		{
			used = false;
		}
		else
		{
			used = true;
			text.gameObject.SetActive(false);
			textOver.gameObject.SetActive(false);

			RemoveEvents();
		}
	}

	public virtual void OnCompleteArrive()
	{
		if (isDoor)
			door.OnArrive();
	}

	public void ActivePortal()
	{
		stringBuilder = new StringBuilder(30);
		portalIsActive = true;
		text.gameObject.SetActive(portalIsActive);
		textOver.text = string.Empty;
		textOver.gameObject.SetActive(portalIsActive);

		AddEvents();
	}

	public void DeactivePortal()
	{
		portalIsActive = false;
		text.gameObject.SetActive(portalIsActive);
		textOver.gameObject.SetActive(portalIsActive);

		RemoveEvents();
	}

	private void OnDisable()
	{
		RemoveEvents();
	}
}
