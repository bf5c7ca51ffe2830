/*
 * Turns string codes into MenuBuy.Instance.ADDress calls: "1", "2" and "3" pick three exterm ids,
 * and other codes are ignored. Pressing P triggers the first. Start keeps the first instance
 * across scenes and destroys the component on later ones.
 */
using UnityEngine;

public class UICommunicator : MonoSingleton<UICommunicator>
{
    public static UICommunicator Instance;

    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }else
        {
            Destroy(this);
        }
        
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            MenuBuy.Instance.ADDress("ID_EXTERMS_BANG");
        }
    }

    public void GetAD(string Str)
    {
        Debug.Log(" Str  :  " + Str);
        switch (Str)
        {
            case "1":
                MenuBuy.Instance.ADDress("ID_EXTERMS_BANG");
                break;
            case "2":
                MenuBuy.Instance.ADDress("ID_EXTERMS_QUAKE");
                break;
            case "3":
                MenuBuy.Instance.ADDress("ID_EXTERMS_ASTEROID");
                break;
            default:
                break;
        }     
    }
}
