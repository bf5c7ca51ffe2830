/*
 * Shows the current rating's name. Update checks the rating number every two seconds and redraws
 * when it changes.
 */
using UnityEngine;

public class ControlRating : ObjBase {

    /// <summary>
    /// Static, so it is shared by all instances. The first Start to run seeds it, and whichever
    /// instance sees a new number first updates it for all.
    /// </summary>
    static int lastRatingN = -1;

    float lastCheckTime;

    ObjectText txt;

    bool openMenuRating;
    
	// Use this for initialization
	void Start () {
        if (ControlRating.lastRatingN < 0) {
            ControlRating.lastRatingN = RATINGS.getRatingN();
        }

        this.txt = findWithNameDeep("txt").GetComponent<ObjectText>();

        Redraw();
	}
    
	// Update is called once per frame
	void Update () {
        // lastCheckTime starts at 0, so the first check happens once Time.time passes 2 seconds.
        if(Time.time - lastCheckTime > 2) {
            lastCheckTime = Time.time;

            int ratingN = RATINGS.getRatingN();
            if(ratingN != ControlRating.lastRatingN) {
                ControlRating.lastRatingN = ratingN;
                Redraw();

                openMenuRating = true;
            }

            if(openMenuRating) {
                Menu.GetOpenMenuCount();
            }
        }
    }

    private void Redraw() {
        txt.setTextAll(RATINGS.getRating().name.getString());
        txt.redraw();
    }
    
}
