/*
 * Builds an object's visible text as child objects. Most text goes through FONT.getText, but a set
 * of fixed English strings is shown as a copied 3D TextMesh label or not drawn at all. redraw
 * chooses the English or Russian text by PUBLIC.language, deletes every existing child and
 * rebuilds. Property setters change one setting and redraw at once, destroying children
 * immediately, while ToRedraw defers a single redraw to the next Update. setAlpha and getTextSize
 * act on the result of the last FONT-built text.
 */
using UnityEngine;

public class ObjectText : ObjBase
{

    /// <summary>
    /// These fields are serialized, so inspector values feed the first redraw in Awake. The setters
    /// and init methods below change them.
    /// </summary>
    [SerializeField] private FONT.FontType	fontType;
    [SerializeField] private FONT.Align     align;
    [SerializeField] private FONT.VAlign	valign = FONT.VAlign.TOP;

    [SerializeField] private string   text = "text";
    [SerializeField] private string   textRus = "text russian";
    [SerializeField] private int      size = 30;

    private GameObject textObject;
    private Rect textSize;



    /// <summary>
    /// Like every setter here, this does nothing when the value is unchanged. Otherwise it destroys
    /// all children immediately, drops textObject and redraws.
    /// </summary>
    public FONT.FontType FontType
    {
        get { return fontType; }
        set
        {
            if (value != fontType)
            {
                deleteChildsInEdit(this.gameObject);
                textObject = null;
                setFontType(value);
                redraw();
            }
        }
    }

    public FONT.Align FontAlign
    {
        get { return align; }
        set
        {
            if (value != align)
            {
                deleteChildsInEdit(this.gameObject);
                textObject = null;
                setAlign(value);
                redraw();
            }
        }
    }

    public FONT.VAlign FontVAlign
    {
        get { return valign; }
        set
        {
            if (value != valign)
            {
                deleteChildsInEdit(this.gameObject);
                textObject = null;
                setVAlign(value);
                redraw();
            }
        }
    }

    public int FontSize
    {
        get { return size; }
        set
        {
            if (value != size)
            {
                deleteChildsInEdit(this.gameObject);
                textObject = null;
                setSize(value);
                redraw();
            }
        }
    }

    public string Text
    {
        get { return text; }
        set
        {
            if (value != text)
            {
                deleteChildsInEdit(this.gameObject);
                textObject = null;
                // Replaces only the English text and keeps the current Russian one.
                setText(value, textRus);
                redraw();
            }
        }
    }


    public string TextRus
    {
        get { return textRus; }
        set
        {
            if (value != textRus)
            {
                // Children are rebuilt only when Russian is the active language, since only then
                // is the Russian text on screen.
                if (PUBLIC.language == Language.Russian)
                {
                    deleteChildsInEdit(this.gameObject);
                    textObject = null;
                }
                setText_Rus(value);
                if (PUBLIC.language == Language.Russian)
                {
                    
                    redraw();
                }
            }
        }
    }












    // Use this for initialization
    void Awake()
    {
        // Any children present when the object wakes are removed before the first draw.
        deleteChilds(this.gameObject);
        this.redraw();
    }



    /// <summary>
    /// This overload takes the English and Russian texts separately from the localized string. The
    /// string overload below sets both languages to the same text.
    /// </summary>
    public void init(int size, FONT.FontType fontType, FONT.Align align, StringLocalized text)
    {
        setSize(size);
        setFontType(fontType);
        setAlign(align);
        setText(text);
        redraw();
    }


    public void init(int size, FONT.FontType fontType, FONT.Align align, string text)
    {
        setSize(size);
        setFontType(fontType);
        setAlign(align);
        setTextAll(text);
        Debug.LogError("MenuResults.cs:=> " + text);
        redraw();
    }




    /// <summary>
    /// Sets alpha on each direct child of textObject that has a SpriteTextureMap2D, and logs the
    /// name of any child without one.
    /// </summary>
    public void setAlpha(float a)
    {
        if (textObject != null)
        {
            for (int i = 0; i < textObject.transform.childCount; i++)
            {
                GameObject child = textObject.transform.GetChild(i).gameObject;
                if (child != null)
                {
                    var sp = child.GetComponent<SpriteTextureMap2D>();
                    if (sp != null)
                        sp.setAlpha(a);
                    else
                        Debug.Log(child.name + " has no SpriteTextureMap2D");
                }
            }
        }
    }




