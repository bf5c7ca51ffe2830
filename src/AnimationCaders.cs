using UnityEngine;

[RequireComponent(typeof(Sprite2D))]

//Разворачивает текстуру спрайта в анимацию. В текстуре: в строку должны последовательно располагаться кадры с строгим выравниванием по краям
// Суммарная длина полосы должна равна степени двойки. Размер каждого кадра равна меньшей степени двойке
//Параметры - количество кадро, скорость,...

public class AnimationCaders : MonoBehaviour {

    public Vector2 texSize = new Vector2(512, 512);
    public int cadersNumber=1; //number of cadesrs;
    public int cadersPadding = 2; //padding between cadersx
    public int speed = 10;
    Rect firstTexCoords;
    float currFloat=0; //odtwarzane pozycje 0.1
    
    Sprite2D spr;
	// Use this for initialization
	void Start () {
        print("Animation start!");
        spr = gameObject.GetComponent<Sprite2D>();

        if (spr != null)
        {
            firstTexCoords = spr.TextureCoords;
            print(spr.name);
        }
        else
        {
            print("no sprite2D!");
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if(spr!=null)
        {
            //расчет текущей строчки
            int currFloatInt = (int)currFloat;

            // Frames that fit in one row, padding counted between them. For texSize.x 512, frame
            // width 100 and padding 2: (512+2)/(100+2) = 5.
            int maxCadersInRow = (int)((texSize.x + cadersPadding) / (spr.Size.x + cadersPadding));
            // For frame 7 with 5 per row: row 1, pos 2.
            int row = (int)Mathf.Floor(currFloatInt / maxCadersInRow);
            //смещение в строке
            int pos = currFloatInt - row * maxCadersInRow;

            // Offsets are added to the sprite's starting coordinates, so the first frame must be
            // the one set on the sprite at Start.
            float x = firstTexCoords.x + pos * (spr.Size.x + cadersPadding);
            float y = firstTexCoords.y + row * (spr.Size.y + cadersPadding);
            float w = firstTexCoords.width;
            float h = firstTexCoords.height;

            spr.TextureCoords = new Rect(x, y, w,h);
            spr.UpdateMesh();

            // speed is in frames per second. On reaching cadersNumber it restarts at 0 and drops
            // the overshoot.
            currFloat += speed * Time.deltaTime;
            if (currFloat >= cadersNumber) currFloat = 0;
            
        }
        
        
	}
}
