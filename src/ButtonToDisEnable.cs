using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hides the button's parent object when the button is clicked.
/// </summary>
public class ButtonToDisEnable : MonoBehaviour {
	
	private Button button_;

	// Use this for initialization
	void Start () {
		button_ = GetComponent<Button>();
		button_.onClick.AddListener(() => HideButton());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void HideButton(){
		transform.parent.gameObject.SetActive(false);
	}
}
