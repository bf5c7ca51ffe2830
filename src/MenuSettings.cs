/*
 * Runs the settings popup. Awake highlights the current language flag, maps each button to a
 * message and draws the music and sound switches. CatchMessage acts on button messages only while
 * the menu is not frozen. The purchase and restore buttons freeze it, raise the darkness overlay
 * and start the store call. The store's result messages are handled even while frozen: they lower
 * the overlay and unfreeze through purchaseComplete or purchaseFail.
 */
using UnityEngine;

public class MenuSettings : Menu {
  private const string MSG_IAP0 = "MESSAGE-IAP0";
  private const string MSG_RESTORE_IAP = "MESSAGE_RESTORE_IAP";

  private void Awake() {
    // Russian highlights the "ru" flag. Any other language highlights both "uk" and "us".
    if(PUBLIC.language == Language.Russian) {
      setOn(findWithNameDeep("ru"));
    } else {
      setOn(findWithNameDeep("uk"));
      setOn(findWithNameDeep("us"));
    }

    setButton("button-close", MSG_CLOSE);
    setButton("bg",           MSG_CLOSE);
    setButton("button-OK",    MSG_CLOSE);
    setButton("button-iap",   MSG_IAP0);
    setButton("button-restore-iap",   MSG_RESTORE_IAP);
    setButton("switch-music", MSG_SWITCH_MUSIC);
    setButton("switch-sound", MSG_SWITCH_SOUND);

    updateStates();
  }

  /// <summary>
  /// Each flag object needs a "butt" child, whose sprite is switched to the highlighted picture.
  /// </summary>
  private void setOn(GameObject obj) {
    findWithNameDeep(obj,"butt").GetComponent<SpriteTextureMap2D>().setPictureName("button3.png");
  }

  private void updateStates() {
    setOnOff(findWithNameDeep("switch-music"), !SoundManager.MANAGER.isMuted());
    setOnOff(findWithNameDeep("switch-sound"), !ObjBase.mute);
    // On the full version the banner setting is hidden. purchaseComplete calls this method again,
    // so the setting disappears right after buying.
    if(ACCOUNT.GetVersion() == RecordAccount.Version.FULL ) {
      GameObject bannerSet = findWithNameDeep("banner-set");
      if(bannerSet != null) {
        bannerSet.SetActive(false);
      }
      
    }
  }

  /// <summary>
  /// Replaces the switch with a fresh ON or OFF prefab using the same position, rotation, parent,
  /// scale and name. Because the name is kept, the next updateStates finds the new object. The old
  /// object must carry a TouchObject, whose tap message and sound are copied before it is deleted.
  /// </summary>
  private GameObject setOnOff(GameObject obj, bool isOn) {
    string objName = "SWITCH-ON";
    if(!isOn) {
      objName = "SWITCH-OFF";
    }
    GameObject button = Instantiate(Resources.Load(objName), obj.transform.position, obj.transform.rotation) as GameObject;
    button.name       = obj.name;
    button.transform.parent      = obj.transform.parent;
    button.transform.localScale  = obj.transform.localScale;
    if(button.GetComponent<Collider>() == null) {
      button.AddComponent<BoxCollider>();
    }
    TouchObject touch = button.GetComponent<TouchObject>();
    if(touch == null) {
      touch           = button.AddComponent<TouchObject>();
    }
    touch.onTapMessage  = obj.GetComponent<TouchObject>().onTapMessage;
    touch.audioAction   = obj.GetComponent<TouchObject>().audioAction;
    
    Delete(obj);
    
    return button;
  }

  private void purchaseRestore() {
    Debug.Log("-- purchase Restore"); 
    // When the store is not ready, the overlay is lowered and purchaseFail unfreezes the menu.
    if(IAP.IsReady()) {
      IAP.RestorePurchase("ru.daldaza.trasheath.noads");
    } else {
      PUBLIC.DarknessDown(new System.Action(purchaseFail));
    }
  }

  private void purchaseNoBanner() {
    Debug.Log("-- purchase NoBanner"); 
    if(IAP.IsReady()) {
      IAP.Purchase("ru.daldaza.trasheath.noads");
    } else {
      PUBLIC.DarknessDown(new System.Action(purchaseFail));
    }
  }

  private void purchaseComplete() {
    Debug.Log("-- purchase complete"); 
    unfreeze();
    if(BANNER.IsVisible()) {
      BANNER.Close();
    }
    updateStates();
  }

  private void purchaseFail() {
    Debug.Log("-- purchase FAILED"); 
    PUBLIC.menuAlert(null, null);
    unfreeze();
  }

  protected override void CatchMessage(string message) {
    if(frozen == false && message != null) {
      if(message == MSG_CLOSE) {
        Close();
      } else if(message == MSG_SWITCH_MUSIC) {
        if(SoundManager.MANAGER.isMuted()) {
          SoundManager.MANAGER.Unmute();
        } else {
          SoundManager.MANAGER.Mute();
        }
        updateStates();
      } else if(message == MSG_SWITCH_SOUND) {
        // Flips the shared ObjBase.mute flag, which updateStates reads for the sound switch.
        mute = !mute;
        updateStates();
      } else if(message == MSG_RESTORE_IAP) {
        PUBLIC.DarknessUp(new System.Action(purchaseRestore));
        freeze();
      } else if(message == MSG_IAP0) {
        PUBLIC.DarknessUp(new System.Action(purchaseNoBanner));
        freeze();
      }
    }

    // These are checked outside the frozen test, because the menu stays frozen while a purchase or
    // restore is pending.
    if(message == "IAP_PURCHASE_COMPLETE") {
      PUBLIC.DarknessDown(new System.Action(purchaseComplete));
    } else if(message == "IAP_PURCHASE_FAILED") {
      PUBLIC.DarknessDown(new System.Action(purchaseFail));  
    } else if(message == "IAP_RESTORE_COMPLETE") {  // restore complete
      PUBLIC.DarknessDown(new System.Action(purchaseComplete));  
    } else if(message == "IAP_RESTORE_FAILED") {  // restore fail
      PUBLIC.DarknessDown(new System.Action(purchaseFail));  
    }
  }
}
