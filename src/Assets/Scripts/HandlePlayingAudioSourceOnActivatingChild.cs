/*
 * Plays this object's AudioSource on Run; Stop does nothing, so playback continues.
 */
using UnityEngine;

public class HandlePlayingAudioSourceOnActivatingChild : RunnableBase
{
    private AudioSource _audioSource;

    public override void Run()
    {
        _audioSource.Play();
    }

    public override void Stop()
    {
    }

    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }
}
