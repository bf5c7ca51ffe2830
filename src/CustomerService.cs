/*
 * Shows and hides a tips panel. Awake finds the "btnCustomerService" and "btnHide" buttons and the
 * "Tips" child. The first button shows the tips and the hide button; the second hides both. Each
 * frame, the customer-service button's visibility follows SystemCaller.ShowKFBtn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomerService : MonoBehaviour {
    private Button btnCustomerService;
    private Button btnHideCS;
    private GameObject goTips_CS;

    public GameObject No1;
    public GameObject No2;

    GameObject imgHealthyAds;
    void Awake () {
        btnCustomerService = transform.Find ("btnCustomerService").GetComponent<Button> ();
        btnCustomerService.onClick.AddListener (
            () => {
                OnBtnClick (btnCustomerService.gameObject);
            }
        );

        btnHideCS = transform.Find ("btnHide").GetComponent<Button> ();
        btnHideCS.onClick.AddListener (
            () => {
                OnBtnClick (btnHideCS.gameObject);
            }
        );

        goTips_CS = transform.Find ("Tips").gameObject;
    }

    void OnBtnClick (GameObject go) {
        if (btnCustomerService.gameObject == go) {
            ShowTips (true);
            return;
        }
        if (btnHideCS.gameObject == go) {
            ShowTips (false);
        }
    }

    void Update () {
        // 0 hides and 1 shows the button; any other value leaves its state as it was. Both checks
        // call the platform every frame.
        if (SystemCaller.Instance.ShowKFBtn () == 0) {
            btnCustomerService.gameObject.SetActive (false);
        }
        if (SystemCaller.Instance.ShowKFBtn () == 1) {
            btnCustomerService.gameObject.SetActive (true);
        }
    }

    void ShowTips (bool isShow) {
        goTips_CS.SetActive (isShow);
        btnHideCS.gameObject.SetActive (isShow);
    }
    public void ShowImgHealth () {
    }
    public void StartGame()
    {
        StartCoroutine(CloseThisObj());
    }
    /// <summary>
    /// Activates No1 and No2, waits two seconds, loads the "start" scene, then after another half
    /// second deactivates this object.
    /// </summary>
    IEnumerator CloseThisObj()
    {
        No1.SetActive(true);
        No2.SetActive(true);
        yield return new WaitForSeconds(2f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("start");
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }
}
