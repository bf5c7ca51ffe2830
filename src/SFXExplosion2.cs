/*
 * Follows the same three-part scheme as the first variant with slower and larger growth. With
 * explosionTime 2, the cloud reaches scale 1 at 1 s and 2 at 2 s. Large reaches 1 at 1 s and then
 * grows to 2 while fading until 2 s. Small reaches 3 at 0.5 s and then 6 at 1 s. The cloud spin
 * runs the full explosionTime and calls Kill when it completes.
 */
using UnityEngine;

public class SFXExplosion2 : SFXExplosion {
    private GameObject cloud;
    private GameObject large;
    private GameObject small;
    
    protected override void init() {
        cloud = findWithNameDeep("cloud");
        large = findWithNameDeep("large");
        small = findWithNameDeep("small");

        cloud.transform.localScale = Vector3.zero;
        large.transform.localScale = Vector3.zero;
        small.transform.localScale = Vector3.zero;
    }

    protected override void Explode() {
        float angle = 0.125f;
        // Integer Random.Range gives -1 or 0 here, so the spin direction is reversed half the
        // time.
        if (UnityEngine.Random.Range(-1, 1) < 0) {
            angle *= -1;
        }
        // The callbacks are named methods on this gameObject, so a private method such as Kill on
        // the base class must keep its exact name.
        iTween.RotateBy(cloud, Hash("amount", new Vector3(0, 0, angle), "time", explosionTime, "looptype", "none", "easetype", "easeInOutSine", "oncompletetarget", gameObject, "oncomplete", "Kill"));
        iTween.ScaleTo(cloud, Hash("scale", Vector3.one, "time", explosionTime * 0.5f, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "updateCloud"));
        iTween.ScaleTo(large, Hash("scale", Vector3.one, "time", explosionTime / 2, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "updateLarge"));
        iTween.ScaleTo(small, Hash("scale", Vector3.one * 3, "time", explosionTime / 4, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "updateSmall"));
    }

    private void updateCloud() {
        iTween.ScaleTo(cloud, Hash("scale", Vector3.one * 2, "time", explosionTime * 0.5f, "easetype", "linear"));
        iTween.FadeTo(cloud, 0, explosionTime * 0.5f);
    }

    private void updateLarge() {
        iTween.ScaleTo(large, Hash("scale", Vector3.one * 2, "time", explosionTime / 2, "easetype", "linear"));
        iTween.FadeTo(large, 0, explosionTime / 2);
    }

    private void updateSmall() {
        iTween.ScaleTo(small, Hash("scale", Vector3.one * 6, "time", explosionTime / 4, "easetype", "linear"));
        iTween.FadeTo(small, 0, explosionTime / 4);
    }
}
