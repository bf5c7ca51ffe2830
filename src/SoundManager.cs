/*
 * A single looping music player, created on demand by init under ObjBase.Root. startSound queues a
 * clip or asks for silence. Update fades the current clip out at fadeSpeed per second, then starts
 * the queued clip and sends onStartMessage. With nothing queued, Update raises the volume back up.
 * When a clip stops playing, it is cleared, muteSounds is reset and DICTOR-OFF is sent upward.
 * Mute remembers the current or pending clip, and Unmute restarts it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : ObjBase {
	public static SoundManager MANAGER = null;
    public static bool muteSounds = false;

    private float fadeSpeed = 1.0f;
    private float maxVolume = 2.0f;
	private AudioClip newClip = null;
	private AudioClip stopedClip = null;
    private bool endSound = false;
    private bool muteManager = false;
    private string onStartMessage = null;

    public static void init() {
        if (MANAGER == null) {
            if (ObjBase.Root == null) {
                ObjBase.initROOT();
            }
            MANAGER = new GameObject("SOUND MANAGER").AddComponent<SoundManager>();
            MANAGER.transform.parent = ObjBase.Root.transform;
        }
    }
    
	private void Awake() {
        // Linear rolloff with a huge maximum distance and no Doppler effect keeps the music level
        // wherever the listener is.
        GetComponent<AudioSource>().rolloffMode = AudioRolloffMode.Linear;
        GetComponent<AudioSource>().maxDistance = 10e9f;
        GetComponent<AudioSource>().dopplerLevel = 0.0f;
        GetComponent<AudioSource>().loop = true;
    }

    // Update is called once per frame
    private void Update() {
        if (newClip != null || endSound) {
            if (GetComponent<AudioSource>().clip != null) {
                // From full volume at a fadeSpeed of 1, the fade-out takes about one second before
                // the clip is released.
                GetComponent<AudioSource>().volume = Mathf.Max(0, GetComponent<AudioSource>().volume - fadeSpeed * Time.deltaTime);
                if (GetComponent<AudioSource>().volume <= 0) {
                    GetComponent<AudioSource>().clip = null;
                }
            } else {
                AudioClip clip = newClip;
                if (clip != null) {
                    Destroy(GetComponent<AudioSource>().clip);
                    GetComponent<AudioSource>().clip = clip;
                    GetComponent<AudioSource>().Play();
                    GetComponent<AudioSource>().volume = maxVolume;
                    // muteSounds stays true from the moment a queued clip starts until it stops
                    // playing or stopSound is called.
                    muteSounds = true;
                }
                newClip = null;
                if (onStartMessage != null) {
                    SendMessage(onStartMessage);
                }
                onStartMessage = null;
            }
        } else if (GetComponent<AudioSource>().clip!=null && GetComponent<AudioSource>().volume<maxVolume) {
            GetComponent<AudioSource>().volume = Mathf.Min(maxVolume, GetComponent<AudioSource>().volume + fadeSpeed * Time.deltaTime);
        }
        if (GetComponent<AudioSource>().clip != null && !GetComponent<AudioSource>().isPlaying) {
            GetComponent<AudioSource>().clip = null;
            muteSounds = false;
            SendMessageUpwards("MessageManager","DICTOR-OFF",SendMessageOptions.DontRequireReceiver);
        }
	}

	public void startSound() {
		// Resumes the clip saved by Mute. If none was saved, the null clip requests a fade to
		// silence.
		startSound (stopedClip);
        stopedClip = null;
	}

    public void startSound(AudioClip clip, string onStartMessage) {
        this.onStartMessage = onStartMessage;
        startSound(clip);
    }

	public void startSound(AudioClip clip) {
        if (muteManager)
            return;
		string curClip = null;
		if (clip != null) {
			curClip = clip.name;
            // A new clip is queued only when the source has no clip, or when the playing or
            // pending clip has a different name. Asking again for the clip already playing still
            // clears endSound, which cancels a pending fade-out.
            if ((GetComponent<AudioSource>()!=null && GetComponent<AudioSource>().clip==null) || (GetComponent<AudioSource>().clip.name!=curClip || (newClip!=null && newClip.name!=curClip))) {
				newClip = clip;
			}
            endSound = false;
		} else {
            endSound = true;
		}
        stopedClip = null;
	}

	public void stopSound() {
		newClip = null;
        endSound = true;
        muteSounds = false;
    }

    public void Mute() {
        if (newClip) {
			// The clip is saved before stopSound clears newClip. muteManager is set before
			// stopping, so later startSound calls are ignored until Unmute.
			stopedClip = newClip;
        } else if (GetComponent<AudioSource>() != null) {
			stopedClip = GetComponent<AudioSource>().clip;
        }
        muteManager = true;
        stopSound();
    }

    public void Unmute() {
        // The flag is cleared first, because startSound returns early while the manager is muted.
        muteManager = false;
		startSound ();
    }

    public bool isMuted() {
        return muteManager;
    }
}
