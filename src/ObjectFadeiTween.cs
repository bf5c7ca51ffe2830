/*
 * When tapped, fades the object to alpha over fadeTime seconds through iTween, then reports
 * completion by sending onFinishMessage to this object.
 */
using UnityEngine;

public class ObjectFadeiTween : TouchObject
{
	public float fadeTime = 1f;
	public float alpha;
	public string onFinishMessage;
	

  protected override void onTapAction()
  {
    // The tween calls onComplete back on this same object.
    iTween.FadeTo(this.gameObject, ObjBase.Hash(new object[]
    {
      "alpha",
      alpha,
      "time",
      fadeTime,
      "easetype",
      "linear",
      "oncompletetarget",
      this.gameObject,
      "oncomplete",
      "onComplete"
    }));
  }

  private void onComplete()
  {
    // Sent on every completion when onFinishMessage is set.
    if (this.onFinishMessage != null && this.onFinishMessage.Length > 0)
      this.SendMessage(this.onFinishMessage);
  }
}
