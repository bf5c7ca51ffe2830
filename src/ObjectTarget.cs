/*
 * Enlarges the object by enlargeScale on a touch or collision, then shrinks x and y back to the
 * start scale at 1 unit per second. isScaled blocks re-enlarging until the shrink completes.
 * isTouched is never cleared, so after the first touch isScaled stays true and later touches or
 * collisions no longer enlarge the object.
 */
using UnityEngine;

public class ObjectTarget : TouchObject
{
    
    public float enlargeScale = 1.5f;

    private Vector3 startScale;
    private Vector3 myScale;
    bool isScaled = false;
    bool isTouched = false;


    // Use this for initialization
    void Start()
    {
        startScale = transform.localScale;
    }



    


    protected override void Update_This()
    {
        if (transform.localScale.x > startScale.x)
        {
            // For example, with a start x of 1 and enlargeScale 1.5, shrinking from 1.5 back to 1
            // takes 0.5 seconds.
            float v = 1 * Time.deltaTime;
            myScale.x = Mathf.Max(startScale.x, myScale.x - v);
            myScale.y = Mathf.Max(startScale.y, myScale.y - v);
            myScale.z = 1;

            transform.localScale = myScale;
        }
        else
        {
            //точно отмасштабировали
            transform.localScale = startScale;
            if (!isTouched)
                isScaled = false;
        }
    }




    protected override void onTouchAction()
    {
        if (!isScaled)
        {
            enlarge();
        }
        isTouched = true;
    }






    void OnCollisionEnter(Collision collision)
    {
        if (!isScaled)
        {
            enlarge();
        }
    }




    

    void enlarge()
    {
        transform.localScale = new Vector3(startScale.x * enlargeScale, startScale.y * enlargeScale, startScale.z * enlargeScale);
        // myScale holds the shrinking scale between frames; Update_This reads it and lowers it
        // each frame.
        myScale = startScale * enlargeScale;
        isScaled = true;
    }
}
