/*
 * Wraps one achievement held on the Android side: the constructor builds a Java object from the
 * given index, and every getter forwards to the Java method of matching name. The static loaders
 * instead register their callback with HSPCallbackHandler and hand the resulting handle to a Java
 * static method, so the reply can be matched back by that handle. Dispose frees both the
 * bridge-side index and the Java reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EVDANO.Hsp;

public class HSPAchievement : IDisposable
{
    private int _index;
    private AndroidJavaObject jo;

    public HSPAchievement(int index)
    {
        _index = index;
        // The Java wrapper is built from the index alone; the C# side keeps the same index so
        // Dispose can release it through the bridge.
        jo = new AndroidJavaObject("com.evlerel.hsp.deprecated.HspAchievement", _index);
    }

    public void Dispose()
    {
        HspNativeBridge.ReleaseObject(_index);
        jo.Dispose();
    }

    // Public Method

    public string GetAchievementID()
    {
        return jo.Call<string>("getAchievementID");
    }

    public string GetTitle()
    {
        return jo.Call<string>("getTitle");
    }

    public string GetDetail()
    {
        return jo.Call<string>("getDetail");
    }

    public int GetScore()
    {
        return jo.Call<int>("getScore");
    }

    public string GetAchievedIconURL()
    {
        return jo.Call<string>("getAchievedIconURL");
    }

    public string GetUnachievedIconURL()
    {
        return jo.Call<string>("getUnachievedIconURL");
    }

    public bool IsAchieved()
    {
        return jo.Call<bool>("isAchieved");
    }

    // Public Static Method List

    public static void LoadAchievements(int gameNo, long memberNo, HSPLoadAchievementsCB callback)
    {
        // A null callback yields handle -1, which is still passed on to Java.
        int handle = HSPCallbackHandler.RegisterCallback(callback);
        // The using block disposes the Java class reference right after the single static call.
        using(AndroidJavaClass clazz = new AndroidJavaClass("com.evlerel.hsp.deprecated.HspAchievement"))
        {
            clazz.CallStatic("hspLoadAchievements", gameNo, memberNo, handle);
        }
    }

    public static void LoadAchievedInfo(int gameNo, long memberNo, HSPLoadAchievedInfoCB callback)
    {
        int handle = HSPCallbackHandler.RegisterCallback(callback);
        using(AndroidJavaClass clazz = new AndroidJavaClass("com.evlerel.hsp.deprecated.HspAchievement"))
        {
            clazz.CallStatic("hspLoadAchievedInfo", gameNo, memberNo, handle);
        }
    }

    public static void ReportAchievement(string achievementId, HSPReportAchievementCB callback)
    {
        // Only the achievement ID and the handle are sent, with no game or member number, unlike
        // the two loaders.
        int handle = HSPCallbackHandler.RegisterCallback(callback);
        using(AndroidJavaClass clazz = new AndroidJavaClass("com.evlerel.hsp.deprecated.HspAchievement"))
        {
            clazz.CallStatic("hspReportAchievement", achievementId, handle);
        }
    }

    // interface List

    public interface HSPLoadAchievementsCB
    {
        void OnAchievementsLoad(List<HSPAchievement> achievements, int totalScore, int totalCount, int totalAchievedScore, int totalAchievedCount, HSPResult result);
    }

    public interface HSPLoadAchievedInfoCB
    {
        void OnAchievedInfoLoad(int totalAchievedScore, int totalAchievedCount, HSPResult result);
    }

    public interface HSPReportAchievementCB
    {
        void OnAchievementReport(HSPResult result);
    }
}
