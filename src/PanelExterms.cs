/*
 * Shows the player's count of each exterm weapon in the "count" text under a child named after the
 * item. Outside the shop, items with no count are hidden. Start registers the instance, deletes
 * the panel when fewer than three are destroyed, and fills in the counts; MESSAGE_UPDATE refreshes
 * them. Init with isShop false hides each "butt" child and moves each "count" text down by 30.
 */
using UnityEngine;

//панель вывода информации о ходе игры
public class PanelExterms : ObjBase 
{
	public static string MESSAGE_UPDATE = "MESSAGE_UPDATE_PANEL_EXTERMS_SHOP";

    bool isShop;

    /// <summary>
    /// Start overwrites instance_ with this scene object.
    /// </summary>
    static PanelExterms instance_;
    public static PanelExterms Instance
    {
        get
        {
            if (instance_ == null)
                instance_ = new PanelExterms();
            return instance_;
        }
    }


    public void Init(bool isShop)
    {
        this.isShop = isShop;
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i).gameObject;
            if (!isShop)
            {
                var b = findWithNameDeep(child, "butt");
                if (b != null)
                    b.SetActive(false);

                var objT = findWithNameDeep(child, "count");
                if (objT != null)
                {
                    var txt = objT.GetComponent<ObjectText>();
                    var tp = txt.transform.localPosition;
                    tp.y -= 30;
                    txt.transform.localPosition = tp;
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        instance_ = this;
        // If LEVELS.getTotalDestroyed() is below 3, the panel is deleted and the count update is
        // skipped.
        if (LEVELS.getTotalDestroyed() < 3)
        {
            Delete(this.gameObject);
            return;
        }
        updateItems();
    }



    string getItemName(string exterm_id)
    {
        return EXTERMS.GetItemName(exterm_id);
    }


    public void updateItems()
    {
        for (int i = 0; i < EXTERMS.GetExtermNum(); i++)
        {
            var et = EXTERMS.GetExterm(i);
            var rec = ACCOUNT.GetWeapon(et.id);
            int count = 0;
            // A weapon with no account record counts as 0.
            if (rec != null)
            {
                count = rec.count;
            }
            setCount(getItemName(et.id), count);
        }
    }

    void setCount(string itemName, int count)
    {
        var obj = findWithNameDeep(itemName);
        if (obj != null)
        {
            // In the shop every item stays visible, even at zero; elsewhere only positive counts
            // are shown, so a count of 0 hides the item.
            if ((count > 0) || (isShop))
            {
                obj.SetActive(true);
                var txObj = findWithNameDeep(obj, "count");
                // Each visible item must contain a "count" child with an ObjectText. The same
                // number goes to both languages before the redraw.
                var tx = txObj.GetComponent<ObjectText>();
                
                tx.setTextAll(count.ToString());
                tx.redraw();
                
                if (!isShop)
                {
                    var b = findWithNameDeep(obj, "butt");
                    if (b != null)
                        b.SetActive(false);
                } 
            }
            else
            {
                obj.SetActive(false);
            }
        }
    }









    protected override void CatchMessage(string message)
    {
        if (message == MESSAGE_UPDATE)
        {
            updateItems();
            return;
        }
    }




}
