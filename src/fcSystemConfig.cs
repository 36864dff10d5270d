/*
 * Applies process-wide HTTP connection, screen orientation, quality and background-run settings at
 * startup, and toggles whether the screen may sleep.
 */
using System.Net;

using UnityEngine;

public static class fcSystemConfig
{
    /// <summary>
    /// Doc: https://msdn.microsoft.com/en-us/library/system.net.servicepoint.sendcontinue(v=vs.71).aspx
    /// </summary>
    public static void Init()
    {
        // Request bodies are sent at once instead of waiting for the server's 100-Continue reply.
        ServicePointManager.Expect100Continue = false;
        ServicePointManager.UseNagleAlgorithm = true;
        ServicePointManager.DefaultConnectionLimit = 20;
        ServicePointManager.MaxServicePointIdleTime = 100000;
        
        // 스크린 방향 초기화
        fcUtil.ScreenRotation();

        QualitySettings.SetQualityLevel(0);

        Shader.globalMaximumLOD = 300;
        Application.runInBackground = true;
    }

    public static void UseNeverSleep(bool use)
    {
        Screen.sleepTimeout = use ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
    }
}
