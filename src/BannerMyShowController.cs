/*
 * Shows one house ad as a full-screen movie with its picture on a RawImage, then reports whether
 * the user followed the ad link. Show creates the controller from the "BannerMyShow" resource on
 * demand; GoTo reports true and Close reports false, and both destroy the controller.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class BannerMyShowController : MonoBehaviour {

	static BannerMyShowController Instance;

	public RawImage image;

	RecordAdsData ads;
	Texture adsTexture;

	Action<bool> onComplete;

	public static void Show(RecordAdsData ads, Texture adsTexture, Action<bool> onComplete)
	{
		// Hide destroys the object, and a destroyed Unity object compares equal to null, so a
		// showing after a finished one instantiates a fresh copy.
		if (Instance == null) {
			Instance = (GameObject.Instantiate (Resources.Load ("BannerMyShow")) as GameObject).GetComponent<BannerMyShowController> ();
		}

		if (Instance != null) {
			Instance.Play (ads, adsTexture, onComplete);
		} else {
			// If the resource yields no controller, the caller is told the ad was not clicked.
			if (onComplete != null)
				onComplete (false);
		}

	}

	void Play(RecordAdsData ads, Texture adsTexture, Action<bool> onComplete)
	{
		this.ads = ads;
		this.adsTexture = adsTexture;

		this.onComplete = onComplete;

		// Without a preloaded picture it is downloaded first; if that download fails the showing
		// ends through Close, reporting no click.
		if (adsTexture == null) {
			StartCoroutine (IEPlayPrepare (ads));
		} else {
			ShowAds (ads.video_url, adsTexture);
		}
	}

	IEnumerator IEPlayPrepare(RecordAdsData ads)
	{
		WWW www = new WWW (ads.pic_url);
		yield return www;

		adsTexture = www.error == null ? www.texture : null;
		if (adsTexture != null) {
			ShowAds (ads.video_url, adsTexture);
		} else {
			Close ();
		}

	}

	void ShowAds(string video_url, Texture image_tex)
	{
		Handheld.PlayFullScreenMovie (video_url, Color.white, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);

		if (image != null) {
			image.texture = image_tex;
		}
	}

	public void GoTo()
	{
		if (ads != null)
			Application.OpenURL (ads.goto_url_android);
		
		if (onComplete != null)
			onComplete (true);

		Hide ();

	}

	public void Close()
	{
		if (onComplete != null)
			onComplete (false);

		Hide ();
	}

	void Hide()
	{
		Destroy (gameObject);
	}
}
