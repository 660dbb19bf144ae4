/*
 * Schedules local notifications through the current Android activity: Init caches the activity
 * taken from UnityPlayer and must run before RegisterNotification, which takes a delay in
 * milliseconds from now and, when the target time falls before the configured start hour, pushes
 * it forward to that hour.
 */
using UnityEngine;
using System;

public class NotificationMng : MonoBehaviour {
	
	private static AndroidJavaObject _activity;
	private static AndroidJavaClass jc;
	private static NotificationMng instance;
	
	public static NotificationMng GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType(typeof(NotificationMng)) as NotificationMng;
			if (!instance)
				Debug.LogError("There needs to be one active NotificationMng script on a GameObject in your scene.");
		}
		return instance;
	}

	public void Init()
	{
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public void RegisterNotification(string ticker, string title, string message, long time)
	{
		Util.CustomLog("RegisterNotification > ticker:" + ticker + "\n title:" + title +
			"\n message:" + message + "\n time:" + time);
			int iNoticePushBeginHour = GlobalConfig.getInt("notice_push_begin_hour");
			DateTime cur = DateTime.Now;
				cur = cur.AddMilliseconds(time);

			// Example: start hour 9, target 06:30 today; noticeStart is 09:00 the same day, so 2.5
			// hours (9,000,000 ms) are added to time.
			if (cur.Hour < iNoticePushBeginHour)
			{
				DateTime noticeStart = new DateTime(cur.Year, cur.Month, cur.Day, iNoticePushBeginHour, 0, 0);
				time += (long)(noticeStart - cur).TotalMilliseconds;
			}
			
		_activity.Call("RegisterNotification", ticker, title, message, time);
	}
}
