/*
 * Draws a horizontal progress bar with up to three star markers placed at copper, silver and gold
 * thresholds. Init records the thresholds, the maximum and a direction, finds the child objects by
 * name and places the stars along the fill's width. SetValue or setRate then scales the fill and
 * dims each star whose threshold is not met. With dir above 0 higher values earn stars, and with
 * dir below 0 lower values do.
 */
using UnityEngine;

public class ControlScale : ObjBase {

    /// <summary>
    /// Default fill width in local units, replaced by the filler sprite's size when one exists.
    /// </summary>
    Vector2 fillSize = new Vector2(198, 16);
    Vector3 fillPos = Vector3.zero;

    float valMax = 100;
    float valGold = -1;
    float valSilver = -1;
    float valCooper = -1;

    float dir = -1;

    GameObject fill;
    GameObject star1;
    GameObject star2;
    GameObject star3;
    GameObject txt;

    GameObject frame;

    public void Init(float valMax, int dir) {
        // Passes -1 for all three thresholds.
        this.Init(-1, -1, -1, valMax, dir);
    }

    public void Init(float valGold, float valSilver, float valCooper)
    {
        // Copper doubles as the maximum and the direction is -1, so lower values are better and
        // the copper star sits at the far end of the bar.
        Init(valGold, valSilver, valCooper, valCooper, -1);
    }

    public void Init(float valGold, float valSilver, float valCooper, float valMax, int dir)
    {
        this.dir = dir;

        this.valMax = valMax;

        this.valCooper = valCooper;
        this.valSilver = valSilver;
        this.valGold = valGold;

        GameObject objFiller = findWithNameDeep("filler");

        if (objFiller != null) {
            SpriteNumber2D fillerSpr = objFiller.GetComponent<SpriteNumber2D>();

            if (fillerSpr != null)
            {
                this.fillSize = fillerSpr.getSize();
            }
        }

        this.fill = findWithNameDeep("fill");
        this.fillPos = fill.transform.localPosition;

        this.star1 = findWithNameDeep("star-1");
        this.star2 = findWithNameDeep("star-2");
        this.star3 = findWithNameDeep("star-3");

        this.frame = findWithNameDeep("frame");

        this.txt = findWithNameDeep("txt");
        if(this.txt != null) {
            this.txt.SetActive(false);
        }


        Vector3 posStar = this.fillPos;
        if(this.star1 != null) {
            posStar.y = this.star1.transform.localPosition.y;
        }
        
        if(this.star1 != null) {
            // The offset along the fill is width × threshold / max, so width 198, threshold 50 and
            // max 100 give 99.
            this.star1.transform.localPosition = posStar + Vector3.right * this.fillSize.x * valCooper / valMax;
        }
        if(this.star2 != null) {
            this.star2.transform.localPosition = posStar + Vector3.right * this.fillSize.x * valSilver / valMax;
        }
        if (this.star3 != null) {
            this.star3.transform.localPosition = posStar + Vector3.right * this.fillSize.x * valGold / valMax;
        }

        // With dir above 0 the bar starts empty, which also triggers the zero-value display in
        // setRate.
        if(dir > 0) {
            SetValue(0);
        }
    }

    public void SetValue(float val)
    {
        // valMax must be nonzero, and a value of 0 yields rate 0.
        float rate = val / this.valMax;
        setRate(rate);
    }

    private void setAlfa(GameObject obj, float a) {
        SpriteTextureMap2D spriteMap = obj.GetComponent<SpriteTextureMap2D>();

        if(spriteMap != null) {
            spriteMap.setAlpha(a);
            return;
        }

        Sprite2D sprite = obj.GetComponent<Sprite2D>();
        if(sprite != null) {
            sprite.setAlfa(a);
            return;
        }

    }

    private void checkValue(GameObject obj, float val, float valCheck, float dir)
    {
        if(obj != null) {
            // A star is dimmed to 0.3 while its threshold is not reached in the chosen direction.
            // With dir 1, val 40 and threshold 50, it is dimmed.
            if((dir > 0 && val < valCheck) || (dir < 0 && val > valCheck)) {
                setAlfa(obj, 0.3f);
            } else {
                setAlfa(obj, 1);
            }
        }
    }

    public void setRate(float rate)
    {
        if(this.fill == null) {
            return;
        }

        float val = this.valMax * rate;

        // Only x is scaled, so the fill's pivot decides which end stays fixed.
        fill.transform.localScale = new Vector3(rate, 1, 1);

        checkValue(this.star1, val, this.valCooper, this.dir);
        checkValue(this.star2, val, this.valSilver, this.dir);
        checkValue(this.star3, val, this.valGold, this.dir);

        // At exactly zero, and only when a txt child exists, the text replaces the frame and
        // stars. Nothing in this class reactivates them later.
        if(val == 0 && this.txt != null) {
            this.txt.SetActive(true);
            
            if(frame != null) {
                frame.SetActive(false);
            }

            if (star1 != null)
            {
                star1.SetActive(false);
            }
            if (star2 != null)
            {
                star2.SetActive(false);
            }
            if (star3 != null)
            {
                star3.SetActive(false);
            }
        }
    }
}
