/*
 * Fades a sprite's alpha between two values with iTween and runs a callback when the fade ends.
 * Init sets the start alpha, target, duration and callback, and Go starts the tween. When the
 * tween finishes, onComplete switches the collider to match the target and invokes the callback.
 */
using UnityEngine;

public class Darkness : ObjBase {

    float fadeTo = 1;
    float fadeTime = 2;
    float fadeFrom = 0;

    float startTime = -1;

    System.Action onFinishAction;

    Sprite2D spr;

    public void Init(float fadeFrom, float fadeTo, float fadeTime, System.Action onFinishAction) {
        this.fadeFrom = fadeFrom;

        this.fadeTo = fadeTo;
        this.fadeTime = fadeTime;
        
        this.onFinishAction = onFinishAction;

        if(spr == null) {
            // The sprite is looked up lazily, so GetAlpha and Init work in either order.
            spr = GetComponent<Sprite2D>();
        }

        spr.setAlfa(fadeFrom);
    }

    public float GetAlpha() {
        if (spr == null) {
            spr = GetComponent<Sprite2D>();
        }

        return spr.getAlfa();
    }

    public void Go() {
        if(startTime < 0) {
            startTime = Time.time;
        }

        // iTween calls onComplete by name, so renaming that method breaks the callback.
        iTween.FadeTo(gameObject, iTween.Hash("alpha", this.fadeTo, "easetype", "linear"
                    , "time", this.fadeTime, "oncomplete", "onComplete"));
    }

    private void onComplete() {
        startTime = -1;

        if(GetComponent<Collider>() != null) {
            // A target alpha of 0 or less disables the collider, and any other target enables it.
            if(this.fadeTo <= 0) {
                GetComponent<Collider>().enabled = false;
            } else {
                GetComponent<Collider>().enabled = true;
            }
        }

        if(onFinishAction != null) {
            onFinishAction();
        }
    }
}
