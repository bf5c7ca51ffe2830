using UnityEngine;

/// <summary>
/// Start reads this component and switchCader calls spr.setPictureName without a null check, so the
/// component must be present.
/// </summary>
[RequireComponent(typeof(SpriteTextureMap2D))]

//Неживой анимированный спрайт. Универсален: анимация запускается по факту колизии и остается включенной независимо от нее
//Параметры: Играет по старту скрипта, циклически или один раз, задержки на первом кадре и между кадрами...


public class AnimatedSprite : TouchObject
{

	//Спрайт
	public string cadersName = "none"; //file name of cader  -Sample: disk0000.jpg disk0001.jpg . Дополняется слева нулями до четырех цифр
										 // -> cadersName="disk"
	public int firstCader  = 1; //fisrt 
	public int lastCader  = 2;
	
	//Управление
	public string startMessage;
	public bool startOnAwake=false;
	public bool loop=false;
	public float loopDelay = 0f;
	public bool switchOnTap=false; //переключать кадры при каждом нажатии
	public float caderDelay  = 0.1f; //задержка перед сменой кадра
	public float lastCaderDelay = 0.1f; //задержка перед сменой кадра для последнего кадра
	public bool  frontAndBack = true; //и назад!
	
	/// <summary>
	/// Holds the frame number, from firstCader to lastCader, that was last shown.
	/// </summary>
	int currCader=-1;//number (1 2 3...) of current(dduring update) cader
	

	public int topCader = -1;



	SpriteTextureMap2D spr;
	float lastCaderTime=0f; 
	int dir=0; //===0 - stop
	bool isLoopDelay = false;
	
	// Use this for initialization
	void Start () {

		onTapMessageOn = false; //викл сенд сообщения по тапу

        currCader = firstCader;

        // A negative topCader means the frame that gets lastCaderDelay is lastCader.
        if (topCader < 0)
            topCader = lastCader;

        spr = gameObject.GetComponent<SpriteTextureMap2D>();




		//set flags default
		if (startOnAwake)
		{
			dir=1;
		}
		
		//fast on taps
		if (switchOnTap)
		{
			// In tap mode Update never advances frames, and these huge delays keep the timer from
			// firing as well; onTapAction advances one frame per tap.
			caderDelay = 10000000.0f;
			loopDelay = 10000000.0f;
			lastCaderDelay = 10000000f;
		}
	}

    protected override void Update_This()
    {
		//change frames
		if (dir!=0 && !switchOnTap)
		{
			float delta  = Time.time - lastCaderTime; //delta time between 2 cader
			float delayCaderHere  = caderDelay; //delay of current cader
			if (currCader==topCader)  delayCaderHere  = lastCaderDelay; //the delay is different for last cader
			// This runs after the topCader check, so on a looping restart loopDelay wins even when
			// firstCader equals topCader.
			if (currCader == firstCader && isLoopDelay) delayCaderHere = loopDelay;

            if ((delta >= delayCaderHere) || switchOnTap)
                    switchCader();
		}
	}

    private void switchCader()
    {
        isLoopDelay = false;
        lastCaderTime = Time.time;
        // Forward looping with frontAndBack off lands here: it jumps back to firstCader and makes
        // the first frame wait loopDelay.
        if (currCader == lastCader && dir > 0)
        {
            currCader = firstCader;
            isLoopDelay = true;
        }
        else
            currCader = Mathf.Min(lastCader, Mathf.Max(firstCader, currCader + dir));


        if (currCader == lastCader)
        {
            if (frontAndBack)
            {
                dir = -1;
            }
            else
            {
                if (!loop)
                {
                    dir = 0;
                }
            }
        }

        // Reaching the first frame while going back either turns forward with loopDelay (loop) or
        // stops the animation.
        if (currCader == firstCader && dir < 0)
        {
            if (loop)
            {
                dir = 1;
                isLoopDelay = true;
            }
            else
                dir = 0;
        }

        // The number is not zero-padded: cadersName "disk" with frame 3 gives "disk3.png".
        spr.setPictureName(cadersName + currCader.ToString() + ".png");
        if (dir < 0 && currCader == firstCader && !loop)
            dir = 0;
    }

    protected override void CatchMessage(string message)
    {
        if ((message != null) && (message.Length > 0))
        {
            if (message == startMessage)
            {
                activateOnTap();
            }
        }
    }

    protected override void onTapAction()
    {
        //if it stopped - send the tap message
        if (dir == 0)
        {
            if (onTapMessage != null && onTapMessage.Length>0)
                SendMessage(onTapMessage);
        }

        Play();

        if (switchOnTap)
            switchCader();

    }

    /// <summary>
    /// A running animation is not restarted. Only a stopped one resets to firstCader and plays
    /// forward.
    /// </summary>
    public void Play()
    {
        print("play --- " + name);
        if (dir == 0)
        {
            dir = 1;
            currCader = firstCader;
        }
    }
    public bool isPlaying()
    {
        bool fl = false;
        if (dir != 0) fl = true;
        return fl;
    }
}
