/*
 * Static wrappers around the Flurry analytics plugin: open starts a session, the level helpers and
 * sendEvent log events at once with string parameters, and bufferEvent queues events for delayed
 * sending. A FLURRY component added to ObjBase.Root on first use drains the queue in Update, one
 * event at a time more than five seconds apart; close sends whatever is still queued immediately,
 * then ends the Android session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using KHD;


public class FLURRY : MonoBehaviour{
	private struct BufferEvent {
		public string eventName;
		public Dictionary<string, string> eventValue;
	}
	
	private static string ios_key = "YOUR_IOS_FLURRY_KEY";
	
	private static string android_key = "YOUR_ANDROID_FLURRY_KEY";
	
	
	private float lastSendTime = -1;

	public static void open() {
		Debug.Log("f-f-f-f-f-f-f-f-f-f-f: Flurry StartSession");
		FlurryAnalytics.Instance.StartSession(ios_key, android_key, false);
	}
	
	public static void levelFailed(int level_index) {
		sendEvent("Fail", level_index.ToString());
	}
	
	public static void levelResult(string levelName, int sinners) {
		Debug.Log("FLURRY.levelComplete: level=" + levelName);
		var dict = new Dictionary<string, string>();
		dict.Add("level", levelName);
		dict.Add("collected", sinners.ToString());
		sendEvent("Quest", dict);
	}
	
	private static string intToStr (int i) {
		// Examples: -3 gives "(-3)", 7 gives "07", 12 gives "12".
		if(i < 0) return "(" + i + ")";
		if(i < 10) return "0" + i;
		else return i.ToString();
	}
	
	
	 public static void sendEvent(string eventName, Dictionary<string, string> dict)
	 {
		KHD.FlurryAnalytics.Instance.LogEventWithParameters(eventName, dict);
	 }

    public static void sendEvent(string eventName, string eventValue)
    {
        // A single value goes under the key "value".
        var dict = new Dictionary<string, string>();
        dict.Add("value", eventValue);
		sendEvent(eventName, dict);
    }

	private static ArrayList bufferEventList;
	private static FLURRY bufferListener;
	
    public static void bufferEvent(string eventName, Dictionary<string, string> dict) {
		// The component is created lazily so that its Update exists to drain the queue.
		if(bufferListener == null) {
			ObjBase.initROOT();
			bufferListener = ObjBase.Root.AddComponent<FLURRY>();
		}
		if(bufferEventList == null) {
			bufferEventList = new ArrayList();
		}
		var newEvent = new BufferEvent();
		newEvent.eventName = eventName;
		newEvent.eventValue = dict;
		bufferEventList.Add(newEvent);
	}
    public static void bufferEvent(string eventName, string eventValue) {
		var dict = new Dictionary<string, string>();
        dict.Add("value", eventValue);
		bufferEvent(eventName, dict);
	}


	private static void sendBufferEvents() {
		if(bufferEventList != null) {
			for(int i = 0; i < bufferEventList.Count; i++) {
				var bufferEvent = ((BufferEvent)bufferEventList[i]);
				sendEvent(bufferEvent.eventName, bufferEvent.eventValue);
			}
			bufferEventList.Clear();
		}
		bufferEventList = null;
	}
	
	void Update () {
		
		if(bufferEventList == null || bufferEventList.Count <= 0) {
			return;
		} 
		if(lastSendTime < 0) {
			lastSendTime = Time.time;
		}
		// Example: three events queued at time 10 go out shortly after 15, 20 and 25, since the
		// first call only stamps the clock.
		if(Time.time - lastSendTime > 5) {
			if(bufferEventList[0] != null) {
				var bufferEvent = ((BufferEvent)bufferEventList[0]);
				sendEvent(bufferEvent.eventName, bufferEvent.eventValue);
			}
			bufferEventList.RemoveAt(0);
			if(bufferEventList.Count < 1) {
				// Dropping the empty list and resetting the clock makes the next queued event wait
				// a full five seconds again.
				bufferEventList = null;
				lastSendTime = -1;
			} else {
				lastSendTime = Time.time;
			}
			
		}
		
	}

    public static void close() {
		sendBufferEvents();
		KHD.FlurryAnalyticsAndroid.OnEndSession();
    }
}
