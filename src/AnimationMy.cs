/*
 * Plain holders pairing animation clips with a randomizer, and audio with a start time.
 */
using UnityEngine;

internal class AnimationData
{
	public AnimationClip[] clips;
    public Randomizer rnd;
}

internal class AudioData
{
    public AudioClip clip;
    public float startTime;
}
