/*
 * Drives the object's legacy Animation clip. A tap, or messageToStart, restarts the clip once
 * dTime has reached delayAnimation. frontAndBack can reverse the clip on each tap, and Update_This
 * sends the loop or finish messages. A negative pauseTime means not paused, and dTime only counts
 * while pauseTime is negative.
 */
using UnityEngine;

public class ObjectAnimator : ObjectAnimatorClass
{
	bool  	firstPlay = true;
	float 	dTime;
	bool	isPlaying;
	float	pauseTime = -1.0f;
	
	// Use this for initialization
	void Awake () {
		GetComponent<Animation>().Play(GetComponent<Animation>().clip.name);
	}
	
	// Use this for initialization
	void Start () {
		if (!GetComponent<Animation>().playAutomatically)
		{
			GetComponent<Animation>().Stop(GetComponent<Animation>().clip.name);
		}
		else
		{
			isPlaying = true;
		}
	}
	
	public override void Play()
    {
		startPlay();
	}
	
	public override void Stop()
    {
		GetComponent<Animation>().Stop(GetComponent<Animation>().clip.name);
	}
	
	/// <summary>
	/// Saves the playback time for UnPause; since UnPause only restores times above zero, a pause
	/// at time 0 resumes from the start.
	/// </summary>
	public override void Pause()
	{
		AnimationState state = GetComponent<Animation>()[GetComponent<Animation>().clip.name];
		pauseTime = state.time;
		GetComponent<Animation>().Stop();
	}
	
	public override void UnPause()
	{
		GetComponent<Animation>().Play();
		AnimationState state = GetComponent<Animation>()[GetComponent<Animation>().clip.name];
		if (pauseTime > 0.0f)
		{
			state.time = pauseTime;
		}
		pauseTime = -1.0f;
	}
	
	void startPlay()
    {
		GetComponent<Animation>().Play(GetComponent<Animation>().clip.name);
		isPlaying = true;
		dTime = 0.0f;
	}
	
	/// <summary>
	/// Setting dTime to min(0, delayAnimation - delay) makes the next start wait for the longer of
	/// delay and delayAnimation; e.g. with delayAnimation 1 and delay 3, dTime is -2 and needs 3 s
	/// to reach 1.
	/// </summary>
	void pausePlay(float delay)
    {
		GetComponent<Animation>().Stop(GetComponent<Animation>().clip.name);
		isPlaying = false;
		dTime = Mathf.Min(0.0f, delayAnimation - delay);
	}
	
	public override float getLength()
    {
		return GetComponent<Animation>()[GetComponent<Animation>().clip.name].length;
	}
	
	public override float getSpeed()
    {
		return GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed;
	}
	
	public override void setSpeed(float speed)
    {
		GetComponent<Animation>()[GetComponent<Animation>().clip.name].speed = speed;
	}
	
	/// <summary>
	/// After the first tap, frontAndBack flips the sign of the clip's speed on each tap; when the
	/// speed turns negative, playback starts from the end so the clip runs backward.
	/// </summary>
	protected override void onTapAction()
	{
		if (dTime >= delayAnimation)
		{
			if (frontAndBack && !firstPlay)
			{
				AnimationState state = GetComponent<Animation>()[GetComponent<Animation>().clip.name];
				state.speed *= -1.0f;
				if (state.speed < 0.0f)
				{
					state.time = state.length;
				}
			}
			firstPlay = false;
			startPlay();
		}
		if (onClickPause > 0.0f)
		{
			pausePlay(onClickPause);
		}
	}
	
	protected override void Update_This()
	{
		if (pauseTime < 0.0f)
		{
			// Clamped at delayAnimation, so the tap check compares against a value that stops
			// growing.
			dTime = Mathf.Min(dTime + Time.deltaTime, delayAnimation);
			if (isLoop)
			{
				// Catches the frame the clip ends, sends onLoopMessage once, and restarts once the
				// delay has passed.
				if (!GetComponent<Animation>().isPlaying && isPlaying)
				{
					dTime = 0.0f;
					isPlaying = false;
					if (onLoopMessage != null)
						SendMessage(onLoopMessage);
				}
				if (dTime >= delayAnimation)
					startPlay();
			}
			else
			{
				if (isPlaying && !GetComponent<Animation>().isPlaying)
				{
					if (onFinishMessage != null)
						SendMessage(onFinishMessage);
					isPlaying = false;
				}
			}
		}
	}
	
	protected override void CatchMessage(string message)
	{
		if (message.Length > 0 && message == messageToStart )
		{
			activateOnTap();
		}
	}
}
