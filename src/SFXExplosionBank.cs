/*
 * An explosion timed by the fixed exTime of 1 s rather than explosionTime. The small part spins by
 * 0.25 over 0.9 s while it grows to scale 2 in 0.5 s. updateSmall then shrinks it to zero and
 * fades it over the next 0.5 s, and calls Kill at about 1 s.
 */
using UnityEngine;

public class SFXExplosionBank : SFXExplosion {
    GameObject small;
    private float exTime=1.0f;

    protected override void init() {
        small = findWithNameDeep("small");
        small.transform.localScale = Vector3.zero;
    }

    protected override void Explode() {
        float angle = 0.25f;
        iTween.RotateBy(small, Hash("amount", new Vector3(0, 0, angle), "time", exTime*0.9f, "looptype", "none", "easetype", "easeInOutSine"));
        iTween.ScaleTo(small, Hash("scale", Vector3.one * 2, "time", exTime / 2, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "updateSmall"));
    }

    private void updateSmall() {
        iTween.ScaleTo(small, Hash("scale", Vector3.zero, "time", exTime / 2, "easetype", "linear", "oncompletetarget", gameObject, "oncomplete", "Kill"));
        iTween.FadeTo(small, 0, exTime / 2);
    }
}
