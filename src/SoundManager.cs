using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays sounds by name. Each AudioSource on this object or its children answers to the name of
/// its clip or of its GameObject, e.g. a child "Roar Fill" with its own AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    List<AudioSource> _audioSources;

    void Awake()
    {
        _audioSources = GetComponentsInChildren<AudioSource>().ToList();
    }

    public void PlaySound(string name)
    {
        AudioSource audioSource = _audioSources.FirstOrDefault(source => source.clip != null && source.clip.name == name);

        if (audioSource == null)
        {
            audioSource = _audioSources.FirstOrDefault(source => source.gameObject.name == name);
        }

        if (audioSource == null)
        {
            Debug.LogWarning("Sound not found: " + name);
            return;
        }

        audioSource.Play();
    }
}
