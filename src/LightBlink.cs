/*
 * Flashes this object's Light when a message equal to messageToStart arrives, and plays its
 * AudioSource if it has one.
 */
using UnityEngine;

public class LightBlink : ObjBase
{
	private float startTime = -1.0f;

	public float maxLightRange = 1000;
	public float blinkTime = 1.0f;
	public int blinkNum = 1;
	public string messageToStart;
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (startTime >= 0)
		{
			float dt = Time.time - startTime;
			
			// The absolute sine gives blinkNum pulses across blinkTime seconds, each peaking at
			// maxLightRange. With blinkNum 2 and blinkTime 1, the peaks fall at 0.25 s and 0.75 s.
			float q  = Mathf.Abs( Mathf.Sin(Mathf.PI * dt * blinkNum / blinkTime) );
			
			if (dt >= blinkTime)
			{
				// A negative startTime stops further updates, leaving the range at 0.
				startTime = -1;
				
				GetComponent<Light>().range = 0;
			}
			else
			{
				GetComponent<Light>().range = maxLightRange * q;
			}
		}
	}
	
	private void activate()
	{
		if (GetComponent<AudioSource>() != null) GetComponent<AudioSource>().Play();
		
		// A new message during a flash restarts it from zero.
		startTime = Time.time;
	}

	// on message catch
	protected override void	CatchMessage(string message)
	{
		if (message == messageToStart)
		{
			activate();
		}	
	}
};
