/*
 * Makes a sprite act as a menu button. On press and on release it raycasts from the main camera,
 * and only the instance whose own object was hit reacts. A press shows the downName sprite and a
 * release restores upName. A release on the button then picks an action from substrings of the
 * object's name: loading a scene, setting MD's current man and level, or calling a UIControl or
 * StartAd method. Instances share state only through MD, read in Start.
 */
using UnityEngine;

public class MenuBut : MonoBehaviour {
	private ManData MD;
	public string downName=string.Empty;
	public string upName=string.Empty;
	/// <summary>
	/// Reused as the out target of every raycast, so each call overwrites it; the null transform
	/// check after the raycast is what tells a miss apart.
	/// </summary>
	private RaycastHit hitt=new RaycastHit();
	/// <summary>
	/// Compared with MD.GetCurrentMan() to decide when an OverNext button counts as inactive; Start
	/// lowers it from 3 to 2 when the camera is 240 pixels wide or less.
	/// </summary>
	private int maxguan=3;
	// Use this for initialization
	void Start () {
		GameObject MDobj=GameObject.FindGameObjectWithTag("data");
		MD=MDobj.GetComponent(typeof(ManData))as ManData;
		Camera cm=GameObject.Find("Main Camera").GetComponent(typeof(Camera))as Camera;
		if(cm.pixelWidth<=240){
			maxguan=2;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			Camera cm=GameObject.Find("Main Camera").GetComponent(typeof(Camera))as Camera;
			if(cm!=null){
				Ray ray=cm.ScreenPointToRay(Input.mousePosition);
				// Mask 1<<8 limits the ray to layer 8, so a button must sit on that layer to be
				// hit.
				Physics.Raycast(ray,out hitt,Mathf.Infinity,1<<8);
				if(null!=hitt.transform && hitt.transform.gameObject==gameObject)
				{
					MD.PlaySource("menubutog",false,1);
					exSprite img= GetComponent(typeof(exSprite))as exSprite;
					// A button is inactive in two cases: OverNext at level MaxLevel-1 with current
					// man equal to maxguan, or BackBut at level 0 with man 0. Because && binds
					// tighter than ||, each line is one whole case. An inactive button keeps its
					// sprite, but the press source above still plays.
					if(MD.GetCurrentLevel()==MD.MaxLevel-1 && MD.GetCurrentMan()==maxguan && gameObject.name.IndexOf("OverNext")>=0
					  || MD.GetCurrentLevel()==0 && MD.GetCurrentMan()==0 && gameObject.name.IndexOf("BackBut")>=0){
					}else if(downName.Length>0){
						int index=img.atlas.GetIndexByName(downName);
						if(index!=img.index)
							img.SetSprite(img.atlas,index);
					}
				}else{
					// A press that hits another object or nothing resets this button to upName, so
					// only the button under the pointer shows pressed.
					if(MD.GetCurrentLevel()==MD.MaxLevel-1 && MD.GetCurrentMan()==maxguan && gameObject.name.IndexOf("OverNext")>=0
					  || MD.GetCurrentLevel()==0 && MD.GetCurrentMan()==0 && gameObject.name.IndexOf("BackBut")>=0){
					}else{
						exSprite img= GetComponent(typeof(exSprite))as exSprite;
						if(upName.Length>0){
							int index=img.atlas.GetIndexByName(upName);
							if(index!=img.index)
								img.SetSprite(img.atlas,index);
						}
					}
				}
			}
		}else if(Input.GetMouseButtonUp(0)){
			Camera cm=GameObject.Find("Main Camera").GetComponent(typeof(Camera))as Camera;
			if(cm!=null){
				Ray ray=cm.ScreenPointToRay(Input.mousePosition);
				Physics.Raycast(ray,out hitt,Mathf.Infinity,1<<8);
				if(null!=hitt.transform && hitt.transform.gameObject==gameObject)
				{
					exSprite img= GetComponent(typeof(exSprite))as exSprite;
					// Here the inactive check governs only the release source and sprite; the name
					// dispatch below still runs for an inactive button.
					if(MD.GetCurrentLevel()==MD.MaxLevel-1 && MD.GetCurrentMan()==maxguan && gameObject.name.IndexOf("OverNext")>=0
					  || MD.GetCurrentLevel()==0 && MD.GetCurrentMan()==0 && gameObject.name.IndexOf("BackBut")>=0){
					}else{
						MD.PlaySource("button",false,1);
						if(upName.Length>0){
							int index=img.atlas.GetIndexByName(upName);
							if(index!=img.index)
								img.SetSprite(img.atlas,index);
						}
					}
					// The tests run in order with case-sensitive substring matching, and the first
					// match wins. Any name containing start is caught here. SbackBut and SmenuBut
					// never match BackBut or MenuBut, because their lowercase letters differ.
					if(hitt.transform.gameObject.name.IndexOf("start")>=0){
						Application.LoadLevel("SelectL");
					}else if(hitt.transform.gameObject.name.IndexOf("55but")>=0){
						Debug.Log("Click 55but");
						// The four digit buttons map to current man 0 to 3 (55but 0, 66but 1,
						// 77but 2, 88but 3), each resetting the level to 0 before loading lev1.
						MD.SetCurrentMan(0);
						MD.SetCurrentLevel(0);
						Application.LoadLevel("lev1");
					}else if(hitt.transform.gameObject.name.IndexOf("66but")>=0){
						MD.SetCurrentMan(1);
						MD.SetCurrentLevel(0);
						Application.LoadLevel("lev1");
					}else if(hitt.transform.gameObject.name.IndexOf("77but")>=0){
						MD.SetCurrentMan(2);
						MD.SetCurrentLevel(0);
						Application.LoadLevel("lev1");
					}else if(hitt.transform.gameObject.name.IndexOf("88but")>=0){
						MD.SetCurrentMan(3);
						MD.SetCurrentLevel(0);
						Application.LoadLevel("lev1");
					}else if(hitt.transform.gameObject.name.IndexOf("LbackBut")>=0){
						Application.LoadLevel("start");
					}else if(hitt.transform.gameObject.name.IndexOf("SbackBut")>=0){
						Application.LoadLevel("SelectL");
					}else if(hitt.transform.gameObject.name.IndexOf("SmenuBut")>=0){
						Application.LoadLevel("start");
					}else if(hitt.transform.gameObject.name.IndexOf("OverReplay")>=0){
						UIControl uic= GameObject.Find("UI").GetComponent(typeof(UIControl))as UIControl;
						uic.Replay();
					}else if(hitt.transform.gameObject.name.IndexOf("OverNext")>=0){
						UIControl uic= GameObject.Find("UI").GetComponent(typeof(UIControl))as UIControl;
						uic.Next();
					}else if(hitt.transform.gameObject.name.IndexOf("BackBut")>=0){
						UIControl uic= GameObject.Find("UI").GetComponent(typeof(UIControl))as UIControl;
						uic.PreLevel();
					}else if(hitt.transform.gameObject.name.IndexOf("ReplayBut")>=0){
						UIControl uic= GameObject.Find("UI").GetComponent(typeof(UIControl))as UIControl;
						uic.MenuReplay();
					}else if(hitt.transform.gameObject.name.IndexOf("MenuBut")>=0){
						Application.LoadLevel("SelectL");
					}else if(hitt.transform.gameObject.name.IndexOf("OverMenu")>=0){
						Application.LoadLevel("SelectL");
					}else if(hitt.transform.gameObject.name.IndexOf("more")>=0){
						StartAd Start= GameObject.Find("logo").GetComponent(typeof(StartAd))as StartAd;
						Start.CallMoreActivity();
					}else if(hitt.transform.gameObject.name.IndexOf("help")>=0){
						StartAd Start= GameObject.Find("logo").GetComponent(typeof(StartAd))as StartAd;
						Start.CallShareApp();
					}else if(hitt.transform.gameObject.name.IndexOf("LaterBut")>=0){
						UIControl uic= GameObject.Find("UI").GetComponent(typeof(UIControl))as UIControl;
						uic.RateOver();
					}else if(hitt.transform.gameObject.name.IndexOf("RateBut")>=0){
						UIControl uic= GameObject.Find("UI").GetComponent(typeof(UIControl))as UIControl;
						MD.bRate=1;
						MD.SaveRate();
						uic.ShowRateDlg();
						uic.RateOver();
					}else if(hitt.transform.gameObject.name.IndexOf("ExitBut")>=0){
						StartAd Start= GameObject.Find("logo").GetComponent(typeof(StartAd))as StartAd;
						Start.CallAdSplash();
					}
				}else{
					// A release off this button restores upName unless it is inactive, which
					// undoes the press sprite when the pointer moved away before release.
					if(MD.GetCurrentLevel()==MD.MaxLevel-1 && MD.GetCurrentMan()==maxguan && gameObject.name.IndexOf("OverNext")>=0
					  || MD.GetCurrentLevel()==0 && MD.GetCurrentMan()==0 && gameObject.name.IndexOf("BackBut")>=0){
					}else{
						exSprite img= GetComponent(typeof(exSprite))as exSprite;
						if(upName.Length>0){
							int index=img.atlas.GetIndexByName(upName);
							if(index!=img.index)
								img.SetSprite(img.atlas,index);
						}
					}
				}
			}
		}
	}
}
