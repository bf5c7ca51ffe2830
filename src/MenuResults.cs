/*
 * Builds the end-of-round results panel. Awake caches the text fields, the count icon and the star
 * sprite found among its children, and places the replay and exit buttons above the banner. One
 * Init overload sets the reason line. The other stores the round figures and calls redraw, which
 * fills every text that was found and removes the bonus text when there is no award. It then shows
 * either the next unlocked city or how many more kills are needed. The two buttons must exist,
 * because they are used without a null check.
 */
using UnityEngine;


public class MenuResults : ObjBase {

  private ObjectText txtCount;
  private ObjectText txtPopulation;
  private ObjectText txtBest;
  private ObjectText txtNext;
  private ObjectText txtNeed;
  private ObjectText txtBonus;
  private SpriteTextureMap2D icon;
  private int stars; 
  private int count;
  private int population;
  private int best;
  private RecordAward award;

  private void Awake() {
    ACCOUNT.CheckOfflineOrbitalCollected();
    GameObject icoCount = findWithNameDeep("icon-count");
    if(icoCount != null) {
      icon = icoCount.GetComponent<SpriteTextureMap2D>();
    }
    txtCount      = getText("text-count");
    txtPopulation = getText("text-population");
    txtBest       = getText("text-best");
    txtNext       = getText("text-next");
    txtNeed       = getText("text-need");
    txtBonus      = getText("text-bonus");

    // Buttons
    Vector3 pos     = Vector3.zero;

    //replay
    GameObject button = findWithNameDeep("button-replay");
    button.AddComponent<TouchObject>().onTapMessage = "REPLAY";
    pos = button.transform.localPosition;
    // Sets the button 35 units above the banner top, counted from the screen bottom as if local
    // units were pixels. With Screen.height 960 and a banner 100 high, y = -(480 - 100 - 35) =
    // -345.
    float halfHeight = Screen.height / 2f;
    Vector2 bannerSize = BANNER.getSize();
    pos.y = -(halfHeight - bannerSize.y - 35);
    button.transform.localPosition = pos;

    //exit
    GameObject buttonExit = findWithNameDeep("button-exit");
    buttonExit.AddComponent<TouchObject>().onTapMessage = "MESSAGE_EXITGAME";
    pos = buttonExit.transform.localPosition;
    float exitHalfHeight = Screen.height / 2f;
    Vector2 exitBannerSize = BANNER.getSize();
    pos.y = -(exitHalfHeight - exitBannerSize.y - 35);
    buttonExit.transform.localPosition = pos;
  }

  /// <summary>
  /// Returns null when the child or its ObjectText is missing, so redraw null-checks each field
  /// before using it.
  /// </summary>
  private ObjectText getText(string objName) {
    GameObject obj = findWithNameDeep(objName);
    if(obj != null) {
      return obj.GetComponent<ObjectText>();
    }
    return null;
  }

  public void Init(StringLocalized txtReason) {
    GameObject obj = findWithNameDeep("txt-reason");
    if(obj != null) {
      ObjectText textReason = obj.GetComponent<ObjectText>();
      textReason.setText(txtReason);
      textReason.redraw();
    }
  }

  /// <summary>
  /// The fields are stored before redraw because redraw reads them. Calling this again redraws the
  /// panel with the new values.
  /// </summary>
  public void Init(int count, int population, int best, RecordAward award, int stars) {
    this.count = count;
    this.population = population;
    this.best = best;
    this.award = award;
    this.stars = stars;
    redraw();
  }

