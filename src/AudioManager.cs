/*
 * Plays short sound effects on objects taken from PoolManager.GetSFX, and plays background themes
 * on the AudioSource attached to this object. Effects are picked by clip or by index into
 * sfxClipCollection, and themes by clip or by index into themesClipCollection. FadeTo chains two
 * coroutines on the theme source: FadeOut brings it to silence and swaps the clip, then starts
 * FadeIn. Awake sets the static Instance and keeps the object across scene loads; theme calls need
 * Awake to have fetched the source first.
 */
using System;
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour {

	public bool isMuteSFX = false;
	public bool isMuteMusic = false;

	/// <summary>
	/// Theme player, taken from this GameObject in Awake; every theme and fade method works on it.
	/// </summary>
	private AudioSource audioSource;
	public static AudioManager Instance;

	public AudioClip[] sfxClipCollection;
	public AudioClip[] themesClipCollection;

	private AudioSource loopSource;

	void Awake(){
		Instance = this;
		audioSource = GetComponent<AudioSource>();
		DontDestroyOnLoad (gameObject);

	}

	public void MuteSFX(){
		isMuteSFX = true;
	}

	public void MuteMusic(){
		isMuteMusic = true;
	}

	public void PlaySFX(AudioClip audioclip){

		GameObject go = PoolManager.Instance.GetSFX();

		// A spawned effect object may carry settings from an earlier use, such as loop left true
		// by PlaySFXWithLoop, so loop is reset before playing.
		go.GetComponent<AudioSource>().loop = false;
		go.GetComponent<AudioSource>().clip = audioclip;
		go.GetComponent<AudioSource>().Play();

	}

	/// <summary>
	/// A call with a single int resolves here rather than to the overload with a default volume,
	/// because C# prefers the candidate that needs no optional arguments; this one leaves volume as
	/// the object last had it.
	/// </summary>
	public void PlaySFX(int idclip)
	{

		GameObject go = PoolManager.Instance.GetSFX();
		
		go.GetComponent<AudioSource>().loop = false;
		go.GetComponent<AudioSource>().clip = sfxClipCollection[idclip];
		go.GetComponent<AudioSource>().Play();
		
	}

	/// <summary>
	/// Only the latest looping effect is kept in loopSource. Starting a second loop replaces the
	/// reference, so StopSFXLoop reaches only the newest one.
	/// </summary>
	public void PlaySFXWithLoop(int idclip){

		GameObject go = PoolManager.Instance.GetSFX();
		loopSource = go.GetComponent<AudioSource> ();
		
		loopSource.clip = sfxClipCollection[idclip];
		loopSource.loop = true;
		loopSource.Play();
	}

	public void StopSFXLoop()
	{
		if(loopSource != null)
		{
			loopSource.loop = false;
			loopSource.Stop();
		}
	}

	public void PlaySFX(int idclip,float volume=1f)
	{
		GameObject go = PoolManager.Instance.GetSFX();

		go.GetComponent<AudioSource>().volume = volume;
		go.GetComponent<AudioSource>().loop = false;
		go.GetComponent<AudioSource>().clip = sfxClipCollection[idclip];
		go.GetComponent<AudioSource>().Play();

	}

	public void PlaySFX(int range1,int range2,float volume=1f)
	{

		// Random.Range with ints excludes the upper bound, so adding one makes range2 reachable:
		// PlaySFX(2, 4) picks index 2, 3 or 4.
		int clipid = UnityEngine.Random.Range(range1,range2+1);

		GameObject go = PoolManager.Instance.GetSFX();
		
		go.GetComponent<AudioSource>().volume = volume;
		go.GetComponent<AudioSource>().loop = false;
		go.GetComponent<AudioSource>().clip = sfxClipCollection[clipid];
		go.GetComponent<AudioSource>().Play();
		
	}

	public void PlayTheme(AudioClip audioclip){

		audioSource.clip = audioclip;
		audioSource.loop = true;
		audioSource.Play ();

	}

	public void PlayTheme(int idclip)
	{
		// Returns while any theme plays, so a different id does not switch tracks; FadeTo does.
		if(audioSource.isPlaying)
		{
			return;
		}
		audioSource.clip = themesClipCollection[idclip];
		audioSource.loop = true;
		audioSource.Play();
		
	}

	#region OTHER_FUNC
	public void FadeTo(int id)
	{
		IEnumerator coroutineFade = FadeOut(this.audioSource,0.5f,id);
		
		StartCoroutine(coroutineFade);
	}

	
	/// <summary>
	/// Volume drops linearly over FadeTime seconds. Starting from 1 with FadeTime 0.5, it falls 2
	/// per second. It then switches to theme id and fades in from silence.
	/// </summary>
	public IEnumerator FadeOut(AudioSource audioSource, float FadeTime, int id) {
		float startVolume = audioSource.volume;
		
		while (audioSource.volume > 0) {
			audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
			
			yield return null;
		}
		
		audioSource.Stop ();
		// Pinning the volume at zero gives FadeIn a known starting point of silence.
		audioSource.volume = 0;


		audioSource.clip = themesClipCollection[id];


		audioSource.Play ();

		IEnumerator fadeSound1 = FadeIn(audioSource,0.5f);
		
		StartCoroutine(fadeSound1);
	}


	/// <summary>
	/// Rises at 1/FadeTime per second until it reaches 1, then stays at 1.
	/// </summary>
	public IEnumerator FadeIn(AudioSource audioSource, float FadeTime) {
		while (audioSource.volume < 1) {
			audioSource.volume += 1 * Time.deltaTime / FadeTime;
			
			yield return null;
		}
		
		// Ends at full volume whatever the volume was before the fade, so a quieter theme comes
		// back louder.
		audioSource.volume = 1;
	}

	#endregion

}
