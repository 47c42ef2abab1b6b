/*
 * Runs a Unity scene's in-game HUD and level-end screen, and calls into Android through JNI for
 * ads and a rating dialog. Awake caches global JNI references to the current activity and to an
 * app-specific activity class. Each ad or rate wrapper checks that the activity is an instance of
 * that class before it calls a Java method by name and signature. Start finds every UI object by
 * name, hides it, and starts a chain of iTween animations in which each tween's oncomplete names
 * the next method here, so the HUD pieces appear one after another. GameOver fades the HUD out and
 * runs a second chain that builds the result panel, stars and buttons. Level and save data go
 * through the ManData component tagged "data", and gameplay actions go to the TouchControl tagged
 * "Touch".
 */
using UnityEngine;

public class UIControl : MonoBehaviour 
{
//for android
	private System.IntPtr obj_Activity;
	/// <summary>
	/// Global JNI reference to the app's activity class; used both to look up method IDs and as the
	/// type check before each call.
	/// </summary>
	private System.IntPtr cls_OurAppNameActivityClass;

	void Awake()
	{
		// The JNI calls below run on the thread that calls Awake, so that thread is attached to
		// the Java VM first. InitAndroidCall must come before CallAdDisplay, because the call
		// relies on the two cached references.
		AndroidJNI.AttachCurrentThread();
		InitAndroidCall ();	
		
		// Shows the ad with position argument 1 as soon as the component wakes; the same argument
		// is used again when leaving the result screen for play.
		CallAdDisplay(1);
	}

	private void InitAndroidCall ()
	{
		// Finds the player class and reads its static currentActivity field through a field ID
		// that carries the JNI type descriptor for android.app.Activity.
		System.IntPtr cls_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");		
		System.IntPtr fieldID_activity = AndroidJNI.GetStaticFieldID(cls_UnityPlayer, "currentActivity","Landroid/app/Activity;");
		// FindClass and GetStaticObjectField return local references, which JNI does not keep
		// valid beyond the current frame. NewGlobalRef keeps the activity and the class usable in
		// later calls until OnDestroy deletes them.
		obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(cls_UnityPlayer, fieldID_activity));

