/*
 * Moves, grows, spins and fades one smoke particle as a function of its age, then deletes it once
 * lifeTime has passed. Position is recomputed each frame from startPos and the elapsed time rather
 * than accumulated, so setTime can jump a particle to any age. Awake records the start time, the
 * start position and a random wind spread, and move and fade both depend on these. Movement stops
 * while the inherited frozen flag is set, but ageing and fading continue.
 */
using UnityEngine;


///для частиц дыма (не взрыва)
public class ObjectSmokeSample : ObjBase
{
    public float	sampleScale=1; //увеличение до этого размера по-умолчанию
    public float	sampleAlfaFrom=1;
    public string	sampleName;

    public float   windDirection; //градусы 0 - 360
    public float   windForce; //ускорение м/с^2; в идеальных условиях = 9.8 / (2*M_PI)
    public float sampleScaleFrom;
    public bool useGravitation = false;
    public float lifeTime = 10.0f;

    private float startTime=-1;
    private float mass=0.01f;
    float fadeRate = 0.3f; //с какого процента lifeTime началось угасание
    private Vector3 startPos = Vector3.zero;

    /// <summary>
    /// Random per-particle spread of the wind angle: the direction is multiplied by 1+dA. With
    /// windDirection 90, the particle drifts at an angle between 81 and 99 degrees.
    /// </summary>
    float dA;
        

    void Awake()
    {
        dA = Random.Range(-0.1f, 0.1f);
        startTime=Time.time;
        startPos = this.transform.localPosition;
    }


    // Use this for initialization
    void Start()
    {
        setAlfa(sampleAlfaFrom);
    }
	
	// Update is called once per frame
	void Update () 
    {
        move();
        fade();
        if (Time.time-startTime>lifeTime)
            ObjBase.Delete(this.gameObject);
	}



    public void setTime(float time)
    {
        // Backdates startTime so the particle behaves as if time seconds have already passed, then
        // places it at once.
        startTime = Time.time - time;
        move();
    }


    void fade()
    {
        float realTime = Time.time - startTime;
        float fadeDuration = lifeTime*fadeRate;
        float fadeInDuration = 2 * lifeTime * fadeRate;
        // Fade-out covers the last lifeTime*fadeRate seconds, lowering alpha by
        // deltaTime/fadeDuration each frame from whatever alpha it currently has. With lifeTime 10
        // and fadeRate 0.3, this is the last 3 seconds.
        if (realTime > lifeTime - fadeDuration)
        {
            Color color = this.GetComponent<Renderer>().material.color;
            setAlfa(Mathf.Max(0, color.a - Time.deltaTime / fadeDuration));
        }
        // Fade-in applies only when the particle starts below full alpha: alpha rises linearly
        // from sampleAlfaFrom to 1 over 2*lifeTime*fadeRate seconds. For example, starting at 0.4
        // with a 6-second fade-in, alpha is 0.7 after 3 seconds.
        if (sampleAlfaFrom < 1.0f && realTime < fadeInDuration)
        {
            setAlfa(sampleAlfaFrom + (1 - sampleAlfaFrom) * realTime / fadeInDuration);
         }
    }




    void setAlfa(float a)
    {
        UnityEngine.Color c = this.GetComponent<Renderer>().material.color;
        c.a = a;
        this.GetComponent<Renderer>().material.color = c;
    }


   

    void move()
    {
        if (!frozen)
        {
            float realTime = Time.time - startTime;
            float acceleration = mass * 9.8f; // m/s^2 для свободного падения (при m/s^2 = 1)

            if (!useGravitation)
                acceleration = 0;

            float direction = (1 + dA) * (windDirection * Mathf.PI) / 180.0f; //угол направления
            //смещения
            float dX = (windForce * Mathf.Cos(direction)) * realTime * realTime / 2;
            float dY = (windForce * Mathf.Sin(direction) - acceleration) * realTime * realTime / 2;

            this.transform.localPosition = new Vector3(startPos.x + dX, startPos.y + dY, startPos.z);
            this.transform.localScale = getScale(realTime);

            this.transform.Rotate(new Vector3(0, 0, 1), Time.deltaTime / 3);
        }
    }


    Vector3 getScale(float dt)
    {
        // Scale grows with the cube of age. The base is sampleScaleFrom (at least 0.1), plus
        // t³/125, so at t = 5 the scale has grown by 1; the total is then multiplied by
        // sampleScale.
        float fScale = Mathf.Max(sampleScaleFrom, 0.1f) + Mathf.Pow(dt, 3) / 125;
        return (Vector3.one * fScale) * sampleScale;
    }

}