    /// <summary>
    /// Multiplies local scales up the whole parent chain. For example, a local scale of 2 under a
    /// parent scaled 0.5 gives 1.
    /// </summary>
    Vector3 globalScale(GameObject obj)
    {
        if (obj != null)
        {
            var s = obj.transform.localScale;
            Vector3 p = Vector3.one;
            if (obj.transform.parent != null && obj.transform.parent.gameObject != null)
                p = globalScale(obj.transform.parent.gameObject);
            return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
        }
        return Vector3.one;
    }





    public void redraw()
    {
        string txt = text;
        if (PUBLIC.language == Language.Russian)
            txt = textRus;

        // Every child is the text of an earlier redraw, the FONT-built object or a 3D text label,
        // so all of them go, as on Awake.
        deleteChilds(this.gameObject);




        // Each fixed string below must match the chosen text exactly, including case and spaces. A
        // match draws a preset 3D label, each with its own offset, anchor and colour and a size of
        // 100, or returns with nothing drawn. Either way, textObject and textSize are left
        // unchanged.
        if (txt == "NEXT")
        {
            Set3DText("下一关", new Vector3(0, 20, 0), TextAnchor.UpperCenter, Color.black, 100);
            return;
        }
			
		else if (txt == "TRY AGAIN")
		{
			Set3DText ("再来一次", new Vector3 (0, 20, 0), TextAnchor.UpperCenter, Color.black, 100);
			return;
		}
			

        else if (txt == "DESTROYED!")
        {
            Set3DText("已通关！", new Vector3(0, 0, 0), TextAnchor.MiddleCenter, Color.red, 100);
            return;
        }

        else if (txt == "planet Eath")
        {
            Set3DText("地球", new Vector3(0, 13, 0), TextAnchor.UpperLeft, Color.red, 100);
            return;
        }

        else if (txt == "award:")
        {
            Set3DText("奖励", new Vector3(0, 0, 0), TextAnchor.MiddleLeft, Color.red, 100);
            return;
        }

        else if (txt == "MISSION FAILED!")
        {
            Set3DText("任务失败！", new Vector3(0, 0, 0), TextAnchor.MiddleCenter, Color.red, 100);
            return;
        }

        else if (txt == "YOU KILLED!")
        {
            Set3DText("你失败了！", new Vector3(0, -45, 0), TextAnchor.MiddleCenter, Color.red, 100);
            return;
        }
        else if (txt == "EXIT")
        {
            Set3DText("退出", new Vector3(0, 16, 0), TextAnchor.UpperCenter, Color.black, 100);
            return;
        }
        else if (txt == "TIME IS OVER!")
        {
            Set3DText("时间到了！", new Vector3(0, -45, 0), TextAnchor.MiddleCenter, Color.red, 100);
            return;
        }
        else if (txt == "next city available: ")
        {
            Set3DText("下一关", new Vector3(0, 0, 0), TextAnchor.MiddleCenter, Color.red, 100);
            return;
        }

        else if (txt == "关卡1")
        { 
            return;
        }
        else if (txt == "关卡2")
        {
            return;
        }
        else if (txt == "关卡3")
        {
            return;
        }
        else if (txt == "关卡4")
        {
            return;
        }
        else if (txt == "关卡5")
        {
            return;
        }
        else if (txt == "关卡6")
        {
            return;
        }
        else if (txt == "关卡7")
        {
            return;
        }
        else if (txt == "关卡8")
        {
            return;
        }
        else if (txt == "关卡9")
        {
            return;
        }
        else if (txt == "关卡10")
        {
            return;
        }
        else if (txt == "关卡11")
        {
            return;
        }
        else if (txt == "关卡12")
        {
            return;
        }
        else if (txt == "关卡13")
        {
            return;
        }
        else if (txt == "BANK DESTROYED!")
        {
            return;
        }
        else if (txt == "Muhosransk is available")
        {
            return;
        }

			else {
			// FONT.getText builds the text object and reports its extent through textSize, which
			// getTextSize returns.
			textObject = FONT.getText (size, fontType, align, valign, txt, out textSize);
			textObject.transform.parent = this.transform;
			textObject.transform.position = this.transform.position;
			textObject.transform.rotation = this.transform.rotation;

			// The new child's scale is its own built scale multiplied by this object's accumulated
			// scale from globalScale.
			var gs = globalScale (this.gameObject);
			var ts = textObject.transform.localScale;


			textObject.transform.localScale = new Vector3 (gs.x * ts.x, gs.y * ts.y, gs.z * ts.z);
		}
    }