		// find your own
		cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/flow/FlowTapActivity"));
	}	
	
	
	public void CallGameAd()
	{
		// "()V" is the JNI signature of a method with no arguments that returns void. The method
		// ID is looked up again on every call rather than cached.
		System.IntPtr methodID_func = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartGameAd", "()V");
		
		// The Java method is invoked only when the cached activity is an instance of the cached
		// class; otherwise the call is skipped with no error.
		if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
		{
			jvalue[] jv = new jvalue[1];
			AndroidJNI.CallVoidMethod(obj_Activity, methodID_func, jv);
		}
	}
	
	private void CallAdDisplay(int pos)
	{
		// "(I)V" takes one int, which is packed into the jvalue's int slot. Callers pass 1 on the
		// play screen and 2 on the result screen.
		System.IntPtr methodID_func = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartAd", "(I)V");
		
		if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
		{
			jvalue[] jv = new jvalue[1];
			jv[0].i = pos;
			AndroidJNI.CallVoidMethod(obj_Activity, methodID_func, jv);
		}
	}
	
	public bool ShowRateDlg()
	{
		
		bool retVal = false;
		// "(I)Z" takes one int and returns a Java boolean, which AndroidJNI hands back as a C#
		// bool. The argument is the fixed value 10000.
		System.IntPtr methodID_func = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartRateDlg", "(I)Z");
		
		// When the type check fails, nothing is called and the method returns false.
		if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
		{
			jvalue[] jv = new jvalue[1];
			jv[0].i = 10000;
			retVal = AndroidJNI.CallBooleanMethod(obj_Activity, methodID_func, jv) ;
		}
		return retVal;
	}
	
	
	private void CallAdClose()
	{
		// Callers run this before CallAdDisplay, so the current ad is ended before the next one is
		// started.
		System.IntPtr methodID_func = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "EndAd", "()V");
		
		if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
		{
			jvalue[] jv = new jvalue[1];
			AndroidJNI.CallVoidMethod(obj_Activity, methodID_func, jv);
		}
	}
	
	/// <summary>
	/// UI objects found by name in Start. GameObject.Find only returns active objects, so each of
	/// these must be active in the scene when Start runs. Start then hides them, and these fields
	/// are the only handles kept afterwards.
	/// </summary>
	GameObject panel;
	GameObject best;
	GameObject Bnum1;
	GameObject Bnum2;
	GameObject LScrew;
	GameObject MScrew;
	GameObject MScrew1;
	GameObject RScrew;
	GameObject Move;
	GameObject Mnum1;
	GameObject Mnum2;
	GameObject Guan;
	GameObject Gh1;
	GameObject Gh2;
	GameObject GLevelP;
	GameObject LevelN;
		GameObject Lnum1;
		GameObject Lnum2;
	GameObject GridGuan;
	GameObject PanelHL;
	GameObject BackBut;
	GameObject ReplayBut;
	GameObject MenuBut;
	GameObject TapContinue;
	//full
	GameObject full;
	GameObject Fnum1;
	GameObject Fnum2;
	GameObject Fnum3;
	GameObject FPercent;
	//overpanel
	GameObject OverPanel;
	GameObject OverResult;
	GameObject OverMenu;
	GameObject OverNext;
	GameObject OverReplay;
	GameObject Star1;
	GameObject Star2;
	GameObject Star3;
	GameObject OverBg;	
	GameObject OverGross;	
	GameObject PanelTop;	
	GameObject GreenLeft;	
	GameObject GreenRight;	
	GameObject GreenBottom;	
	//rate
	GameObject RateObj;
	GameObject LaterBut;
	GameObject RateBut;
	
	GameObject HelpBg;
	GameObject HelpFinger;
	
	/// <summary>
	/// Shared level and save data, taken from the object tagged "data" in Start. Methods that run
	/// after Start use it without a null check.
	/// </summary>
	ManData MD = null;
	/// <summary>
	/// Result from the last GameOver call: zero or less means the level failed, and 1 to 3 select
	/// the result text and star count. RateOver and the result-screen callbacks read it after
	/// GameOver has returned.
	/// </summary>
	int GameResult;
	
	// Use this for initialization
	void Start () 
	{
		// FindGameObjectWithTag returns null when no object has the tag, and the next line would
		// then throw.
		GameObject tobj = GameObject.FindGameObjectWithTag("data");
		MD = (ManData)tobj.GetComponent(typeof(ManData));
		
		BackBut = GameObject.Find("BackBut");
		
		// On the first level of the first set (both indices 0) the back button gets its "down"
		// sprite and layer 0. Otherwise it gets the "up" sprite and layer 28, but only if it does
		// not already show that sprite; when the sprite already matches, the layer is left as it
		// was.
		if(MD.GetCurrentMan() == 0 && MD.GetCurrentLevel() == 0)
		{
			exSprite t = (exSprite)BackBut.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("UI_btn_back_down"), false);
			BackBut.layer = 0;
		}
		else
		{
			exSprite t = (exSprite)BackBut.GetComponent(typeof(exSprite));
			int index = t.atlas.GetIndexByName("UI_btn_back_up");
			if(index != t.index)
			{
				t.SetSprite(t.atlas, index, false);
				BackBut.layer = 28;
			}
		}
		
		// MoveFrom places the button 200 units to the left and slides it back to its place over
		// one second. The menu button comes in from 200 units to the right, and the replay button
		// scales up from 0.2.
		iTween.MoveFrom(BackBut, iTween.Hash("position", new Vector3(BackBut.transform.position.x - 200, BackBut.transform.position.y, 
			BackBut.transform.position.z), "time", 1f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		
		MenuBut = GameObject.Find("MenuBut");
		iTween.MoveFrom(MenuBut, iTween.Hash("position", new Vector3(MenuBut.transform.position.x + 200, MenuBut.transform.position.y, 
			MenuBut.transform.position.z), "time", 1f,  "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		
		ReplayBut = GameObject.Find("ReplayBut");
		iTween.ScaleFrom(ReplayBut, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1), "time", 1f, 
						"easetype", iTween.EaseType.easeOutExpo, "delay", 0));

		// From here on, each object is hidden until its step in the intro animation chain turns it
		// on.
		panel = GameObject.Find("Panel");		
		best = GameObject.Find("best");		
		best.active = false;
		Bnum1 = GameObject.Find("Bnum1");		
		Bnum1.active = false;
		Bnum2 = GameObject.Find("Bnum2");		
		Bnum2.active = false;
		LScrew = GameObject.Find("Lscrew");
		LScrew.active = false;
		MScrew = GameObject.Find("Mscrew");
		MScrew.active = false;
		MScrew1 = GameObject.Find("Mscrew1");
		MScrew1.active = false;
		RScrew = GameObject.Find("Rscrew");
		RScrew.active = false;
		Move = GameObject.Find("move");
		Move.active = false;
		Mnum1 = GameObject.Find("Mnum1");
		Mnum1.active = false;
		Mnum2 = GameObject.Find("Mnum2");
		Mnum2.active = false;
		TapContinue = GameObject.Find("TapContinue");
		TapContinue.active = false;

		Guan = GameObject.Find("Guan");
		Guan.active = false;
		Gh1 = GameObject.Find("Gh1");
		Gh1.active = false;
		Gh2 = GameObject.Find("Gh2");
		Gh2.active = false;

		GLevelP = GameObject.Find("GLevelP");
		GLevelP.active = false;		
		LevelN = GameObject.Find("LevelN");
		LevelN.active = false;
			Lnum1 = GameObject.Find("Lnum1");
			Lnum1.active = false;
			Lnum2 = GameObject.Find("Lnum2");
			Lnum2.active = false;
		GridGuan = GameObject.Find("GridGuan");
		GridGuan.active = false;
		PanelHL = GameObject.Find("PanelHL");
		PanelHL.active = false;
		//full
		full = GameObject.Find("full");
		full.active = false;
		Fnum1 = GameObject.Find("Fnum1");
		Fnum1.active = false;
		Fnum2 = GameObject.Find("Fnum2");
		Fnum2.active = false;
		Fnum3 = GameObject.Find("Fnum3");
		Fnum3.active = false;
		FPercent = GameObject.Find("FPercent");
		FPercent.active = false;

		//over panel
		OverPanel = GameObject.Find("OverPanel");
		OverPanel.active = false;
		OverResult = GameObject.Find("OverResult");
		OverResult.active = false;
		OverMenu = GameObject.Find("OverMenu");
		OverMenu.active = false;
		OverNext = GameObject.Find("OverNext");
		OverNext.active = false;
		OverReplay = GameObject.Find("OverReplay");
		OverReplay.active = false;
		Star1 = GameObject.Find("Star1");
		Star1.active = false;
		Star2 = GameObject.Find("Star2");
		Star2.active = false;
		Star3 = GameObject.Find("Star3");
		Star3.active = false;
		OverBg = GameObject.Find("OverBg");
		OverBg.active = false;
		OverGross = GameObject.Find("OverGross");
		OverGross.active = false;
		PanelTop = GameObject.Find("PanelTop");
		PanelTop.active = false;
		GreenLeft = GameObject.Find("GreenLeft");
		GreenLeft.active = false;
		GreenRight = GameObject.Find("GreenRight");
		GreenRight.active = false;
		GreenBottom = GameObject.Find("GreenBottom");
		GreenBottom.active = false;

		//rate
		RateObj = GameObject.Find("RateObj");
		RateObj.active = false;		
		LaterBut = GameObject.Find("LaterBut");		
		LaterBut.active = false;
		RateBut = GameObject.Find("RateBut");		
		RateBut.active = false;

		HelpBg = GameObject.Find("HelpBg");
		HelpBg.active = false;
		HelpFinger = GameObject.Find("HelpFinger");
		HelpFinger.active = false;
		// The panel starts at half scale and grows to full scale in 0.2 s. Its oncomplete,
		// OnPanelComplete, starts the chain that reveals the screws, gauge, counts and level
		// number in turn. iTween sends the oncomplete name as a message to the oncompletetarget,
		// so renaming any method in the chain breaks it without a compile error.
		panel.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		iTween.ScaleTo(panel, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo, 
													"delay", 0, "oncompletetarget", gameObject, "oncomplete", "OnPanelComplete"));

	}
	

	public void MenuReplay()
	{
		// Acts only once the replay button's x scale has reached 1.0, which is after its scale-in
		// tween ends, so taps during the animation are ignored. It also requires TouchControl's
		// game state to be 0.
		if(ReplayBut.transform.localScale.x >= 1.0f)
		{
			GameObject tobj = GameObject.FindGameObjectWithTag("Touch");
			TouchControl TC = (TouchControl)tobj.GetComponent(typeof(TouchControl));
			if(TC.GetGameState() == 0)
			{
				TC.MenuReplay();
				// DispearMenu hides the HUD and restores its alpha at once. DisplayMenu then
				// replays the whole intro chain, starting from the panel.
				DispearMenu();
				DisplayMenu();
			}			
		}
	}
	public void PreLevel()
	{
		// The previous-level action is accepted only when the first level digit is active and
		// fully scaled in. That means the intro chain has already reached OnLevepConplete.
		if(Lnum1.active)
		{
			if(Lnum1.transform.localScale.x >= 1.0f)
			{
				GameObject tobj = GameObject.FindGameObjectWithTag("Touch");
				TouchControl TC = (TouchControl)tobj.GetComponent(typeof(TouchControl));
				if(TC.GetGameState() == 0)
				{
					TC.PreLevel();
					DispearMenu();
					DisplayMenu();
				}			
			}
		}
	}
	public void Next()
	{
		GameObject tobj = GameObject.FindGameObjectWithTag("Touch");
		TouchControl TC = (TouchControl)tobj.GetComponent(typeof(TouchControl));
		// The screen changes only when TouchControl.Next returns zero or more; a negative value
		// leaves everything as it is.
		int retval = TC.Next();
		if(retval >= 0)
		{
			// Order on advance: start a game ad, tear down the result screen, rebuild the HUD,
			// then end the result-screen ad and show the play-screen ad with position 1.
			CallGameAd();
			DispearOver();
			DisplayMenu();
			CallAdClose();
			CallAdDisplay(1);
		}
	}
	
	public void Replay()
	{
		// Uses the same scale check as MenuReplay, here on the result screen's replay button, so
		// it works only after that button's one-second scale-in.
		if(OverReplay.transform.localScale.x >= 1.0f)
		{
			GameObject tobj = GameObject.FindGameObjectWithTag("Touch");
			TouchControl TC = (TouchControl)tobj.GetComponent(typeof(TouchControl));
			TC.Replay();
			DispearOver();
			DisplayMenu();
			CallAdClose();
			CallAdDisplay(1);
		}
	}
	
	/// <summary>
	/// Hides every result-screen object. The GreenBottom blink loop in BottomShan stops at its next
	/// step because it checks GreenBottom.active.
	/// </summary>
	void DispearOver()
	{
		OverPanel.active = false;
		OverMenu.active = false;
		OverNext.active = false;
		OverReplay.active = false;
		OverResult.active = false;
		Star1.active = false;
		Star2.active = false;
		Star3.active = false;
		OverBg.active = false;
		OverGross.active = false;
		PanelTop.active = false;
		GreenLeft.active = false;
		GreenRight.active = false;
		GreenBottom.active = false;
	}
	
	/// <summary>
	/// Rebuilds the HUD after DispearMenu. It re-enables the three buttons with their slide and
	/// scale entrances and restarts the panel chain. The back button follows the same first-level
	/// rule as in Start, but sets layer 8 instead of 28 on the "up" path.
	/// </summary>
	void DisplayMenu()
	{
		BackBut.active = true;
		
		if(MD.GetCurrentMan() == 0 && MD.GetCurrentLevel() == 0)
		{
			exSprite t = (exSprite)BackBut.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("UI_btn_back_down"), false);
			BackBut.layer = 0;
		}
		else
		{
			exSprite t = (exSprite)BackBut.GetComponent(typeof(exSprite));
			int index = t.atlas.GetIndexByName("UI_btn_back_up");
			if(index != t.index)
			{
				t.SetSprite(t.atlas, index, false);
				BackBut.layer = 8;
			}
		}
		
		iTween.MoveFrom(BackBut, iTween.Hash("position", new Vector3(BackBut.transform.position.x - 200, BackBut.transform.position.y, 
													BackBut.transform.position.z), "time", 1f, 
													"easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		
		MenuBut.active = true;
		iTween.MoveFrom(MenuBut, iTween.Hash("position", new Vector3(MenuBut.transform.position.x + 200, MenuBut.transform.position.y, 
													MenuBut.transform.position.z), "time", 1f, 
													"easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		
		ReplayBut.active = true;
		iTween.ScaleFrom(ReplayBut, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1), "time", 1f, 
													"easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		// The panel is reset to half scale before it is activated, so the ScaleTo grows it from
		// 0.5 each time, as in Start.
		panel.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		panel.active = true;
		iTween.ScaleTo(panel, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.2f, 
											"easetype", iTween.EaseType.easeOutExpo, "delay", 0, 
											"oncompletetarget", gameObject, "oncomplete", "OnPanelComplete"));
	}
	
	public void StartDispearMenu()
	{
		// All HUD fades share this one-second duration. Only PanelHL's fade carries an oncomplete,
		// so DispearMenu runs exactly once, when PanelHL finishes. Lnum2 uses easeInOutExpo where
		// the rest use easeOutExpo.
		float t = 1.0f;

		iTween.FadeTo(BackBut, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));		
		iTween.FadeTo(MenuBut, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(ReplayBut, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		
		iTween.FadeTo(panel, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(best, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Bnum1, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Bnum2, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(LScrew, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(MScrew, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(MScrew1, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(RScrew, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Move, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Mnum1, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Mnum2, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Guan, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Gh1, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Gh2, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));

		iTween.FadeTo(GLevelP, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(LevelN, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Lnum1, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Lnum2, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeInOutExpo, "delay", 0));
		
		iTween.FadeTo(GridGuan, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		
		iTween.FadeTo(full, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));	
		iTween.FadeTo(FPercent, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Fnum1, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Fnum2, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.FadeTo(Fnum3, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		// The other fades started on the same frame with the same duration, so by the time PanelHL
		// completes they have all reached alpha 0 as well.
		iTween.FadeTo(PanelHL, iTween.Hash("alpha", 0f, "time", t, "easetype", iTween.EaseType.easeOutExpo, "delay", 0,
										"oncompletetarget", gameObject, "oncomplete", "DispearMenu"));
	}
	
	
	public void DispearMenu()
	{
		// Called directly by MenuReplay and PreLevel, or as the oncomplete of StartDispearMenu's
		// PanelHL fade.
		Debug.Log("Go to DispearMenu");
		
		// Each object is deactivated and the alpha of its first material is set back to 1
		// (Clamp01(1) is 1). This undoes StartDispearMenu's fade, so the object is opaque when
		// DisplayMenu or the intro chain turns it on again. Only materials[0] is reset.
		BackBut.active = false;
		BackBut.renderer.materials[0].color = new Color(BackBut.renderer.materials[0].color.r,
		BackBut.renderer.materials[0].color.g, BackBut.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		MenuBut.active = false;
		MenuBut.renderer.materials[0].color = new Color(MenuBut.renderer.materials[0].color.r,
		MenuBut.renderer.materials[0].color.g, MenuBut.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		ReplayBut.active = false;
		ReplayBut.renderer.materials[0].color = new Color(ReplayBut.renderer.materials[0].color.r,
		ReplayBut.renderer.materials[0].color.g, ReplayBut.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		panel.active = false;
		panel.renderer.materials[0].color = new Color(panel.renderer.materials[0].color.r,
		panel.renderer.materials[0].color.g, panel.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		best.active = false;
		best.renderer.materials[0].color = new Color(best.renderer.materials[0].color.r,
		best.renderer.materials[0].color.g, best.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		Bnum1.active = false;
		Bnum1.renderer.materials[0].color = new Color(Bnum1.renderer.materials[0].color.r,
		Bnum1.renderer.materials[0].color.g, Bnum1.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		Bnum2.active = false;
		Bnum2.renderer.materials[0].color = new Color(Bnum2.renderer.materials[0].color.r,
		Bnum2.renderer.materials[0].color.g, Bnum2.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));

		LScrew.active = false;
		LScrew.renderer.materials[0].color = new Color(LScrew.renderer.materials[0].color.r,
		LScrew.renderer.materials[0].color.g, LScrew.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));

		MScrew.active = false;
		MScrew.renderer.materials[0].color = new Color(MScrew.renderer.materials[0].color.r,
		MScrew.renderer.materials[0].color.g, MScrew.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));

		MScrew1.active = false;
		MScrew1.renderer.materials[0].color = new Color(MScrew1.renderer.materials[0].color.r,
		MScrew1.renderer.materials[0].color.g, MScrew1.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));

		RScrew.active = false;
		RScrew.renderer.materials[0].color = new Color(RScrew.renderer.materials[0].color.r,
		RScrew.renderer.materials[0].color.g, RScrew.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		Move.active = false;
		Move.renderer.materials[0].color = new Color(Move.renderer.materials[0].color.r,
		Move.renderer.materials[0].color.g, Move.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		Mnum1.active = false;
		Mnum1.renderer.materials[0].color = new Color(Mnum1.renderer.materials[0].color.r,
		Mnum1.renderer.materials[0].color.g, Mnum1.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));

		Mnum2.active = false;
		Mnum2.renderer.materials[0].color = new Color(Mnum2.renderer.materials[0].color.r,
		Mnum2.renderer.materials[0].color.g, Mnum2.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
				
		Guan.active = false;
		Guan.renderer.materials[0].color = new Color(Guan.renderer.materials[0].color.r,
		Guan.renderer.materials[0].color.g, Guan.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));

		Gh1.active = false;
		Gh1.renderer.materials[0].color = new Color(Gh1.renderer.materials[0].color.r,
		Gh1.renderer.materials[0].color.g, Gh1.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));

		Gh2.active = false;
		Gh2.renderer.materials[0].color = new Color(Gh2.renderer.materials[0].color.r,
		Gh2.renderer.materials[0].color.g, Gh2.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));

		GLevelP.active = false;
		GLevelP.renderer.materials[0].color = new Color(GLevelP.renderer.materials[0].color.r,
		GLevelP.renderer.materials[0].color.g, GLevelP.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		LevelN.active = false;
		LevelN.renderer.materials[0].color = new Color(LevelN.renderer.materials[0].color.r,
		LevelN.renderer.materials[0].color.g, LevelN.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));

		Lnum1.active = false;
		Lnum1.renderer.materials[0].color = new Color(Lnum1.renderer.materials[0].color.r,
		Lnum1.renderer.materials[0].color.g, Lnum1.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		Lnum2.active = false;
		Lnum2.renderer.materials[0].color = new Color(Lnum2.renderer.materials[0].color.r,
		Lnum2.renderer.materials[0].color.g, Lnum2.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		GridGuan.active = false;
		GridGuan.renderer.materials[0].color = new Color(GridGuan.renderer.materials[0].color.r,
		GridGuan.renderer.materials[0].color.g, GridGuan.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));

		
		full.active = false;
		full.renderer.materials[0].color = new Color(full.renderer.materials[0].color.r,
		full.renderer.materials[0].color.g, full.renderer.materials[0].color.b, 
		Mathf.Clamp01(1));
		
		FPercent.active = false;
		FPercent.renderer.materials[0].color = new Color(FPercent.renderer.materials[0].color.r,
		FPercent.renderer.materials[0].color.g, FPercent.renderer.materials[0].color.b,
		Mathf.Clamp01(1));
		
		Fnum1.active = false;
		Fnum1.renderer.materials[0].color = new Color(Fnum1.renderer.materials[0].color.r,
		Fnum1.renderer.materials[0].color.g, Fnum1.renderer.materials[0].color.b,
		Mathf.Clamp01(1));
		
		Fnum2.active = false;
		Fnum2.renderer.materials[0].color = new Color(Fnum2.renderer.materials[0].color.r,
		Fnum2.renderer.materials[0].color.g, Fnum2.renderer.materials[0].color.b,
		Mathf.Clamp01(1));
		
		Fnum3.active = false;
		Fnum3.renderer.materials[0].color = new Color(Fnum3.renderer.materials[0].color.r,
		Fnum3.renderer.materials[0].color.g, Fnum3.renderer.materials[0].color.b,
		Mathf.Clamp01(1));
		
		PanelHL.active = false;
		PanelHL.renderer.materials[0].color = new Color(PanelHL.renderer.materials[0].color.r,
		PanelHL.renderer.materials[0].color.g, PanelHL.renderer.materials[0].color.b,
		Mathf.Clamp01(1));				
	}	
	
	public void RateOver()
	{
		// Runs after the rating prompt is dismissed. It swaps the ads, hides the prompt and opens
		// the result panel the same way GameOver's non-rating branch does, reading the GameResult
		// that GameOver stored. OverBg was already faded in by GameOver.
		CallAdClose();
		CallAdDisplay(2);

		RateObj.active = false;
		LaterBut.active = false;
		RateBut.active = false;
		
		OverPanel.active = true;
		iTween.ScaleFrom(OverPanel, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1), "time", 0.3f, 
											"easetype", iTween.EaseType.easeOutExpo, "delay", 0, 
											"oncompletetarget", gameObject, "oncomplete", "OnOverPanel"));
		// A result of zero or less plays the fail sound and shows the failed text. Results 1, 2
		// and 3 pick the good, great and excellent text, and any higher value keeps whatever
		// sprite OverResult already had.
		if(GameResult <= 0)
		{
			MD.PlaySource("LevelFail", false, 1);
			exSprite t = (exSprite)OverResult.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("lcf_txt_levelfailed"), false);
		}
		else
		{
			MD.PlaySource("LevelWin", false, 1);			
			exSprite t = (exSprite)OverResult.GetComponent(typeof(exSprite));
			if(GameResult == 1)
			{
				t.SetSprite(t.atlas, t.atlas.GetIndexByName("lcf_txt_good"), false);	
			}
			else if(GameResult == 2)
			{
				t.SetSprite(t.atlas, t.atlas.GetIndexByName("lcf_txt_great"), false);
			}
			else if(GameResult == 3)
			{
				t.SetSprite(t.atlas, t.atlas.GetIndexByName("lcf_txt_excellent"), false);
			}
		}
	}
	
	public void GameOver(int result)
	{
		// The result is stored because the chained result-screen callbacks take no arguments and
		// read it from this field.
		GameResult = result;
		// On a win, the blinking "tap to continue" loop is stopped and the object hidden. Its
		// alpha is set back to 1 so it is opaque the next time DisplayTapContinue shows it.
		if(GameResult > 0)
		{
			iTween.Stop(TapContinue);
			TapContinue.active = false;
			TapContinue.renderer.materials[0].color = new Color(TapContinue.renderer.materials[0].color.r, TapContinue.renderer.materials[0].color.g, 
				TapContinue.renderer.materials[0].color.b, Mathf.Clamp01(1));			
		}
		
		// The star value for the current level is overwritten with the result, including zero or
		// less on a failure, and then saved. UnlockLevel runs only on a win.
		ManData.LevlelData curlevel = MD.GetLD(MD.GetCurrentMan(), MD.GetCurrentLevel());
		
		curlevel.Star = result;
		
		MD.SaveData(MD.GetCurrentMan(), MD.GetCurrentLevel());
		if(result > 0)
		{
			MD.UnlockLevel(result);
		}
		
		
		// The play counter goes up on every finished level and is saved right away.
		MD.RateCount++;
		MD.SaveRate();
		
		// The rating prompt appears only while bRate is 0, at counts 3, 13, 23 and so on. With
		// RateCount 13, 13 ≥ 3 and (13 − 3) % 10 is 0, so the prompt shows. At 14 the remainder is
		// 1, and the result panel opens instead.
		if(MD.bRate == 0 && MD.RateCount >= 3 && (MD.RateCount-3) % 10 == 0)
		{
			RateObj.active = true;
			LaterBut.active = true;
			RateBut.active = true;
			
			// The HUD fades out in both branches; in this branch the result panel waits for
			// RateOver.
			StartDispearMenu();

			OverBg.active = true;
			iTween.FadeFrom(OverBg, iTween.Hash("alpha", 0f, "time", 1.5f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		}
		else
		{
			
			// The non-rating path repeats RateOver's steps inline, with the same ad swap, panel
			// entrance and result text.
			CallAdClose();
			CallAdDisplay(2);
			
			StartDispearMenu();
			
			OverBg.active = true;
			iTween.FadeFrom(OverBg, iTween.Hash("alpha", 0f, "time", 1.5f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
			
			OverPanel.active = true;
			// The panel grows from 0.2 scale in 0.3 s. Its oncomplete, OnOverPanel, starts the
			// result-screen chain: top bar, green bars, stars, result text and buttons.
			iTween.ScaleFrom(OverPanel, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1), "time", 0.3f, 
													"easetype", iTween.EaseType.easeOutExpo, "delay", 0, 
													"oncompletetarget", gameObject, "oncomplete", "OnOverPanel"));
		
			if(result <= 0)
			{
				MD.PlaySource("LevelFail", false, 1);
				exSprite t = (exSprite)OverResult.GetComponent(typeof(exSprite));
				t.SetSprite(t.atlas, t.atlas.GetIndexByName("lcf_txt_levelfailed"), false);
			}
			else
			{
				MD.PlaySource("LevelWin", false, 1);			
				exSprite t = (exSprite)OverResult.GetComponent(typeof(exSprite));
				if(result == 1)
				{
					t.SetSprite(t.atlas, t.atlas.GetIndexByName("lcf_txt_good"), false);	
				}
				else if(result == 2)
				{
					t.SetSprite(t.atlas, t.atlas.GetIndexByName("lcf_txt_great"), false);
				}
				else if(result == 3)
				{
					t.SetSprite(t.atlas, t.atlas.GetIndexByName("lcf_txt_excellent"), false);
				}
			}
		}
	}
	
	void OnOverPanel()
	{
		PanelTop.active = true;
		// PanelTop slides up from 40 units below its place, and OnOverTop follows.
		iTween.MoveFrom(PanelTop, iTween.Hash("position", new Vector3(PanelTop.transform.position.x, PanelTop.transform.position.y - 40, 
													PanelTop.transform.position.z), 
													"time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0, 
													"oncompletetarget", gameObject, "oncomplete", "OnOverTop"));
	}
	
	void OnOverTop()
	{
		// GreenLeft and GreenRight fade in together over 0.3 s, but only GreenRight's tween
		// continues the chain, to OnOverRight. OverGross fades in over a longer 1.5 s with no
		// callback.
		GreenLeft.active = true;
		iTween.FadeFrom(GreenLeft, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));		
		
		GreenRight.active = true;
		iTween.FadeFrom(GreenRight, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0,
										"oncompletetarget", gameObject, "oncomplete", "OnOverRight"));
		
		OverGross.active = true;
		iTween.FadeFrom(OverGross, iTween.Hash("alpha", 0f, "time", 1.5f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));		
	}
	
	void OnOverRight()
	{
		GreenBottom.active = true;
		iTween.FadeFrom(GreenBottom, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0,
										"oncompletetarget", gameObject, "oncomplete", "OnOverBottom"));
		// Stars appear one at a time, with each tween's oncomplete choosing the next step. Result
		// 1 shows Star1 and then the text; 2 shows Star1 and Star2; 3 or more shows all three
		// through OnOverStar1 and OnOverStar2. A failed result skips the stars and calls
		// ResultDisplay directly.
		if(GameResult > 1)
		{
			Star1.active = true;
			iTween.FadeFrom(Star1, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0,
										"oncompletetarget", gameObject, "oncomplete", "OnOverStar1"));		
		}
		else if(GameResult > 0)
		{
			Star1.active = true;
			iTween.FadeFrom(Star1, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0,
										"oncompletetarget", gameObject, "oncomplete", "ResultDisplay"));	
		}
		else
		{
			ResultDisplay();
		}

	}
	
	void ResultDisplay()
	{
		// The result sound plays only on a win. The text then shrinks from double scale to its own
		// size.
		if(GameResult > 0)
		{
			MD.PlaySource("ResultOg", false, 1);
		}
		OverResult.active = true;
		iTween.ScaleFrom(OverResult, iTween.Hash("scale", new Vector3(2.0f, 2.0f, 2.0f), "time", 0.3f, "easetype", 
										iTween.EaseType.easeOutExpo, "delay", 0));
	}
	
	void BottomShan()
	{
		
		// A self-rescheduling blink. While GreenBottom is active, an opaque bar waits 1.5 s and
		// drops to alpha 0 in 0.01 s, then a transparent bar returns to alpha 1 at once, and each
		// tween names BottomShan again as its oncomplete. The loop ends at the first step that
		// finds GreenBottom inactive.
		if(GreenBottom.active)
		{
			if(GreenBottom.renderer.materials[0].color.a > 0.5f)
			{
				iTween.FadeTo(GreenBottom, iTween.Hash("alpha", 0f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 1.5f,
												"oncompletetarget", gameObject, "oncomplete", "BottomShan"));
			}
			else
			{
				iTween.FadeTo(GreenBottom, iTween.Hash("alpha", 1f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0f,
												"oncompletetarget", gameObject, "oncomplete", "BottomShan"));
			}
		}
	}
	
	void GreenShan()
	{
		// GreenLeft blinks the same way, with a 0.75 s hold while opaque and no hold while
		// transparent. GreenRight gets a matching tween with no callback, so GreenLeft's alpha
		// alone decides each step. Unlike BottomShan, this does not check active state.
		if(GreenLeft.renderer.materials[0].color.a < 0.5f)
		{
			iTween.FadeTo(GreenLeft, iTween.Hash("alpha", 1f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0f,
										"oncompletetarget", gameObject, "oncomplete", "GreenShan"));		

			iTween.FadeTo(GreenRight, iTween.Hash("alpha", 1f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0f));					

		}
		else
		{
			iTween.FadeTo(GreenLeft, iTween.Hash("alpha", 0f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0.75f,
										"oncompletetarget", gameObject, "oncomplete", "GreenShan"));		

			iTween.FadeTo(GreenRight, iTween.Hash("alpha", 0f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0.75f));					
		}


	}
	
	void OnOverBottom()
	{
		// Starts both blink loops. GreenBottom goes first, after 1.5 s; the left and right bars
		// follow after 2.1 s, when GreenShan takes over. The 0.5 alpha threshold counts a partly
		// faded bar as on.
		if(GreenBottom.active)
		{
			if(GreenBottom.renderer.materials[0].color.a > 0.5f)
			{
				iTween.FadeTo(GreenBottom, iTween.Hash("alpha", 0f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 1.5f,
												"oncompletetarget", gameObject, "oncomplete", "BottomShan"));
				iTween.FadeTo(GreenLeft, iTween.Hash("alpha", 0f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 2.1f,
												"oncompletetarget", gameObject, "oncomplete", "GreenShan"));
				iTween.FadeTo(GreenRight, iTween.Hash("alpha", 0f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 2.1f));
			}
			else
			{
				iTween.FadeTo(GreenBottom, iTween.Hash("alpha", 1f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0f,
												"oncompletetarget", gameObject, "oncomplete", "BottomShan"));
			}
		}
		
		
		OverNext.active = true;
		
		// An active object named "Main Camera" must exist; otherwise Find returns null and the
		// next access throws.
		Camera cm = GameObject.Find("Main Camera").camera;
		
		// Next is disabled on the last level of the last set: set 2 on screens 240 pixels wide or
		// less, and set 3 otherwise. MaxLevel − 1 is the last level index; with MaxLevel 20, for
		// example, it is level 19.
		bool bNextEnable = true;
		if(cm.pixelWidth <= 240)
		{
			if(MD.GetCurrentMan() == 2 && MD.GetCurrentLevel() == MD.MaxLevel - 1)
			{
				bNextEnable = false;
			}
		}
		else
		{
			if(MD.GetCurrentMan() == 3 && MD.GetCurrentLevel() == MD.MaxLevel - 1)
			{
				bNextEnable = false;
			}
		}

		if(!bNextEnable)
		{
			// A disabled Next shows its "down" sprite and moves to layer 0. An enabled Next swaps
			// to the "up" sprite and layer 8, but only when the sprite differs, so otherwise the
			// layer is left unchanged.
			exSprite t = (exSprite)OverNext.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("UI_btn_next_down"), false);
			OverNext.layer = 0;
		}
		else
		{
			exSprite t = (exSprite)OverNext.GetComponent(typeof(exSprite));
			int index = t.atlas.GetIndexByName("UI_btn_next_up");
			if(index != t.index)
			{
				t.SetSprite(t.atlas, index, false);
				OverNext.layer = 8;
			}
		}
		
		// Next slides in from 200 units to the right, Menu from 200 to the left, and Replay scales
		// up from 0.2, each over one second. Replay's scale check passes only after this entrance.
		iTween.MoveFrom(OverNext, iTween.Hash("position", new Vector3(OverNext.transform.position.x + 200, OverNext.transform.position.y, 
													OverNext.transform.position.z), "time", 1f, 
													"easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		
		OverMenu.active = true;
		iTween.MoveFrom(OverMenu, iTween.Hash("position", new Vector3(OverMenu.transform.position.x - 200, OverMenu.transform.position.y, 
													OverMenu.transform.position.z), "time", 1f, 
													"easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		
		OverReplay.active = true;
		iTween.ScaleFrom(OverReplay, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1), 
													"time", 1f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
	}

	void OnOverStar1()
	{
		// Star2 is shown in both branches. Above 2 the chain continues to Star3 through
		// OnOverStar2; otherwise it goes straight to the result text.
		if(GameResult > 2)
		{
			Star2.active = true;
			iTween.FadeFrom(Star2, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0,
													"oncompletetarget", gameObject, "oncomplete", "OnOverStar2"));
		}
		else
		{
			Star2.active = true;
			iTween.FadeFrom(Star2, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0,
										"oncompletetarget", gameObject, "oncomplete", "ResultDisplay"));	
		}
	}
	
	void OnOverStar2()
	{
		// Third and last star; its completion shows the result text.
		Star3.active = true;
		iTween.FadeFrom(Star3, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0,
													"oncompletetarget", gameObject, "oncomplete", "ResultDisplay"));
	}
	
	public void OnPanelComplete()
	{
		// Start of the intro chain. The left and right screws grow from 0.3, and only LScrew's
		// tween continues to OnScrewComplete; both tweens last 0.2 s, so they finish together.
		LScrew.transform.localScale = new Vector3(0.3f,0.3f,1.0f);
		RScrew.transform.localScale = new Vector3(0.3f,0.3f,1.0f);
		LScrew.active = true;
		RScrew.active = true;
		iTween.ScaleTo(LScrew, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo, 
													"delay", 0, "oncompletetarget", gameObject, "oncomplete", "OnScrewComplete"));	
		iTween.ScaleTo(RScrew, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo, 
													"delay", 0));	
	}
	
	public void OnScrewComplete()
	{
		// The middle screw MScrew1 grows next, then OnMScrewComplete runs.
		MScrew1.transform.localScale = new Vector3(0.3f,0.3f,1.0f);
		MScrew1.active = true;
		iTween.ScaleTo(MScrew1, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo, 
													"delay", 0, "oncompletetarget", gameObject, "oncomplete", "OnMScrewComplete"));	
	}

	public void OnMScrewComplete()
	{
		// The chain splits here and both branches run at once. Guan grows from 0.3 height and
		// leads to OnGuanComplete (best count, fill gauge, level panel). MScrew leads to
		// OnMScrew1Complete (move counter, grid size text).
		Guan.transform.localScale = new Vector3(1.0f, 0.3f, 1.0f);
		Guan.active = true;
		iTween.ScaleTo(Guan, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
											"delay", 0, "oncompletetarget", gameObject, "oncomplete", "OnGuanComplete"));			

		MScrew.transform.localScale = new Vector3(0.3f,0.3f,1.0f);
		MScrew.active = true;
		iTween.ScaleTo(MScrew, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo, 
													"delay", 0, "oncompletetarget", gameObject, "oncomplete", "OnMScrew1Complete"));					
	}

	public void SetFillPercent(int percent)
	{
		// Digits are right-aligned: the last digit goes to Fnum3, the tens digit to Fnum2 and the
		// hundreds digit to Fnum1, each activated when needed. For 75, str is "75", so Fnum3 gets
		// "nums4_5" and Fnum2 gets "nums4_7". Strings of four or more characters change nothing,
		// and a shorter number does not hide a Fnum2 or Fnum1 shown by an earlier, longer one.
		string str = "" + percent;
		if(str.Length == 1)
		{
			exSprite t = (exSprite)Fnum3.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("nums4_" + str.Substring(0, 1)), false);
		}
		else if(str.Length == 2)
		{
			exSprite t = (exSprite)Fnum3.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("nums4_" + str.Substring(1, 1)), false);
			
			t = (exSprite)Fnum2.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("nums4_" + str.Substring(0, 1)), false);
			if(Fnum2.active == false)
			{
				Fnum2.active = true;
			}
		}
		else if(str.Length == 3)
		{
			exSprite t = (exSprite)Fnum3.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("nums4_" + str.Substring(2, 1)), false);
			
			t = (exSprite)Fnum2.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("nums4_" + str.Substring(1, 1)), false);
			if(Fnum2.active == false)
			{
				Fnum2.active = true;
			}
			
			t = (exSprite)Fnum1.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("nums4_" + str.Substring(0, 1)), false);
			if(Fnum1.active == false)
			{
				Fnum1.active = true;
			}
		}
	}
	
	public void OnGuanComplete()
	{
		// The second gauge highlight fades in, then the best count grows.
		Gh2.active = true;
		iTween.FadeFrom(Gh2, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		
		best.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
		best.active = true;
		iTween.ScaleTo(best, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
											"delay", 0));			
		
		CirclePos CP = null;
		int iBestNum = 0;
		
		// The best count is half the size of the level's LightList, using integer division, so 9
		// lights give 4. If no object tagged "Level" carries a CirclePos, the best digits stay
		// hidden.
		GameObject tobj = GameObject.FindGameObjectWithTag("Level");
		if(tobj != null)
		{
			CP = (CirclePos)tobj.GetComponent(typeof(CirclePos));
		}
		
		if(CP != null)
		{
			iBestNum = CP.LightList.Count / 2;
			
			// Left-aligned two-digit display: Bnum1 takes the first digit and Bnum2 the second,
			// and a third digit is not shown. For 12, Bnum1 gets "nums2_1" and Bnum2 gets
			// "nums2_2".
			string str = "" + iBestNum;
			if(str.Length >= 1)
			{
				exSprite t = (exSprite)Bnum1.GetComponent(typeof(exSprite));
				t.SetSprite(t.atlas, t.atlas.GetIndexByName("nums2_" + str.Substring(0, 1)), false);

				Bnum1.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
				Bnum1.active = true;
				iTween.ScaleTo(Bnum1, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
													"delay", 0));					
			}
			if(str.Length >= 2)
			{
				exSprite t = (exSprite)Bnum2.GetComponent(typeof(exSprite));
				t.SetSprite(t.atlas, t.atlas.GetIndexByName("nums2_" + str.Substring(1, 1)), false);
				
				Bnum2.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
				Bnum2.active = true;
				iTween.ScaleTo(Bnum2, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
													"delay", 0));					
			}

		}
		
		// The fill gauge starts at 0 percent. Fnum3 is set to the zero digit, while Fnum1 and
		// Fnum2 stay hidden until SetFillPercent needs them.
		full.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
		full.active = true;
		iTween.ScaleTo(full, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
											"delay", 0));		
		
		exSprite tp = (exSprite)Fnum3.GetComponent(typeof(exSprite));
		tp.SetSprite(tp.atlas, tp.atlas.GetIndexByName("nums4_0"), false);
		Fnum3.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
		Fnum3.active = true;
		
		iTween.ScaleTo(Fnum3, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
											"delay", 0));				
		
		
		FPercent.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
		FPercent.active = true;
		iTween.ScaleTo(FPercent, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
											"delay", 0));						
		
		// GLevelP is shifted 300 units along its own x axis and then slid back to the saved world
		// x, tx, over 0.3 s; OnLevepConplete follows.
		float tx = GLevelP.transform.position.x;
		GLevelP.transform.Translate(300, 0, 0);
		GLevelP.active = true;
		iTween.MoveTo(GLevelP, iTween.Hash("position", new Vector3(tx, GLevelP.transform.position.y, GLevelP.transform.position.z), 
									"time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
									"delay", 0, "oncompletetarget", gameObject, "oncomplete", "OnLevepConplete"));
	}

	public void OnLevepConplete()
	{
		LevelN.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
		LevelN.active = true;
		iTween.ScaleTo(LevelN, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
											"delay", 0));	


		// Levels are stored from zero and shown from one, so current level 8 shows "9" and level
		// 11 shows "12".
		string str = "" + (MD.GetCurrentLevel() + 1);
		if(str.Length >= 1)
		{
			exSprite tt = (exSprite)Lnum1.GetComponent(typeof(exSprite));
			tt.SetSprite(tt.atlas, tt.atlas.GetIndexByName("nums3_" + str.Substring(0, 1)), false);
			Lnum1.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
			Lnum1.active = true;
			iTween.ScaleTo(Lnum1, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
													"delay", 0, "oncompletetarget", gameObject, "oncomplete", "OnNumComplete"));	
			// For a single-digit level, Lnum2 is still activated but given alpha 0, so it stays
			// invisible. A two-digit level sets Lnum2's sprite below and restores alpha 1. Only
			// Lnum1's tween continues the chain, to OnNumComplete.
			Lnum2.active = true;
			Lnum2.renderer.materials[0].color = new Color(Lnum2.renderer.materials[0].color.r, Lnum2.renderer.materials[0].color.g, 
																Lnum2.renderer.materials[0].color.b, Mathf.Clamp01(0));			
					
		}
		if(str.Length >= 2)
		{
			exSprite tt = (exSprite)Lnum2.GetComponent(typeof(exSprite));
			tt.SetSprite(tt.atlas, tt.atlas.GetIndexByName("nums3_" + str.Substring(1, 1)), false);
			Lnum2.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
			Lnum2.active = true;
			
			Lnum2.renderer.materials[0].color = new Color(Lnum2.renderer.materials[0].color.r, Lnum2.renderer.materials[0].color.g, 
																Lnum2.renderer.materials[0].color.b, Mathf.Clamp01(1));		
			
			iTween.ScaleTo(Lnum2, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
													"delay", 0));					
		}

	}
	
	public void OnNumComplete()
	{
		// The highlight fades in, then after 0.3 s starts a 5 s linear slide to x 165. From there,
		// OnPanelHLComplete keeps it moving.
		PanelHL.active = true;
		iTween.FadeFrom(PanelHL, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
		iTween.MoveTo(PanelHL, iTween.Hash("position", new Vector3(165, PanelHL.transform.position.y, PanelHL.transform.position.z), 
										"time", 5f, "easetype", iTween.EaseType.linear, "delay", 0.3f, 
										"oncompletetarget", gameObject, "oncomplete", "OnPanelHLComplete"));

	}
	
	public void OnPanelHLComplete()
	{
		// PanelHL sweeps back and forth between x 165 and x −165, taking 5 s each way, for as long
		// as the HUD is up. The direction depends on the sign of the current x, so a position of
		// exactly 0 sends it to 165.
		if(PanelHL.transform.position.x > 0)
		{
			iTween.MoveTo(PanelHL, iTween.Hash("position", new Vector3(-165, PanelHL.transform.position.y, PanelHL.transform.position.z), 
										"time", 5f, "easetype", iTween.EaseType.linear, "delay", 0f, 
										"oncompletetarget", gameObject, "oncomplete", "OnPanelHLComplete"));
		}
		else
		{
			
			iTween.MoveTo(PanelHL, iTween.Hash("position", new Vector3(165, PanelHL.transform.position.y, PanelHL.transform.position.z), 
										"time", 5f, "easetype", iTween.EaseType.linear, "delay", 0f, 
										"oncompletetarget", gameObject, "oncomplete", "OnPanelHLComplete"));
		}

	}
	
	public void OnMScrew1Complete()
	{
		// The move counter starts at zero. SetMoveCount(0) sets Mnum1's sprite, and Mnum2 stays
		// hidden until the count reaches two digits.
		Move.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
		Move.active = true;
		iTween.ScaleTo(Move, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, 
											"delay", 0));	
		
		SetMoveCount(0);
		Mnum1.transform.localScale = new Vector3(0.3f, 0.3f, 1.0f);
		Mnum1.active = true;
		iTween.ScaleTo(Mnum1, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));		
		
		exSprite t = (exSprite)GridGuan.GetComponent(typeof(exSprite));
		// The grid size text follows the current set: 0 to 3 map to 5x5 through 8x8. Any other
		// value keeps the sprite GridGuan already had.
		switch(MD.GetCurrentMan())
		{
			case 0:			
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("UI_txt_gridLeve_5x5"), false);	
			break;
			
			case 1:			
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("UI_txt_gridLeve_6x6"), false);	
			break;

			case 2:			
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("UI_txt_gridLeve_7x7"), false);	
			break;
			
			case 3:			
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("UI_txt_gridLeve_8x8"), false);	
			break;			
		}
				
		GridGuan.active = true;
		iTween.FadeFrom(GridGuan, iTween.Hash("alpha", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));		
		
		Gh1.active = true;
		iTween.FadeFrom(Gh1, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));	
	}

	public void SetBestNum(int bestcount)
	{
		// Same left-aligned two-digit layout as in OnGuanComplete, but active state is not changed
		// here, so a hidden digit stays hidden.
		string str = "" + bestcount;
		if(str.Length >= 1)
		{
			exSprite tt = (exSprite)Bnum1.GetComponent(typeof(exSprite));
			tt.SetSprite(tt.atlas,  tt.atlas.GetIndexByName("nums2_" + str.Substring(0, 1)), false);
		}
		if(str.Length >= 2)
		{
			exSprite tt = (exSprite)Bnum2.GetComponent(typeof(exSprite));
			tt.SetSprite(tt.atlas,  tt.atlas.GetIndexByName("nums2_" + str.Substring(1, 1)), false);
		}

	}
	
	public void SetLevelCount(int count)
	{
		// Writes the level digits into Lnum1 and Lnum2 the same way, without touching active state
		// or Lnum2's alpha.
		string str = "" + count;
		if(str.Length >= 1)
		{
			exSprite tt = (exSprite)Lnum1.GetComponent(typeof(exSprite));
			tt.SetSprite(tt.atlas,  tt.atlas.GetIndexByName("nums3_" + str.Substring(0, 1)), false);

		}
		if(str.Length >= 2)
		{
			exSprite tt = (exSprite)Lnum2.GetComponent(typeof(exSprite));
			tt.SetSprite(tt.atlas,  tt.atlas.GetIndexByName("nums3_" + str.Substring(1, 1)), false);
		}

	}
	
	public void SetMoveCount(int count)
	{
		// One digit goes to Mnum1; two digits fill Mnum1 and then Mnum2, left to right. For
		// example, 12 puts "nums1_1" in Mnum1 and "nums1_2" in Mnum2. Three or more characters
		// leave both unchanged, and returning to one digit does not hide Mnum2.
		string str = "" + count;
		if(str.Length == 1)
		{
			exSprite t = (exSprite)Mnum1.GetComponent(typeof(exSprite));
			t.SetSprite(t.atlas, t.atlas.GetIndexByName("nums1_" + str.Substring(0, 1)), false);
			if(Mnum1.active == false)
				Mnum1.active = true;
		}
		else if(str.Length == 2)
		{
			exSprite tt = (exSprite)Mnum1.GetComponent(typeof(exSprite));
			tt.SetSprite(tt.atlas,  tt.atlas.GetIndexByName("nums1_" + str.Substring(0, 1)), false);

			if(Mnum1.active == false)
				Mnum1.active = true;
			
			tt = (exSprite)Mnum2.GetComponent(typeof(exSprite));
			tt.SetSprite(tt.atlas,  tt.atlas.GetIndexByName("nums1_" + str.Substring(1, 1)), false);

			if(Mnum2.active == false)
				Mnum2.active = true;

		}
	}

	public void DisplayTapContinue()
	{
		// The hint is shown only while TapCountDis is below 3, and the counter goes up each time.
		// A counter that starts at 0 therefore allows three showings.
		if(MD.TapCountDis < 3)
		{
			MD.TapCountDis++;
			TapContinue.active = true;
			OnTapStart();
		}
	}
	
	void OnTapStart()
	{
		// OnTapStart and OnTapOver call each other. The hint fades to alpha 0 over 0.5 s after a
		// 0.2 s delay, then back to 1 over 0.3 s, and repeats until GameOver stops TapContinue's
		// tweens on a win.
		iTween.FadeTo(TapContinue, iTween.Hash("alpha", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0.2f,
												"oncompletetarget", gameObject, "oncomplete", "OnTapOver"));	
	}
	void OnTapOver()
	{
		iTween.FadeTo(TapContinue, iTween.Hash("alpha", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0f,
										"oncompletetarget", gameObject, "oncomplete", "OnTapStart"));			
	}	
	
	public void StartHelp()
	{
		// Both help objects fade in over 2 s after a 1 s delay. HelpBg's tween then starts the
		// finger path, HelpTo0 through HelpTo3.
		HelpBg.active = true;
		HelpFinger.active = true;
		
		iTween.FadeFrom(HelpBg, iTween.Hash("alpha", 0f, "time", 2f, "easetype", iTween.EaseType.linear, "delay", 1f,
									"oncompletetarget", gameObject, "oncomplete", "HelpTo0"));	
		
		iTween.FadeFrom(HelpFinger, iTween.Hash("alpha", 0f, "time", 2f, "easetype", iTween.EaseType.linear, "delay", 1f));	
	}
	
	void HelpTo0()
	{
		GameObject to = GameObject.FindGameObjectWithTag("Touch");
		TouchControl TC = (TouchControl)to.GetComponent(typeof(TouchControl));
		// Each step asks TouchControl for the world position of a grid cell and moves the finger
		// there, offset right and down by RectLen*2/3. The cells visited in turn are (1,4), (4,4)
		// and (4,3).
		Vector3 v3 = TC.ConvertToPosition(new Vector3(1,4,0));

		iTween.MoveTo(HelpFinger, iTween.Hash("position", new Vector3(v3.x + TC.RectLen*2/3, v3.y - TC.RectLen*2/3, HelpFinger.transform.position.z), 
												"time", 2.0f, "easetype", iTween.EaseType.linear, "delay", 1f,
												"oncompletetarget", gameObject, "oncomplete", "HelpTo1"));	
	}
	void HelpTo1()
	{
		GameObject to = GameObject.FindGameObjectWithTag("Touch");
		TouchControl TC = (TouchControl)to.GetComponent(typeof(TouchControl));
		Vector3 v3 = TC.ConvertToPosition(new Vector3(4,4,0));
		
		iTween.MoveTo(HelpFinger, iTween.Hash("position", new Vector3(v3.x + TC.RectLen*2/3, v3.y - TC.RectLen*2/3, HelpFinger.transform.position.z), 
												"time", 2.0f, "easetype", iTween.EaseType.linear, "delay", 1f,
												"oncompletetarget", gameObject, "oncomplete", "HelpTo2"));	
	}
	void HelpTo2()
	{
		GameObject to = GameObject.FindGameObjectWithTag("Touch");
		TouchControl TC = (TouchControl)to.GetComponent(typeof(TouchControl));
		Vector3 v3 = TC.ConvertToPosition(new Vector3(4,3,0));
		
		// The last move is shorter: 0.8 s with no delay.
		iTween.MoveTo(HelpFinger, iTween.Hash("position", new Vector3(v3.x + TC.RectLen*2/3, v3.y - TC.RectLen*2/3, HelpFinger.transform.position.z), 
												"time", 0.8f, "easetype", iTween.EaseType.linear, "delay", 0f,
												"oncompletetarget", gameObject, "oncomplete", "HelpTo3"));	
	}
	void HelpTo3()
	{
		// After the path, the finger fades out after 3 s, the background after a further 5 s, and
		// then HelpEnd resets.
		iTween.FadeTo(HelpFinger, iTween.Hash("alpha", 0f, "time", 1.0f, "easetype", iTween.EaseType.easeOutExpo, "delay", 3f,
										"oncompletetarget", gameObject, "oncomplete", "HelpTo4"));	
	}	
	
	void HelpTo4()
	{
		iTween.FadeTo(HelpBg, iTween.Hash("alpha", 0f, "time", 1.0f, "easetype", iTween.EaseType.easeOutExpo, "delay", 5f,
										"oncompletetarget", gameObject, "oncomplete", "HelpEnd"));	
	}	
	
	void HelpEnd()
	{
		GameObject to = GameObject.FindGameObjectWithTag("Touch");
		TouchControl TC = (TouchControl)to.GetComponent(typeof(TouchControl));
		// Setting game state 0 hands control back to play; MenuReplay and PreLevel act only in
		// state 0.
		TC.SetGameState(0);

		HelpBg.active = false;
		HelpFinger.active = false;
	}
	
	public void StopHelp()
	{
		// Cuts the help short with the same state reset as HelpEnd. The pending tweens on both
		// objects are stopped first, so their oncomplete steps never fire.
		GameObject to = GameObject.FindGameObjectWithTag("Touch");
		TouchControl TC = (TouchControl)to.GetComponent(typeof(TouchControl));
		TC.SetGameState(0);

		iTween.Stop(HelpBg);
		iTween.Stop(HelpFinger);

		HelpBg.active = false;
		HelpFinger.active = false;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnDestroy()
	{
		// Ends the ad, then releases the two global references created in InitAndroidCall. After
		// this, the JNI wrappers would be using deleted references.
		CallAdClose();
		AndroidJNI.DeleteGlobalRef(obj_Activity);
		AndroidJNI.DeleteGlobalRef(cls_OurAppNameActivityClass);
	}
}
