/*
 * Shows a map label for one level. The label prefab reflects whether the level is locked, open or
 * finished with a star count, and its texts show population, city name and the amount collected.
 * Init stores the level and calls Redraw. Redraw hides the object unless this level or the
 * previous one is available, swaps the prefab through RedrawLable, fills the texts and sets the
 * tap message. While the label is closed, Update_This polls for a change and redraws when one
 * appears.
 */
using UnityEngine;

public class ControlLable : TouchObject
{

    public const string MSG_PREFIX = "LABLE_CLICK";
    
    GameObject objLable;
    string lableName;

    LevelData level;

	// Use this for initialization
	void Start ()
	{
        objLable = getLable();
	}
	
	public void Init(LevelData level) {
        this.level = level;

        // Init may run before Start, so the label child is also looked up here.
        if(objLable == null) {
            objLable = getLable();
        }

        Redraw();
    }

    private GameObject getLable() {
        GameObject lable = null;

        for (int i = 0; i < transform.childCount; i++) {
            GameObject objChild = transform.GetChild(i).gameObject;

            // If several children match, the last one wins.
            if(objChild.name.Contains("LABLE")) {
                lable = objChild;
            }
        }

        return lable;
    }


    private void Redraw()
    {
        // Only available levels are shown, plus a locked level whose previous level is available.
        if (LEVELS.levelAvailable(level) == false
            && LEVELS.levelAvailable(LEVELS.getLevelPrev(level)) == false)
        {
            gameObject.SetActive(false);

            return;
        }

        gameObject.SetActive(true);

        this.RedrawLable(level);
        this.RedrawText(level);

        TouchObject to = gameObject.GetComponent<TouchObject>();

        if(to == null) {
            to = gameObject.AddComponent<TouchObject>();
        }

        // The tap message is the prefix, a colon and the level's lable, so any TouchObject handler
        // can tell which level was tapped.
        to.onTapMessage = MSG_PREFIX + ":" + level.lable;
    }

    private void RedrawLable(LevelData level)
    {
        this.lableName = getLableName(level);

        // A prefab with the new name is loaded from Resources and placed with the old label's
        // position, rotation, parent and scale before the old one is deleted.
        if (this.lableName != objLable.name) {
            GameObject newObjLable = Instantiate(Resources.Load(this.lableName), objLable.transform.position, objLable.transform.rotation) as GameObject;

            newObjLable.transform.parent = objLable.transform.parent;
            newObjLable.transform.localScale = objLable.transform.localScale;

            ObjBase.Delete(objLable);

            objLable = newObjLable;
        }
        
        // Only the open label pulses, looping its scale up to 1.2.
        if(this.lableName == "LABLE-OPEN") {
            pulse(objLable);
        }
    }

    private void pulse(GameObject obj) {
        ObjectScale objectScale = obj.GetComponent<ObjectScale>();

        if(objectScale == null) {
            objectScale = obj.AddComponent<ObjectScale>();
        }

        objectScale.startOnAwake = true;
        objectScale.loop = true;

        objectScale.scaleTo = 1.2f;
    }

    private string getLableName(LevelData level)
    {
        string lableName = "LABLE-OPEN";

        int collected = ACCOUNT.GetCollected(level.id);

        // The label is closed only when the level is locked and nothing was collected. Any
        // collected amount gives DESTROYED, with a -1 to -3 suffix for 1 to 3 stars, so 2 stars
        // give LABLE-DESTROYED-2. Any other star count leaves no suffix.
        if (LEVELS.levelAvailable(level) == false && collected <= 0)
        {
            lableName = "LABLE-CLOSED";
        }
        else if (collected > 0)
        {
            lableName = "LABLE-DESTROYED";

            int stars = LEVELS.getStars(level);

            if (stars > 0 && stars <= 3)
            {
                lableName = lableName + "-" + stars.ToString();
            }
        }

        return lableName;
    }

    private string getCityName(string cityName) {
        // Only the text before the first comma is kept, so "A, B" gives "A".
        string[] names = cityName.Split(',');

        if(names == null || names.Length < 1)  {
            names = new string[1];
            names[0] = this.level.cityName.getString();
        }

        return names[0];
    }

    public void RedrawText(LevelData level)
    {
        Menu.setText(this.objLable, "count", PUBLIC.intToMillion(level.population));
        Menu.setText(this.objLable, "name", getCityName(level.cityName.getString()));
        Menu.setText(this.objLable, "collected", PUBLIC.intToMillion(ACCOUNT.GetCollected(level.id)));
    }

    protected override void Update_This()
    {

		// Polls only while the label is closed. It redraws once getLableName returns another name,
		// for example after the level becomes available.
		if (level != null && lableName == "LABLE-CLOSED" && getLableName(this.level) != lableName) {
			Redraw();
        }
	}
}
