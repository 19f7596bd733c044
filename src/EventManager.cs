/*
 * Relays console input through two static events, one for a whole entered string and one for a
 * single character changed at a position. Each trigger method does nothing when no handler is
 * subscribed.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {

	public static EventManager Instance;
	
	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public delegate void EnterConsole(string value);
	public static event EnterConsole OnEnterConsole;

	public delegate void ChangeConsole(int pos,char value);
	public static event ChangeConsole OnChangeConsole;

	public void TriggerOnEnterConsole(string val)
	{
		if(OnEnterConsole != null)
			OnEnterConsole(val);
	}

	public void TriggerOnChangeConsole(int idx, char val)
	{
		if(OnChangeConsole != null)
			OnChangeConsole(idx,val);
	}
}
