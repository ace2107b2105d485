/*
 * Collects every AudioSource on this GameObject once in Awake, then plays one by index or at
 * random; calling before Awake, or with no sources, throws.
 */
using System;
using System.Collections.Generic;
using System.Linq; 
using UnityEngine;

public class EntitySoundManager : MonoBehaviour
{
    List<AudioSource> _audioSources;

    void Awake()
    {
        _audioSources = GetComponents<AudioSource>().ToList();
    }

    public int GetNumberOfSources()
    {
        return _audioSources.Count;
    }

    public void PlaySoundAtIndex(int i)
    {
        _audioSources[i].Play();
    }

    public void PlayRandomSoundEffect()
    {
        // The int overload excludes its upper bound, so with three sources n is 0, 1 or 2.
        int n = UnityEngine.Random.Range(0, _audioSources.Count);

        _audioSources[n].Play();
    }
}
