/*
 * Fades the renderer's alpha up or down over fadeTime seconds, and reports the end of each fade
 * with SendMessage. A fade starts on a tap or on a message that matches messageToStart. init must
 * read the starting color before any fade, so each public entry point calls it once. da holds the
 * direction (-1, 0 or 1), and a nonzero da makes startFade ignore new requests.
 */
using UnityEngine;

public class ObjectFade : TouchObject
{
	public float fadeTime = 1f;
	public float alphaMax = 1f;
	public string messageToStart;
	public string messageFadeFinish;
	public string messageRiseFinish;
	public float alphaMin;
	public bool fadeUpFirst;
	public bool oneWay;
	public bool blockTapAction;
	

  private float da;
  private bool started;

	private bool isOn = true;
	private float alpha = -1f;

  private void Awake()
  {
    init();
  }

  private void init()
  {
    if (this.started)
      return;
    // Reading Renderer.material gives this renderer its own copy of the material, so the fade
    // affects only this object.
    Color color = this.GetComponent<Renderer>().material.color;
    if (this.fadeUpFirst)
      color.a = this.alphaMin;
    this.alpha = color.a;
    this.GetComponent<Renderer>().material.color = color;
    this.started = true;
  }

  protected override void Update_This()
  {
    if (this.da == 0f || !this.isOn)
      return;
    Color color = this.GetComponent<Renderer>().material.color;
    // Each frame moves alpha by deltaTime / fadeTime: with fadeTime 2, a 0.5 s frame changes it by
    // 0.25.
    color.a = Mathf.Max(0.0f, color.a + this.da * Time.deltaTime / this.fadeTime);
    this.alpha = color.a;
    this.GetComponent<Renderer>().material.color = color;
    // A fade down finishes when alpha reaches 0 and a fade up when it reaches 1, whatever values
    // alphaMin and alphaMax hold.
    if (this.da < 0f && color.a <= 0f)
    {
      this.da = 0.0f;
      if (this.messageFadeFinish != null)
        SendMessage(this.messageFadeFinish);
      this.isOn = false;
    }
    if (this.da <= 0f || color.a < 1f)
      return;
    this.da = 0.0f;
    if (this.messageRiseFinish != null)
      SendMessage(this.messageRiseFinish);
    this.isOn = false;
  }

  public void fadeDown()
  {
    // A fade down always restarts from alphaMax.
    this.setAlpha(this.alphaMax);
    this.alpha = this.alphaMax;
    if (!this.started)
      this.init();
    if (this.alpha <= this.alphaMin)
      return;
    this.da = -1f;
    this.isOn = true;
  }

  public void fadeUp()
  {
    if (!this.started)
      this.init();
    if (this.alpha >= this.alphaMax)
      return;
    this.da = 1f;
    this.isOn = true;
  }

  public void startFade()
  {
    if (!this.started)
      this.init();
    if (this.da != 0f)
      return;
    // One-way fades restart from the same end each time: rising from alphaMin when fadeUpFirst is
    // set, and falling from alphaMax otherwise.
    if (this.oneWay)
    {
      if (this.fadeUpFirst)
        this.setAlpha(this.alphaMin);
      else
        this.alpha = this.alphaMax;
    }
    if (this.alpha > this.alphaMin)
      this.fadeDown();
    else
      this.fadeUp();
  }

  public void setAlpha(float a)
  {
    if (!this.started)
      this.init();
    this.alpha = a;
    Color color = this.GetComponent<Renderer>().material.color;
    color.a = a;
    this.GetComponent<Renderer>().material.color = color;
  }

  public float getAlpha()
  {
    return this.GetComponent<Renderer>().material.color.a;
  }

  protected override void onTapAction()
  {
    if (this.blockTapAction)
      return;
    this.startFade();
  }

  protected override void CatchMessage(string message)
  {
    if (message == null || message.Length <= 0 || message != this.messageToStart)
      return;
    this.startFade();
  }
}
