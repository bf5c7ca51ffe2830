/*
 * An explosion variant built from three children named cloud, large and small, which init finds
 * and scales to zero so they stay hidden until Explode. Explode spins the cloud, and that tween
 * calls Kill when it ends; it also starts three grow tweens whose callbacks run the update
 * methods, which grow each part further while fading it. With explosionTime 2, the cloud reaches
 * scale 1 at 1 s and 2 at 2 s, large reaches 1 at 0.5 s and 3 at 1 s, and small reaches 2 at 0.5 s
 * and 4 at about 0.83 s.
 */
using UnityEngine;

public class SFXExplosion1 : SFXExplosion {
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
        // Integer Random.Range excludes its upper bound, so this gives -1 or 0 and flips the spin
        // direction half the time.
        if (UnityEngine.Random.Range(-1, 1) < 0) {
            angle *= -1;
        }
        // The spin runs for the whole explosionTime, so its completion, which calls Kill, ends the
        // effect after the other tweens have finished.
        iTween.RotateBy(cloud, Hash("amount", new Vector3(0, 0, angle), "time", explosionTime, "looptype", "none", "easetype", "easeInOutSine", "oncompletetarget", gameObject, "oncomplete", "Kill"));
        iTween.ScaleTo(cloud, Hash("scale", Vector3.one, "time", explosionTime * 0.5f, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "updateCloud"));
        iTween.ScaleTo(large, Hash("scale", Vector3.one, "time", explosionTime / 4, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "updateLarge"));
        iTween.ScaleTo(small, Hash("scale", Vector3.one * 2, "time", explosionTime / 4, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "updateSmall"));
    }

    private void updateCloud() {
        iTween.ScaleTo(cloud, Hash("scale", Vector3.one * 2, "time", explosionTime * 0.5f, "easetype", "linear"));
        iTween.FadeTo(cloud, 0, explosionTime * 0.5f);
    }

    private void updateLarge() {
        iTween.ScaleTo(large, Hash("scale", Vector3.one * 3, "time", explosionTime / 4, "easetype", "linear"));
        iTween.FadeTo(large, 0, explosionTime / 4);
    }

    private void updateSmall() {
        iTween.ScaleTo(small, Hash("scale", Vector3.one * 4, "time", explosionTime / 6, "easetype", "linear"));
        iTween.FadeTo(small, 0, explosionTime / 6);
    }
}
