/*
 * Shows a fill bar whose width follows a rate. When the rate drops to zero or below, the bar and
 * its background are hidden and a text child appears.
 */
using UnityEngine;

public class CounterTimer : ObjBase
{
    Vector3 fillScale = Vector3.zero;

    private GameObject fill;
    private GameObject txt;

    private void Start()
    {
        this.txt = findWithNameDeep("txt");

        if (this.txt != null)
        {
            this.txt.SetActive(false);
        }
    }

    public void setRate(float rate) {
        // The fill and its original scale are captured on the first call. Later rates scale that
        // stored width, so 0.25 keeps a quarter.
        if (this.fill == null)
        {
            this.fill = findWithNameDeep("fill");
            this.fillScale = this.fill.transform.localScale;
        }

        if (rate > 0)
        {
            this.fill.transform.localScale = new Vector3(this.fillScale.x * rate, this.fillScale.y, this.fillScale.z);
        }
        else {
            this.fill.SetActive(false);
            findWithNameDeep("bg").SetActive(false);
            if (this.txt != null)
            {
                this.txt.SetActive(true);
            }
        }
    }
}
