/*
 * Bridges Unity scripts to Java methods on the running Android activity through JNI. Awake
 * attaches the thread, caches global references to the current activity and to the app's activity
 * class, then requests an ad with position 2. Each Call method looks up a Java method by name and
 * signature and invokes it only when the cached activity is an instance of the cached class.
 * OnDestroy asks the Java side to close the ad and then releases both references, so no Call
 * method may run after it.
 */
using UnityEngine;
using System;

public class StartAd : MonoBehaviour {
	private IntPtr obj_Activity;
	private IntPtr cls_OurAppNameActivityClass;

	void Awake()
	{
		// The thread must be attached to the Java VM before any JNI call below can be made from
		// it.
		AndroidJNI.AttachCurrentThread();
		InitAndroidCall();
		CallAdDisplay(2);
	}

	void InitAndroidCall()
	{
		IntPtr playerClass = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
		IntPtr activityField = AndroidJNI.GetStaticFieldID(playerClass, "currentActivity", "Landroid/app/Activity;");
		// A global reference keeps the activity valid beyond the current JNI frame; it is released
		// in OnDestroy.
		obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(playerClass, activityField));
		cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/flow/FlowTapActivity"));
	}

	public void CallAdDisplay(int pos)
	{
		// The method ID is looked up again on every call, and the signature "(I)V" means one Java
		// int argument and a void return.
		IntPtr method = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartAd", "(I)V");
		// If the running activity is some other class, the call is skipped silently.
		if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass)) {
			jvalue[] args = new jvalue[1];
			args[0].i = pos;
			AndroidJNI.CallVoidMethod(obj_Activity, method, args);
		}
	}

	public void CallAdClose()
	{
		IntPtr method = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "EndAd", "()V");
		if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass)) {
			jvalue[] args = new jvalue[1];
			AndroidJNI.CallVoidMethod(obj_Activity, method, args);
		}
	}

	public void CallMoreActivity()
	{
		IntPtr method = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "gaShowMoreGame", "()V");
		if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass)) {
			jvalue[] args = new jvalue[1];
			AndroidJNI.CallVoidMethod(obj_Activity, method, args);
		}
	}

	public void CallAdSplash()
	{
		IntPtr method = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "adsplashActivty", "()V");
		if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass)) {
			jvalue[] args = new jvalue[1];
			AndroidJNI.CallVoidMethod(obj_Activity, method, args);
		}
	}

	public void CallGameAd()
	{
		IntPtr method = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartGameAd", "()V");
		if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass)) {
			jvalue[] args = new jvalue[1];
			AndroidJNI.CallVoidMethod(obj_Activity, method, args);
		}
	}

	public void CallShareApp()
	{
		IntPtr method = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "ShareApp", "()V");
		if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass)) {
			jvalue[] args = new jvalue[1];
			AndroidJNI.CallVoidMethod(obj_Activity, method, args);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy()
	{
		// This must come before the DeleteGlobalRef calls, because it uses both cached references.
		CallAdClose();
		AndroidJNI.DeleteGlobalRef(obj_Activity);
		AndroidJNI.DeleteGlobalRef(cls_OurAppNameActivityClass);
	}
}