  private void redraw() {
    if(txtCount != null) {
      txtCount.setTextAll(intToString(count));
      Debug.LogError("MenuResults.cs:=> "+ intToString(count));
    }
    //best
    if(txtBest != null) {
      txtBest.setTextAll(intToString(best));
      // Only when the localized best label equals this exact string is a red 3D label added at
      // (-140,-22). Each redraw adds another one, since Set3DText creates new objects.
      if(strBest.getString() == "最佳: "){
        Vector3 posBest = new Vector3(-140,-22,0); 
        this.Set3DText("最佳:",posBest,TextAnchor.MiddleCenter,Color.red, 100);
      }
      Debug.LogError("MenuResults.cs:=> "+ strBest.getString() +intToString(best));
    }
    //population
    if(txtPopulation != null) {
      txtPopulation.setTextAll("/ " + intToString(population));
      Debug.LogError("MenuResults.cs:=> "+intToString(population));
    }
    //bonus
    if(txtBonus != null) {
      // The bonus shown is the award's ingame money. Without an award, the bonus text object is
      // removed.
      if(award != null) {
        string s = award.money.ingame.ToString();
        txtBonus.setTextAll(s);
        Debug.LogError("MenuResults.cs:=> "+s);
        txtBonus.redraw();
      } else {
        Delete(txtBonus.gameObject);
      }
    }
    //next city / need
    if(txtNeed != null && txtNext != null) {
      LevelData availableLevel  = LEVELS.getAvailableLevel();
      LevelData currLevel       = SCENE.currLevel;
      // The next-city line is shown only when an available level exists, has nothing collected yet
      // and is not the level just played. Otherwise the need line is used instead.
      if(availableLevel == null || ACCOUNT.GetCollected(availableLevel.id) > 0 || availableLevel.id == currLevel.id) {
        if(txtNext != null)
          txtNext.delete();
        long collected = ACCOUNT.GetTotalCollected();
        LevelData nextAvailableLevel = LEVELS.getNextAvailableLevel(collected);
        if(nextAvailableLevel != null) {
          // For example, with minSinners 500 and 320 collected, "180" is passed to
          // PUBLIC.insertString along with the '%' placeholder of strNeed.
          long need = nextAvailableLevel.minSinners - collected;
          txtNeed.setTextAll(PUBLIC.insertString(strNeed.getString(), '%', Tools.longToString(need)));
          txtNeed.redraw();
        }  else {
          // With no further level, both lines are removed.
          txtNeed.delete();
        }
      } else {
        Debug.Log ("~~~~~~~ " + availableLevel.cityName.getString()             );   
        if(strNext.getString() == "next city available: "){
          Vector3 posNext = new Vector3(0,-75,0);
          this.Set3DText("下一关!!!",posNext,TextAnchor.MiddleCenter,Color.red, 100);
        }
        txtNext.setTextAll(strNext.getString()+availableLevel.cityName.getString());
        txtNext.redraw();
        txtNeed.delete();
      }
    }
    // txtCount is redrawn before the icon placement below, which reads its text size.
    if(txtCount != null) {
      txtCount.redraw();
    }
    if(txtBest != null) {
      txtBest.redraw();
    }
    if(txtPopulation != null) {
      txtPopulation.redraw();
    }

    if(txtCount != null && icon != null) {
      // The icon goes left of the count text by text width + icon width + 30. With a text 80 wide
      // and an icon 40 wide, it sits 150 units left of the text's position.
      float diff = txtCount.getTextSize().width + icon.getSize().x + 30f;  
      icon.transform.localPosition = txtCount.transform.localPosition + Vector3.left * diff;
    }
    GameObject starsObj = findWithNameDeep("stars");
    // Values outside 1..3 leave the star sprite as it is. A value of 2 selects "stars-2.png".
    if(starsObj  != null && stars > 0 && stars <= 3) {
      starsObj.GetComponent<SpriteTextureMap2D>().setPictureName("stars-" + stars + ".png");
    }
    
  }

  /// <summary>
  /// Clones the scene object named "AllText3D" under this menu at pos, with identity rotation and
  /// unit scale, and then sets its TextMesh. That object and its TextMesh must exist for the call
  /// to work.
  /// </summary>
  void Set3DText(string str, Vector3 pos ,TextAnchor anchor,Color fontColor, int fontSize)  
  {  
      GameObject textObjGo = new GameObject("3dTExt");  
      textObjGo.transform.parent = this.transform;  
      textObjGo.transform.localPosition = Vector3.zero;  
      
      GameObject textObj = UnityEngine.Object.Instantiate(GameObject.Find("AllText3D"));  
      textObj.transform.SetParent(this.transform);  
      textObj.transform.localPosition = pos;  
      textObj.transform.localRotation =  Quaternion.identity;    
      textObj.transform.localScale = Vector3.one;  
      
      TextMesh textMesh = textObj.transform.GetComponent<TextMesh>();  
      textMesh.text = str;  
      textMesh.anchor =  anchor; 
      textMesh.color = fontColor;
      textMesh.fontSize = fontSize;

  } 
  private StringLocalized strBest = new StringLocalized
  {
    en = "最佳: ",
    ru = "рекорд: " 
  };

  private StringLocalized strNext =new StringLocalized
  {
    en = "next city available: ",
    ru = "открыт город: "
  };
  
  /// <summary>
  /// '%' is the placeholder that redraw replaces with the number still needed.
  /// </summary>
  private StringLocalized strNeed = new StringLocalized
  {
    en = "kill % monsters to open next city",
    ru = "убей % мутантов,\nчтобы открыть новый город"
  };
}
