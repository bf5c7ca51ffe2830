/*
 * Keeps an orthographic camera sized to a 1024 by 768 target layout, rechecking every frame so
 * screen size changes take effect.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
class Camera2D : MonoBehaviour
{

	public static int targetWidth = 1024;

	public static int targetHeight = 768;

	void Awake()
	{
		GetComponent<Camera>().orthographic = true;
		SetUniform();
	}

	void Update()
	{
		SetUniform();
	}


	private float getTargetScreenWidth()
	{
		return targetWidth;
	}

	private float getTargetScreenHeight()
	{
		return targetHeight;
	}


	private void SetUniform()
	{
		float rsize = getViewSize();

		// Assigns only when the size changed.
		if(rsize!=GetComponent<Camera>().orthographicSize)
			GetComponent<Camera>().orthographicSize = rsize;
	}

	public float getViewSize()
	{
		float screenRadio = (float)Screen.width / Screen.height; 
		float targetRadio = getTargetScreenWidth() / getTargetScreenHeight();

		// Narrower than 4:3, for example 3:4 portrait (0.75 < 1.33), the size stays half the
		// larger target side, 512.
		float size = Mathf.Max (getTargetScreenHeight (), getTargetScreenWidth ()) / 2.0f;

		if (screenRadio >= targetRadio) {
			// For wider screens, the size is fitted to the height, which is 384 at 4:3, 16:9 or any
			// wider ratio.
			size = 0.5f * targetHeight;
		}

		return size;
	}
}
