/*
 * Shows or hides the renderers of an object and all its descendants in response to named messages,
 * or hides them at Start when hideOnAwake is set.
 */
using UnityEngine;

public class ObjectHider : TouchObject {
    public bool hideOnAwake;
    public string messageToSwitch;
    public string messageToHide;
    public string messageToUnhide;
    private bool visible = true;

    private void Start() {
        if (this.hideOnAwake) {
            this.visible = false;
            this.SetVisible(this.gameObject, this.visible);
        }
    }

    private void SetVisible(GameObject obj, bool visible) {
        if (obj != null) {
            if (obj.GetComponent<Renderer>() != null)
                obj.GetComponent<Renderer>().enabled = visible;
            for (int index = 0; index < obj.transform.childCount; ++index)
                this.SetVisible(obj.transform.GetChild(index).gameObject, visible);
        }
    }

    protected override void CatchMessage(string message) {
        if (message == null || message.Length <= 0)
            return;
        // The three names are checked in turn, so one message can match several of them. A name
        // shared by messageToHide and messageToUnhide leaves the object visible, and one shared by
        // messageToSwitch and messageToHide always hides it.
        if (message == this.messageToSwitch) {
            this.visible = !this.visible;
            this.SetVisible(this.gameObject, this.visible);
        }
        if (message == this.messageToHide) {
            this.visible = false;
            this.SetVisible(this.gameObject, this.visible);
        }
        if (message != this.messageToUnhide)
            return;
        this.visible = true;
        this.SetVisible(this.gameObject, this.visible);
    }
}
