/*
 * Fades the renderer's material alpha between alphaFrom and alphaTo over fadeTime seconds. Each
 * update moves it by da, whose sign sets the direction and whose zero value means idle.
 */
using UnityEngine;

public class ObjectAnimatorFade : ObjectAnimatorClass
{
	public float	fadeTime = 1.0f;
	public float	alphaFrom = 0.0f;
	public float	alphaTo = 1.0f;
	public  bool    playOnAwake = false;
	private float	da = 0.0f;
	private float 	fadeSpeed = 1.0f;
	private bool	pause = false;
	
	void Awake()
	{
		
	}
	
	void Start()
    {
		setAlpha(alphaFrom);
		if (playOnAwake)
		{
			activateOnTap();
		}
	}
	
	/// <summary>
	/// Assumes alphaFrom &lt;= alphaTo. The clamp snaps alpha onto the bounds so the exact
	/// comparisons below fire; e.g. with fadeSpeed 1 and fadeTime 2, alpha moves 0.5 per second.
	/// </summary>
	protected override void Update_This()
	{
		if (pause || da == 0.0f)
			return;
		
		Color c = GetComponent<Renderer>().material.color;
		c.a = Mathf.Min(alphaTo, Mathf.Max(alphaFrom, c.a + da*Time.deltaTime/fadeTime));
		GetComponent<Renderer>().material.color = c;
		// At the top, frontAndBack turns the fade back down; at the bottom, isLoop turns it up
		// again, so a looping back-and-forth fade never sends onFinishMessage.
		if (c.a == alphaTo && da > 0.0f)
		{
			if (frontAndBack)
			{
				da = -da;
			}
			else
			{ 
				da = 0.0f;
				if (onFinishMessage != null && onFinishMessage.Length > 0) SendMessage(onFinishMessage);
			}
		}
		if (c.a == alphaFrom && da < 0.0f)
		{
			if (isLoop) 
			{ 
				if (onLoopMessage != null && onLoopMessage.Length > 0) SendMessage(onLoopMessage);
				da = -da; 
			}
			else 
			{ 
				if (onFinishMessage != null && onFinishMessage.Length > 0) SendMessage(onFinishMessage);
				da = 0.0f; 
			}
		}
	}
	
	public void fadeDown()
	{
		da = -fadeSpeed;
	}
	
	public void fadeUp()
	{
		da = fadeSpeed;
	}
	
	public void setAlpha(float a)
	{
		Color c = GetComponent<Renderer>().material.color;
		c.a = a;
		GetComponent<Renderer>().material.color = c;
	}
	
	public float getAlpha()
	{
		return GetComponent<Renderer>().material.color.a;
	}
	
	public override void Play()
    {
		da = fadeSpeed;
	}
	
	public override void Stop()
    {
		da = 0.0f;
	}
	
	public override void Pause()
	{
		pause = true;
	}
	
	public override void UnPause()
	{
		pause = false;
	}
	
	public override float getLength()
    {
		return fadeTime;
	}
	
	public override float getSpeed()
    {
		return fadeSpeed;
	}
	
	public override void setSpeed(float speed)
    {
		fadeSpeed = speed;
	}
	
	/// <summary>
	/// A tap only starts an idle fade and never reverses one that is running.
	/// </summary>
	protected override void onTapAction()
	{
		if (da == 0.0f)
			da = fadeSpeed;
	}
}
