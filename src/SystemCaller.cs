/*
 * Bridges Unity to the Android activity. The constructor looks up UnityPlayer's currentActivity
 * and several Java classes, and each method calls a named method on the activity. Any exception is
 * swallowed, so off Android every call is silent. Query methods then return their defaults: 1 for
 * QuitGameCtr, and 0 for IsAdvCallBack, ShowKFBtn and IsAdvTableScreen. ShowQuitPanel simply
 * forwards to AndroidExit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SystemCaller : SingletonNoMono<SystemCaller>
{
    
    AndroidJavaClass mJavaClass;
    AndroidJavaObject mJavaObject;
    AndroidJavaClass mOrderListClass;
    AndroidJavaClass mUmengClass;
    AndroidJavaClass mTelephoneClass;
    public SystemCaller()
    {
        try
        { 
            // Each lookup can throw when not running on Android; the empty catch leaves the rest
            // null, and every later call catches what that makes it throw.
            mJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mJavaObject = mJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            mOrderListClass = new AndroidJavaClass("com.Unity.Purchase.OrderItemMap");
            mUmengClass = new AndroidJavaClass("com.Funny.UMeng_SDK");
            mTelephoneClass = new AndroidJavaClass("com.Funny.TelephoneUtils");

        }
        catch
        {
        }
    }
   
    public void ShowQuitPanel()
    {
        AndroidExit();
    }
    public void AndroidExit()
    {
        try
        {
            mJavaObject.Call("QuitGame");
        }
        catch
        {
        }
    }
    void OnQuitConfirm(GameObject go)
    {
        Application.Quit();
    }

    public int QuitGameCtr()
    {
        // Defaults to 1 when the Java call fails or the activity was never found.
        int result = 1;
        try
        {
            result = mJavaObject.Call<int>("QuitGameCtr");
        }
        catch
        {
        }
        return result;
    }
    public void QuitGame()
    {
        try
        {
            mJavaObject.Call("QuitGame");
        }
        catch
        {
        }
    }
    public int IsAdvCallBack()
    {
        int result = 0;
        try
        {
            result = mJavaObject.Call<int>("IsAdvCallBack");
        }
        catch
        {
        }
        return result;
    }
    public void ShowADPanel(string str)
    {
        try
        {
            mJavaObject.Call("ShowADPanel", str);

        }
        catch
        {
        }
    }
    public int ShowKFBtn()
    {
        // CustomerService polls this every frame: 0 hides its button, 1 shows it.
        int result = 0;
        try
        {
            result = mJavaObject.Call<int>("ShowKFBtn");
        }
        catch
        {
        }
        return result;
    }
    public int IsAdvTableScreen()
    {
        int result = 0;
        try
        {
            result = mJavaObject.Call<int>("IsAdvTableScreen");
        }
        catch
        {
        }
        return result;
    }
    public void ShowADTableScreen(string str)
    {
        try
        {
            mJavaObject.Call("ShowADTableScreen", str);
          
        }
        catch
        {
        }
    }
    public void VIBRATE()
    {
        try
        {
            mJavaObject.Call("Shake");
        }
        catch (Exception)
        {
        }
    }
}
