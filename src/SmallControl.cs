/*
 * Drives a level-select screen of three horizontally sliding pages, LM1, LM2 and LM3. Awake calls
 * Java methods on the current Android activity through JNI and keeps global references, which
 * OnDestroy releases after a final call. Start shifts the pages by the current page index and
 * numbers every level cell. Update drags all pages together with the first touch and snaps them to
 * a page boundary on release. A mouse release that was not a drag opens the tapped level if its
 * state is 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SmallControl : MonoBehaviour {
	/// <summary>
	/// Global JNI references created in InitAndroidCall; they stay valid across frames until
	/// OnDestroy deletes them.
	/// </summary>
	private IntPtr obj_Activity;
	private IntPtr cls_OurAppNameActivityClass;
	private int curlevl;
	/// <summary>
	/// Set to 0 when a touch begins, 1 while the touch has moved less than ClickDis in x, and 2
	/// once it is a drag. On release, 0 and 1 both count as a tap.
	/// </summary>
	private int MoveState;
	private float MoveAdd;
	private ManData MD;
	private GameObject ClickObj;
	private Vector3 StartPos;
	private Camera cm;
	private List<GameObject> LevList=new List<GameObject>();
	private float ClickDis=10;
	private float MoveDis=50;
	/// <summary>
	/// ScaleDis is the x spacing the code uses between pages. ReturnDis caps how far the end pages
	/// may be dragged past x 0, and decides whether a released drag snaps to the next page or back.
	/// </summary>
	private float ScaleDis=340;
	private float ReturnDis=80;
	private void Awake()
	{
		AndroidJNI.AttachCurrentThread();
		InitAndroidCall();//android端初始化函数
		CallAdDisplay(2);//调用android端启动广告函数
	}
	
	void InitAndroidCall()
	{
		IntPtr cls_UnityPlayer = AndroidJNI.FindClass( "com/unity3d/player/UnityPlayer" ); 
		IntPtr fid_Activity = AndroidJNI.GetStaticFieldID( cls_UnityPlayer, "currentActivity", "Landroid/app/Activity;" );
		// NewGlobalRef is needed because the object and class from GetStaticObjectField and
		// FindClass are local references that expire with the JNI frame.
		obj_Activity = AndroidJNI.NewGlobalRef( AndroidJNI.GetStaticObjectField( cls_UnityPlayer, fid_Activity ) );
		cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef( AndroidJNI.FindClass( "com/eltania/flow/FlowTapActivity" ) );
	}
	
	void CallAdDisplay(int pos)
	{
		IntPtr method_StartAd = AndroidJNI.GetMethodID( cls_OurAppNameActivityClass, "StartAd", "(I)V" ); 
		// (I)V is the JNI signature of a method taking one int and returning void. The call is
		// made only when the activity is an instance of that class; otherwise nothing happens.
		if(AndroidJNI.IsInstanceOf( obj_Activity, cls_OurAppNameActivityClass ))
		{
			jvalue[] jva=new jvalue[1];
			jva [0].i=pos;
			AndroidJNI.CallVoidMethod(obj_Activity, method_StartAd,jva); 
		}
	}
	void CallAdClose()
	{
		IntPtr method_EndAd = AndroidJNI.GetMethodID( cls_OurAppNameActivityClass, "EndAd", "()V" ); 
		if(AndroidJNI.IsInstanceOf( obj_Activity, cls_OurAppNameActivityClass ))
		{
			jvalue[] jva=new jvalue[1];
			AndroidJNI.CallVoidMethod(obj_Activity, method_EndAd,jva); 
		}
	}
	// Use this for initialization
	void Start () {
		MoveState=0;
		cm=GameObject.Find("Main Camera").camera;
		GameObject MDobj=GameObject.FindGameObjectWithTag("data");
		MD=MDobj.GetComponent(typeof(ManData))as ManData;
		if(!MD.isPlaying("menubgog")){
			MD.PlaySource("menubgog",true,2);
		}
		// Each page holds 20 levels, so integer division gives the page index; for example, level
		// 45 gives page 2.
		curlevl=MD.GetCurrentLevel()/20;
		GameObject Titleobj=GameObject.Find("Title");
		exSprite sp=Titleobj.GetComponent(typeof(exSprite))as exSprite;
		switch(MD.GetCurrentMan()){
		case 0:
			sp.SetSprite(sp.atlas,sp.atlas.GetIndexByName("ls_txt_5x5"));
			break;
		case 1:
			sp.SetSprite(sp.atlas,sp.atlas.GetIndexByName("ls_txt_6x6"));
			break;
		case 2:
			sp.SetSprite(sp.atlas,sp.atlas.GetIndexByName("ls_txt_7x7"));
			break;
		case 3:
			sp.SetSprite(sp.atlas,sp.atlas.GetIndexByName("ls_txt_8x8"));
			break;
		}
		Debug.Log("CurrentMan="+curlevl);
		Vector3 offset=new Vector3(-curlevl*ScaleDis,0,0);
		GameObject Levobj=GameObject.Find("LM1");
		Levobj.transform.Translate(offset);
		LevList.Add(Levobj);
		Levobj=GameObject.Find("LM2");
		Levobj.transform.Translate(offset);
		LevList.Add(Levobj);
		Levobj=GameObject.Find("LM3");
		Levobj.transform.Translate(offset);
		LevList.Add(Levobj);
		// Child i of page p gets level index p*20+i, so page 1 child 3 is level 23. The list must
		// keep the order LM1 to LM3.
		for(int p=0;p<LevList.Count;p++)
			for(int i=0;i<LevList[p].transform.childCount;i++)
				(LevList[p].transform.GetChild(i).GetComponent(typeof(LevSelect))as LevSelect).StartRun(p*20+i,null);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount>0){
			if(Input.GetTouch(0).phase==TouchPhase.Began){
				Debug.Log("Mouse Click Down");
				MoveState=0;
				MoveAdd=0;
				Vector3 pos=cm.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y,0));
				StartPos=pos;
				if(MoveState==0 || MoveState==1){
					int LIdx=-1;
					// The page within 10 units of x 0 counts as the visible one. Only its cells
					// are hit-tested, each with a 40-unit box.
					for(int i=0;i<LevList.Count;i++){
						if(LevList[i].transform.position.x>-10)
							if(LevList[i].transform.position.x<10){
								LIdx=i;
								Debug.Log("Find Cur Levs ="+i);
								break;
							}
					}
					if(LIdx>=0){
						Vector3 mousepos=cm.ScreenToWorldPoint(Input.mousePosition);
						int cout=LevList[LIdx].transform.childCount;
						for(int i=0;i<cout;i++){
							GameObject obj=LevList[LIdx].transform.GetChild(i).gameObject;
							
							if(Mathf.Abs(mousepos.x-obj.transform.position.x)<40){
								if(Mathf.Abs(mousepos.y-obj.transform.position.y)<=40){
									Debug.Log("Change Lev pic");
									ClickObj=obj;
									LevSelect lvsel=ClickObj.GetComponent(typeof(LevSelect))as LevSelect;
									lvsel.ClickDown();
									break;
								}
							}
						}
					}
				}
				
			}else if(Input.GetTouch(0).phase==TouchPhase.Moved){
				Vector3 pos=cm.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y,0));
				if(MoveState<=1){
					MoveAdd+=pos.x-StartPos.x;
					// StartPos moves on every Moved event, so MoveAdd sums per-frame deltas into
					// the total x travel of the touch.
					StartPos.Set(pos.x,pos.y,pos.z);
					if(Mathf.Abs(MoveAdd)<ClickDis){
						MoveState=1;
					}else{
						MoveState=2;
					}
				}else if(MoveState==2){
					MoveAdd+=pos.x-StartPos.x;
					Vector3 offset=new Vector3(pos.x-StartPos.x,0,0);
					StartPos.Set(pos.x,pos.y,pos.z);
					if(offset.x>0){
						// A drag that would push the first page past ReturnDis, or the last page
						// past -ReturnDis, is dropped for this frame. StartPos was already
						// updated, so the blocked movement is lost rather than applied later.
						if(LevList[0].transform.position.x+offset.x>ReturnDis){
						  return;
						}
					}else{
						if(LevList[LevList.Count-1].transform.position.x+offset.x<-ReturnDis)
							return;
					}
					int cout=LevList.Count;
					GameObject levobj=null;
					for(int i=0;i<cout;i++){
						levobj=LevList[i];
						levobj.transform.Translate(offset);
					}
				}
				
			}else if(Input.GetTouch(0).phase==TouchPhase.Ended || Input.GetTouch(0).phase==TouchPhase.Canceled){
				if(ClickObj!=null){
					LevSelect lvsel=ClickObj.GetComponent(typeof(LevSelect))as LevSelect;
					lvsel.ClickUp();
					ClickObj=null;
				}
				if(MoveState==0 || MoveState==1){
				}else if(MoveState==2){
					MD.PlaySource("button",false,1);
					// A positive MoveAdd means a right drag. The first page between ReturnDis and
					// ScaleDis snaps to ScaleDis, and one between 0 and ReturnDis snaps to 0. With
					// 340 and 80, a page at 150 moves 190 to reach 340, and a page at 50 moves
					// -50; if no page qualifies, the offset stays 0.
					if(MoveAdd>0){
						int cout=LevList.Count;
						GameObject levobj=null;
						float offset=0;
						for(int i=0;i<cout;i++){
							levobj=LevList[i];
							if(levobj.transform.position.x>ReturnDis){
								if(levobj.transform.position.x<=ScaleDis){
									offset=ScaleDis-levobj.transform.position.x;
									break;
								}
							}else if(levobj.transform.position.x>=0){
								if(levobj.transform.position.x<=ReturnDis){
									offset=0-levobj.transform.position.x;
									break;
								}
							}
						}
						for(int i=0;i<cout;i++){
							levobj=LevList[i];
							iTween.MoveAdd(levobj,iTween.Hash("amount",new Vector3(offset,0,0),
					                                     "time",0.3f,"easetype",                                                                           
					                                     iTween.EaseType.easeInOutExpo));
						}
					}else{
						int cout=LevList.Count;
						GameObject levobj=null;
						float offset=0;
						for(int i=0;i<cout;i++){
							levobj=LevList[i];
							if(levobj.transform.position.x<-ReturnDis){
								if(levobj.transform.position.x>=-ScaleDis){
									// This is the mirror case for a left drag: a page at -150
									// gives 150-340, an offset of -190, so it lands at -340.
									offset=(Mathf.Abs(levobj.transform.position.x)-ScaleDis);
									break;
								}
							}else if(levobj.transform.position.x<=0){
								if(levobj.transform.position.x>=-ReturnDis){
									offset=0-levobj.transform.position.x;
									break;
								}
							}
						}
						for(int i=0;i<cout;i++){
							levobj=LevList[i];
							iTween.MoveAdd(levobj,iTween.Hash("amount",new Vector3(offset,0,0),
					                                     "time",0.3f,"easetype",                                                                           
					                                     iTween.EaseType.easeInOutExpo));
						}
					}
				}
			}
			
		}
		if(Input.GetMouseButtonUp(0)){
			// MoveState keeps its value until the next touch Began, so a release after a drag does
			// not open a level.
			if(MoveState==0 || MoveState==1){
				int LIdx=-1;
				for(int i=0;i<LevList.Count;i++){
					if(LevList[i].transform.position.x>-10)
						if(LevList[i].transform.position.x<10){
							LIdx=i;
							break;
						}
				}
				if(LIdx>=0){
					Vector3 mousepos=cm.ScreenToWorldPoint(Input.mousePosition);
					int cout=LevList[LIdx].transform.childCount;
					for(int i=0;i<cout;i++){
						GameObject obj=LevList[LIdx].transform.GetChild(i).gameObject;
						
						if(Mathf.Abs(mousepos.x-obj.transform.position.x)<40){
							if(Mathf.Abs(mousepos.y-obj.transform.position.y)<=40){
								LevSelect lvsel=obj.GetComponent(typeof(LevSelect))as LevSelect;
								ManData.LevlelData ld=MD.GetLD(MD.GetCurrentMan(),lvsel.GetLevIndex());
								// Only levels whose State is 1 open. The level is set and saved in
								// MD before LoadLev loads.
								if(ld.State==1){
									MD.PlaySource("button",false,1);
									MD.StopPlay("menubgog");
									MD.SetCurrentLevel(lvsel.GetLevIndex());
									MD.SaveCurrentLevel(lvsel.GetLevIndex());
									Application.LoadLevel("LoadLev");
								}
							}
						}
					}
				}
			}
			
		}
	}
	void OnDestroy(){
		// CallAdClose must run before the global references are deleted, since it uses both.
		CallAdClose();
		AndroidJNI.DeleteGlobalRef(obj_Activity);
		AndroidJNI.DeleteGlobalRef(cls_OurAppNameActivityClass);
	}
}
