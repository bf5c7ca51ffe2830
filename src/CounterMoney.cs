/*
 * Builds its own coin icon and right-aligned red text as children in Awake. Each frame it compares
 * the account's in-game money with the count on display. On a change, redraw updates the text and
 * moves the icon to the left of it.
 */
using UnityEngine;

public class CounterMoney : ObjBase
{
    private int count = -1;

    private SpriteTextureMap2D icon;
    private ObjectText txt;

    private void Awake() {
        this.icon = ResourceManager.createSprite("interface", "icon-money", "COUNT ICON").GetComponent<SpriteTextureMap2D>();
        this.txt = (new GameObject("COUNT TXT")).AddComponent<ObjectText>();
        
        this.txt.setFontType(FONT.FontType.RED);
		this.txt.setSize(45);
        this.txt.setAlign(FONT.Align.RIGHT);
        this.txt.setTextAll("0");
        
        this.icon.transform.parent = this.transform;
        // The children copy this object's scale and position, and the text also copies its
        // rotation.
        this.icon.transform.localScale = this.transform.localScale;
        this.icon.transform.position = this.transform.position;
        
        this.txt.transform.parent = this.transform;
        this.txt.transform.position = this.transform.position;
        this.txt.transform.rotation = this.transform.rotation;
        this.txt.transform.localScale = this.transform.localScale;
    }

    private void Update() {
		// count starts at -1, so the first Update always redraws.
		if (this.count != ACCOUNT.GetMoney().ingame)
        {
            this.redraw();
		}
	}

    private void redraw() {
        updateCounter();

        Rect sizeText = this.txt.getTextSize();
        Vector2 sizeIcon = this.icon.getSize();

        float x = sizeText.width + sizeIcon.x + 3;

        // x is the text width plus the icon width plus 3. Taking off half the icon width leaves
        // the icon's centre 3 units plus half its width beyond the text. Text 90 and icon 40 give
        // x = 133 and a centre at -113.
        this.icon.transform.localPosition = Vector3.left * (x - sizeIcon.x / 2);
    }

    private string invertString(string str) {
        string ret = string.Empty;

        for (int i = 0; i < str.Length; i++)
        {
            ret += str[str.Length - i - 1].ToString();
        }

        return ret;
    }

    private void updateCounter() {
        this.count = ACCOUNT.GetMoney().ingame;
        this.txt.setTextAll(ObjBase.intToString(this.count));
		Debug.LogError ("CounterMoney.cs:=> "+this.txt);
        this.txt.redraw();
    }
}
