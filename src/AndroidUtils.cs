/*
 * Holds static flags and identifiers read across the game, plus two helpers that report device
 * conditions from a fixed value or the operating system string.
 */
using UnityEngine;
using System;

using System.Timers;

using Supersonic;

public static class AndroidUtils
{
	public static bool isAmazonBuild = false;
	public static bool fromLBorAchievements = false;
	public static bool fbInitForLowSpecKindle = false;
	public static bool getLowSpecKindle()
	{
		return false;
	}
	
	public static string licenseKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	public static string bundleid = "com.valterix.wbjs";
	public static bool fromBoot = true;
	
    public static bool isKitKat()
    {
		// True only when the OS string contains "OS 5." and the build is not an Amazon one.
		if(SystemInfo.operatingSystem.Contains("OS 5.") && !AndroidUtils.isAmazonBuild){	
			return true;
		}else{
			return false;
		}
    }
}
