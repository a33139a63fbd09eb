/*
 * A singleton that plays one-shot effects by clip name, random enemy death clips and music, all
 * through one AudioSource on this object. Awake indexes the assigned clips by name, so PlaySound
 * needs a clip's exact name.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour 
{
	// A HashTable called sounds, into which we will put all the sounds.

	static SoundManager instance;
	public static SoundManager Instance
	{
		get { return instance; }
	}
	
	[Header("Enemy Die Sound (randomised)")]
	[SerializeField] AudioClip[] enemyDieClips;
	
	[Header("IGNORE")]
	[SerializeField] AudioClip[] soundClips;
	AudioSource audio;
	Hashtable sounds;
	
	void Awake () 
	{
		instance = this;
		audio = GetComponent<AudioSource>();
		sounds = new Hashtable();
		foreach (AudioClip clip in soundClips)
		{
			if (clip != null) {
	            // Hashtable.Add throws on a repeated key, so two clips with the same name stop the
	            // indexing partway.
	            sounds.Add(clip.name, clip);
			}
		}
	}
	
	public void UpdatePitchToTimeScale()
	{
		// Matching pitch to the time scale makes audio slow down or speed up with the game.
		audio.pitch = Time.timeScale;
	}
	
	public void PlaySound(string soundName, float vol = 1f)
	{
		audio.PlayOneShot((AudioClip) sounds[soundName], vol);
	}
	
	public void PlayDieSound(float vol)
	{
		audio.PlayOneShot(enemyDieClips[Random.Range(0, enemyDieClips.Length)], vol);
	}
	
	public void PlayMusic()
	{
		audio.Stop();
		audio.Play();
	}
	
	public void FadeOut()
	{
		audio.Pause();
	}
	
	public void FadeIn()
	{
		audio.Play();
	}
	
	IEnumerator fadeOutMusic()
	{
		while (audio.volume > 0.1f) {
			audio.volume -= 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		audio.Pause();
		audio.volume = 1f;
	}
	
	IEnumerator fadeInMusic()
	{
		audio.volume = 0f;
		audio.Play();
		while (audio.volume < 1f) {
			audio.volume += 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		audio.volume = 1f;
	}
}
