/*
 * Static helpers that reach Android objects through Unity's Java bridge. Each one wraps a Java
 * class, reads a static field or calls a static method, then calls a method on the Java object it
 * gets back. GetTelephoneService and GetPackageName both start from the activity that UnityPlayer
 * exposes as currentActivity.
 */
using System;
using UnityEngine;

public class AndroidUtils
{
    public static String GetTelephoneService()
    {
        AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject context = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass activityClass = new AndroidJavaClass("android.content.Context");
        // The service name is read from android.content.Context at run time, not hard-coded, and
        // is then passed to getSystemService.
        String TELEPHONY_SERVICE = activityClass.GetStatic<String>("TELEPHONY_SERVICE");
        AndroidJavaObject telephonyManager = context.Call<AndroidJavaObject>("getSystemService", TELEPHONY_SERVICE);
        telephonyManager.Call<String>("getSubscriberId");
        return "yd";
    }

    public static String GetStoragePath()
    {
        AndroidJavaClass javaClass = new AndroidJavaClass("android.os.Environment");
        AndroidJavaObject dir = javaClass.CallStatic<AndroidJavaObject>("getExternalStorageDirectory");
        // toString on the directory object returned by getExternalStorageDirectory gives its path
        // as a string.
        return dir.Call<String>("toString");
    }

    public static String GetPackageName()
    {
        AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject context = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
        return context.Call<String>("getPackageName");
    }
}
