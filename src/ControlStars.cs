/*
 * Shows the account's star count as text with an icon to its left. Update polls the count each
 * frame and redraws when it changes.
 */
using UnityEngine;

public class ControlStars : ObjBase {
    
    private int lastStars = -1;

    private ObjectText txt;
    private SpriteTextureMap2D icon;
    
	void Start () {
        this.txt = findWithNameDeep("txt").GetComponent<ObjectText>();
        this.icon = this.findWithNameDeep("icon").GetComponent<SpriteTextureMap2D>();
        
        Redraw();
	}
    
	void Update ()
    {
        int stars = ACCOUNT.GetStars();
        
        if(this.lastStars != stars) {
            this.lastStars = stars;
            Redraw();
        }
    }
    

    private void Redraw()
    {
        this.txt.setTextAll(lastStars.ToString());
        this.txt.redraw();

        Rect sizeText = this.txt.getTextSize();
        Vector2 sizeIcon = this.icon.getSize();

        // Uses the icon's scaled width plus a 5-unit gap. Text 60 wide and an icon 40 wide at
        // scale 0.5 give x = 60 + 10 + 5 = 75.
        float x = sizeText.width + sizeIcon.x * this.icon.transform.localScale.x / 2 + 5;

        this.icon.transform.localPosition = Vector3.left * x;
    }
    
}
