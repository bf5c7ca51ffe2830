/*
 * On click, adds one weapon whose id is "ID_" plus the TouchObject's onTapMessage, saves, and
 * sends PanelExterms.MESSAGE_UPDATE to this object's components.
 */
using UnityEngine;
using UnityEngine.UI;

public class _AddBomCount : MonoBehaviour
{
    public Button button_;
    public string str;

    void Start()
    {
        button_ = GetComponent<Button>();
        button_.onClick.AddListener(()=> {
            OnThisButton();
        });
        // Built once at Start: onTapMessage "EXTERMS_BANG" gives "ID_EXTERMS_BANG".
        str ="ID_"+ GetComponent<TouchObject>().onTapMessage;
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    public void OnThisButton()
    {
        ACCOUNT.AddWeaponCount(str, 1);
        Debug.Log("Exterm.ID=> " + str);
        ACCOUNT.Save();
        SendMessage(PanelExterms.MESSAGE_UPDATE);
    }
}
