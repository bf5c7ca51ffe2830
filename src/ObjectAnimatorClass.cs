/*
 * Base for animators: holds the shared settings and starts the animation when a caught message
 * equals messageToStart; the controls do nothing and the queries return 0 unless a subclass
 * overrides them.
 */
using UnityEngine;

public class ObjectAnimatorClass : TouchObject
{
	public string onFinishMessage;
	public string onLoopMessage;
	public string	messageToStart;
	public float   delayAnimation;
	public bool   isLoop = false;
	public float  onClickPause = 0.0f;
	public bool   frontAndBack = false;
	
	public virtual void Play(){}
	public virtual void Stop(){}
	public virtual void Pause(){}
	public virtual void UnPause(){}
	
	public virtual float getLength(){return 0.0f;}
	public virtual float getSpeed(){return 0.0f;}
	public virtual void setSpeed(float speed){}
	
	protected override void CatchMessage(string message)
	{
		if (message.Length > 0 && message == messageToStart )
		{
			activateOnTap();
		}
	}
}
