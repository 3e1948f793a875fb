/*
 * Plays named sounds through a static instance whose Start adds two audio sources, one at fixed
 * pitch and one repitched on each play. An unknown name plays nothing, and with duplicate names
 * the first entry wins.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CytaLia.Extensions;

[System.Serializable]
public class SoundEntry
{
	public string Name;
	public List<AudioClip> Sounds;
	public bool Optional;
	public float Volume = 1.0f;
	public float PitchVariance;
}

public class RenderSounds : MonoBehaviour
{
	public static RenderSounds instance;

	public List<SoundEntry> Sounds;
	public float MasterVolume = 1.0f;

	private AudioSource asrc;
	private AudioSource varysrc;

	public static void PlaySound(string name)
	{
		SoundEntry sEntry = instance.Sounds.Where(e => e.Name == name).FirstOrDefault();

		if(sEntry == null) return;

		// Zero variance uses the separate source, so its pitch is never altered.
		if(sEntry.PitchVariance == 0)
		{
			instance.asrc.PlayOneShot(sEntry.Sounds.DrawFromAtRandom(), sEntry.Volume);
		}
		else
		{
			// Example: variance 0.1 gives a pitch between 0.9 and 1.1.
			float vary = 1.0f + Random.Range(-sEntry.PitchVariance, sEntry.PitchVariance);
			instance.varysrc.pitch = vary;

			instance.varysrc.PlayOneShot(sEntry.Sounds.DrawFromAtRandom(), sEntry.Volume);
		}
	}

	private void Start()
	{
		instance = this;
		asrc = gameObject.AddComponent<AudioSource>();
		varysrc = gameObject.AddComponent<AudioSource>();
	}
}
