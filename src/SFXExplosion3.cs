/*
 * A single-part explosion: init hides the small child, Explode grows it to twice its size over
 * half of explosionTime, and updateSmall grows it to four times over the other half and then calls
 * Kill.
 */
using UnityEngine;

public class SFXExplosion3 : SFXExplosion {
    private GameObject small;
    
    protected override void init() {
        small = findWithNameDeep("small");

        small.transform.localScale = Vector3.zero;
    }

    protected override void Explode() {
        iTween.ScaleTo(small, Hash("scale", Vector3.one * 2, "time", explosionTime / 2, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "updateSmall"));
    }

    private void updateSmall() {
        iTween.ScaleTo(small, Hash("scale", Vector3.one * 4, "time", explosionTime / 2, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "Kill"));
        // The fade lasts a sixth of explosionTime, so with 2 s the part is gone at about 1.33 s,
        // before Kill at 2 s.
        iTween.FadeTo(small, 0, explosionTime / 6);
    }
}
