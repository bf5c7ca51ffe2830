/*
 * Plays a one-shot explosion effect that is triggered by touch. Start may swap in a random clip
 * from audioActions, then calls the subclass hook init, and fires the tap action at once when
 * explodeOnStart is set. onTapAction runs the subclass Explode animation or calls Kill. Kill
 * deletes the children and sets toKill, and Update then deletes the object once its AudioSource is
 * missing or silent. lastSoundTime and dtimes are static, so every instance shares them.
 */
using UnityEngine;
using System.Collections;

public class SFXExplosion : TouchObject {
    public float explosionTime = 2.0f;
    public bool explodeOnStart;
    public AudioClip[] audioActions;
    public string parentName;
    private static float lastSoundTime;
    private static ArrayList dtimes = null;

    protected bool toKill;

    void Start() {
        if (audioActions != null && audioActions.Length > 0) {
            int minIndex=-1;
            if (audioAction == null) minIndex = 0;
            // When audioAction is already set, the range starts at -1. A -1 result fails the check
            // below and keeps that clip, so with 3 clips the clip stays unchanged 1 time in 4.
            int randIndex = Mathf.Min(audioActions.Length - 1, UnityEngine.Random.Range(minIndex, audioActions.Length));
            if (randIndex >= 0 && randIndex < audioActions.Length) {
                audioAction = audioActions[randIndex];
            }
        }
        init();
        if (explodeOnStart) {
            // An explosion that starts within three average frame times of the last one that made
            // a sound is muted. At 60 frames per second that window is about 0.05 s.
            if ((Time.time-lastSoundTime)<3*dTime()) {
                audioAction = null;
            } else {
                lastSoundTime = Time.time;
            }
            activateOnTap();
        }
    }

    private float dTime() {
        float res = 0;
        float time = Time.deltaTime;
        if (dtimes == null) {
            dtimes = new ArrayList();
        }
        // Keeps a sliding window of the last 11 frame deltas, appending until there are 11 and
        // then shifting left with the newest written last.
        if (dtimes.Count>10) {
            for (int i=1; i<dtimes.Count; i++) {
                dtimes[i - 1] = dtimes[i];
            }
            dtimes[dtimes.Count - 1] = time;
        } else {
            dtimes.Add(time);
        }
        for (int i = 0; i < dtimes.Count; i++) {
            res += (float)dtimes[i];
        }
        return res / dtimes.Count;
    }

    protected virtual void init() {
        
    }

    void Update() {
        if (toKill) {
            AudioSource audio = GetComponent<AudioSource>();
            if (audio == null || !audio.isPlaying) {
                delete();
            }
        }
    }

    protected virtual void Explode() {
    }

    private void deleteChilds() {
        for (int i = transform.childCount - 1; i >= 0; i--) {
            ObjBase.Delete(transform.GetChild(i).gameObject);
        }
    }

    private void Kill() {
        
        deleteChilds();
        toKill = true;
    }

    private void OnDestroy() {
        deleteChilds();
    }

    protected override void onTapAction() {
        // Only plays the animation above 3 frames per second; below that the children are removed
        // and the explosion ends at once.
        if (1.0f/Time.deltaTime > 3.0f) {
            Explode();
        } else {
            Kill();
        }
    }
}
