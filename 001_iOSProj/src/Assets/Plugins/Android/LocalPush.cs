/*
 * Schedules and cancels local notifications through a Java class reached over Unity's Android
 * bridge. Both methods create one shared AndroidJavaObject on their first call, so either may be
 * called first.
 */
using UnityEngine;

public class LocalPush : MonoBehaviour
{

	/// <summary>
	/// Passed to Java as its int value, so member order matters: USE_ALL is 0 and NOT_AT_ALL is 7.
	/// </summary>
	public enum EFFECT_TYPE
	{
		USE_ALL,
		LIGHT,
		VIBRATE,
		SOUND,
		LIGHT_VIBRATE,
		LIGHT_SOUND,
		VIBRATE_SOUND,
		NOT_AT_ALL,
	}

	private static AndroidJavaObject _nativeObj;
	private static string _packageName = "com.jaltavo.lib.localpush.LocalPushLib";

	/******************************************/
	/*********** NATIVE API FUNCTION ***********/
	public static void setAlarm(string name, string title, string content,int secondsFromNow = 0, bool isLargeIconOn = false, EFFECT_TYPE effectType=EFFECT_TYPE.USE_ALL){
        if(_nativeObj == null){
	    	_nativeObj = new AndroidJavaObject(_packageName);
		}

		// A large icon passes all six arguments. Otherwise a nonzero delay passes five, and zero
		// passes four. For example, false with 10 seconds makes the five-argument call.
		if(isLargeIconOn){
			_nativeObj.CallStatic("setAlarm",name,title,content,secondsFromNow,true,(int)effectType);
		}else if(secondsFromNow != 0){
			_nativeObj.CallStatic("setAlarm",name,title,content,secondsFromNow,(int)effectType);
		}else if(isLargeIconOn == false && secondsFromNow == 0){
			_nativeObj.CallStatic("setAlarm",name,title,content,(int)effectType);
		}
		
	}

	public static void cancelAlarm(){ 
        if(_nativeObj == null){
        	_nativeObj = new AndroidJavaObject(_packageName);
		}

        _nativeObj.CallStatic("cancelAlarm");
	}
}
