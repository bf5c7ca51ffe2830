/*
 * Displays a long count as text beside an icon. setCounter only changes the text and sets a flag,
 * and Update lays out the two children on the next frame. Many calls within one frame therefore
 * cause a single relayout.
 */
using UnityEngine;

public class CounterSinners : ObjBase {

    private long count = -1;

    private SpriteTextureMap2D icon;
    private ObjectText txt;

    private bool toRedraw = false;

    private void Awake()
    {
        this.icon = this.findWithNameDeep("icon").GetComponent<SpriteTextureMap2D>();
        this.txt = this.findWithNameDeep("txt").GetComponent<ObjectText>();
        this.txt.setTextAll("0");

        this.icon.transform.parent = this.transform;
        // The icon takes this object's scale multiplied by its own x scale.
        this.icon.transform.localScale = this.transform.localScale * this.icon.transform.localScale.x;
        this.icon.transform.position = this.transform.position;

        this.txt.transform.parent = this.transform;
        this.txt.transform.position = this.transform.position;
        this.txt.transform.rotation = this.transform.rotation;
        this.txt.transform.localScale = this.transform.localScale;

        redraw();
    }

    void Start()
    {
        long count = this.count;

        // count is still -1 here unless setCounter ran earlier. The value shown therefore becomes
        // 0, and a relayout is queued.
        if (count < 0) count = 0;

        this.setCounter(count);
    }

    void Update()
    {
        if (this.toRedraw) {

			redraw();
			toRedraw = false;
		}
    }

    private void redraw() {
        this.txt.redraw();

        Rect sizeText = this.txt.getTextSize();
        Vector2 sizeIcon = this.icon.getSize();

        float x = sizeText.width + sizeIcon.x + 2;

        // With x = text + icon + 2, the icon goes (x - icon) / 2 to the left and the text goes (x
        // - text) / 2 to the right. Text 60 and icon 20 give x = 82, the icon at -31 and the text
        // at +11.
        this.icon.transform.localPosition = Vector3.left * (x - sizeIcon.x) / 2;

        this.txt.transform.localPosition = Vector3.right * (x - sizeText.width) / 2;
    }

    public void setCounter(long count) {
        // Equal values are ignored, so no relayout is queued for them.
        if (this.count != count) {

            this.count = count;
            txt.setTextAll(Tools.longToString(count));
            toRedraw = true;
        }
    }

}
