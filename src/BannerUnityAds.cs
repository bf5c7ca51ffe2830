/*
 * Ad source named "UnityAds" that never offers a rewarded video and does nothing when asked to
 * show one.
 */
using System;
using UnityEngine.Events;
using UnityEngine;


public class BannerUnityAds : BANNER {

	Action<int> onShowComplete;

	public override string Name {
		get {
			return "UnityAds";
		}
	}

	public override bool hasRewardedVideo ()
	{
		return  false;
	}

	public override void showRewardedVideo (System.Action<int> onComplete)
	{
	}


}
