using UnityEngine;
using System.Collections;

/// <summary>
/// The game's sound effects, reached through I. 2D sounds play on its own AudioSource.
/// </summary>
public class SFX : MonoBehaviour
{
	public static SFX I;

	public AudioClip AmbienceA;
	public AudioClip Chains;
	public AudioClip DoorOpenNoKey;
	public AudioClip DoorRattle;
	public AudioClip EditorPlaceItem;
	public AudioClip EditorPlaceTrap;
	public AudioClip Fireball;
	public AudioClip FireballHit;
	public AudioClip Pendulum;
	public AudioClip PickupKey;
	public AudioClip TrapSpikes;
	public AudioClip TrapWater;
	public AudioClip UIPressPlay;

	private AudioSource m_source;

	private void Awake()
	{
		I = this;
		DontDestroyOnLoad(gameObject);
		m_source = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the clip on this object's own source after the delay (scaled time).
	/// </summary>
	public void Play2DFrom(AudioClip clip, float delay)
	{
		StartCoroutine(PlayAfter(clip, delay));
	}

	private IEnumerator PlayAfter(AudioClip clip, float delay)
	{
		float playTime = Time.time + delay;
		while (Time.time < playTime)
			yield return null;

		m_source.PlayOneShot(clip);
	}

	/// <summary>
	/// Plays the clip on the given source, so it is heard from that source's position.
	/// </summary>
	public void Play3DFrom(AudioClip clip, AudioSource source, float volume)
	{
		source.PlayOneShot(clip, volume);
	}
}