    /// <summary>
    /// Adds a TextMesh label as a child at local position pos, with identity rotation and unit
    /// scale.
    /// </summary>
    void Set3DText(string str, Vector3 pos, TextAnchor anchor, Color fontColor, int fontSize)
    {
        GameObject gameobj = new GameObject("3dTExt");
        gameobj.transform.parent = this.transform;
        gameobj.transform.localPosition = Vector3.zero;

        // Copies a template object named "AllText3D" that must exist in the scene and have a
        // TextMesh. The empty "3dTExt" object created above is left as an extra child until the
        // next redraw.
        GameObject obj = Instantiate(GameObject.Find("AllText3D"));
        obj.transform.SetParent(transform);
        obj.transform.localPosition = pos;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;

        TextMesh textMesh = obj.transform.GetComponent<TextMesh>();
        textMesh.text = str;
        textMesh.anchor = anchor;

		textMesh.color = fontColor;
		textMesh.fontSize = fontSize;
    }


    public void setTextAll(string txt)
    {
        text = txt;
        textRus = txt;
    }

    public void setText(string text, string textRus)
    {
        this.text = text;
        this.textRus = textRus;
    }

    public void setText(StringLocalized strLoc)
    {
        text = strLoc.en;
        textRus = strLoc.ru;
    }

    public void setText_Rus(string textR)
    {
        textRus = textR;
    }

    public void setFontType(FONT.FontType type)
    {
        fontType = type;
    }

    public void setAlign(FONT.Align align)
    {
        this.align = align;
    }

    public void setVAlign(FONT.VAlign valign)
    {
        this.valign = valign;
    }

    public void setSize(int fontSize)
    {
        size = fontSize;
    }


    public string getText()
    {
        return text;
    }

    public Rect getTextSize()
    {
        return textSize;
    }




    /// <summary>
    /// Destroys children first, then the object itself, clearing and destroying each MeshFilter's
    /// shared mesh. DestroyImmediate is used because it also works outside play mode.
    /// </summary>
    private static void deleteInEdit(GameObject gameObj)
    {
        for (var i = gameObj.transform.childCount - 1; i >= 0; i--)
        {
            deleteInEdit(gameObj.transform.GetChild(i).gameObject);
        }
        MeshFilter mf = gameObj.GetComponent<MeshFilter>();
        if (mf != null && mf.sharedMesh != null)
        {
            mf.sharedMesh.Clear();
            DestroyImmediate(mf.sharedMesh);
        }

        DestroyImmediate(gameObj);
        
        if (mf != null)
            DestroyImmediate(mf);

    }





    private static void deleteChildsInEdit(GameObject obj)
    {
        for (int i = obj.transform.childCount - 1; i >= 0; i--)
        {
            deleteInEdit(obj.transform.GetChild(i).gameObject);
        }
    }


    /// <summary>
    /// Removes children through ObjBase.Delete. It walks from the last child down, so indices not
    /// yet visited stay valid if removal is immediate.
    /// </summary>
    static void deleteChilds(GameObject obj)
    {
        for (var i = obj.transform.childCount - 1; i >= 0; i--)
        {
            Delete(obj.transform.GetChild(i).gameObject);
        }
    }




    /// <summary>
    /// Set by ToRedraw and cleared in Update after one redraw, so several calls within a frame
    /// cause only one redraw.
    /// </summary>
    bool toRedraw;
    public void ToRedraw()
    {
        toRedraw = true;
    }





    void Update()
    {
        if (toRedraw)
        {
            redraw();
            toRedraw = false;
        }
    }




    void strnameto()
    {

    }





}
