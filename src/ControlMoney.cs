/*
 * Shows the account's in-game money as text with a coin icon beside it. Update polls the value
 * every frame and redraws only when it changes.
 */
using UnityEngine;

public class ControlMoney : ObjBase {


    private int lastIngame = -1;

    private ObjectText txt;
    private SpriteTextureMap2D icon;
    
	void Start () {
        this.txt = findWithNameDeep("txt").GetComponent<ObjectText>();
        this.icon = this.findWithNameDeep("coin").GetComponent<SpriteTextureMap2D>();

        Redraw();
	}
    
	void Update () {
		int ingame = ACCOUNT.GetMoney().ingame;
        
        if(this.lastIngame != ingame) {
            this.lastIngame = ingame;
            Redraw();
        }
    }


    private void Redraw() {
        this.txt.setTextAll(lastIngame.ToString());
        this.txt.redraw();

        Rect sizeText = this.txt.getTextSize();
        Vector2 sizeIcon = this.icon.getSize();

        // The icon's centre sits half the icon's width beyond the text's width, to the left. Text
        // 80 wide and an icon 40 wide put it 100 units left.
        float x = sizeText.width + sizeIcon.x / 2;

        this.icon.transform.localPosition = Vector3.left * x;
    }
}
