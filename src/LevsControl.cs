/*
 * Runs a horizontal swipe menu of grid-size groups found by the names L55 to L88, and makes
 * Android calls through JNI. Awake attaches the thread, caches global references to the current
 * activity and to an activity class, and calls StartAd with 2; OnDestroy calls EndAd and releases
 * both references. Start plays the menu music if it is not already playing and shifts every group
 * so the saved group sits where the first one was. Update lets one finger drag all groups
 * together, snaps them on release, and treats a tap on the centred group as a selection that loads
 * the SmallLev scene.
 */
using UnityEngine;

public class LevsControl : MonoBehaviour 
{
    System.IntPtr obj_Activity;
    System.IntPtr cls_OurAppNameActivityClass;

    void Awake()
    {
        // The thread is attached before any other AndroidJNI call made by this component.
        AndroidJNI.AttachCurrentThread();
        InitAndroidCall();
        CallAdDisplay(2);
    }
    void InitAndroidCall()
    {
        System.IntPtr cls_UnityPlayer = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        System.IntPtr field_Activity = AndroidJNI.GetStaticFieldID(cls_UnityPlayer, "currentActivity", "Landroid/app/Activity;");
        // FindClass and field reads return local references, so global references keep the
        // activity and the class valid after this call; OnDestroy deletes both.
        obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(cls_UnityPlayer, field_Activity));

        cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/flow/FlowTapActivity"));
    }
    void CallAdDisplay(int pos)
    {

        // The signature (I)V means one int argument and a void return.
        System.IntPtr method_StartAd = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartAd", "(I)V");
        // call Java class

        if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            // parms[0] carries pos as that int; the call is made only when the current activity is
            // an instance of the cached class.
            jvalue[] parms = new jvalue[1];
            parms[0].i = pos;
            AndroidJNI.CallVoidMethod(obj_Activity, method_StartAd, parms);


        }
    }
    void CallAdClose()
    {

        // The signature ()V means no arguments and a void return.
        System.IntPtr method_EndAd = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "EndAd", "()V");
        // call Java class

        if (AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))
        {
            // As with StartAd, the call is made only when the activity is an instance of the
            // cached class.
            jvalue[] parms = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity, method_EndAd, parms);
        }
    }
    /// <summary>
    /// These distances are in world units. ClickDis is how far a drag may go and still count as a
    /// tap. ReturnDis is both the overscroll limit at the list ends and the snap threshold.
    /// ScaleDis is the step one group moves.
    /// </summary>
    float ClickDis = 10f;
    float MoveDis = 50f;
    float ScaleDis = 340f;
    float ReturnDis = 80f;
    int curlevl;
    int MoveState;       //0:未开始移动 1:尚未判定是否为移动状态 2：移动状态
    /// <summary>
    /// MoveAdd sums the x movement of the current touch since it began; its sign picks the snap
    /// direction on release.
    /// </summary>
    float MoveAdd;
    ManData MD;
    System.Collections.Generic.List<GameObject> LevList = new System.Collections.Generic.List<GameObject>();
    // Use this for initialization
    Vector3 StartPos;
    Camera cm;
	void Start () 
    {

        MoveState = 0;
        cm = GameObject.Find("Main Camera").camera;
        GameObject TempObj = GameObject.FindGameObjectWithTag("data");
        MD =(ManData)TempObj.GetComponent(typeof(ManData));
        if (MD.isPlaying("menubgog") == false)
        {
            MD.PlaySource("menubgog", true, 2);
        }
        curlevl = MD.GetCurrentMan();
        Debug.Log("CurrentMan="+curlevl);
        // Shifts every group left by curlevl steps: with curlevl 2 and ScaleDis 340, each group
        // moves -680 in x, bringing index 2 to where index 0 sat.
        Vector3 VecTrans = new Vector3(-curlevl * ScaleDis, 0, 0);

        GameObject L0 = GameObject.Find("L55");
        L0.transform.Translate(VecTrans);
        LevList.Add(L0);
        L0 = GameObject.Find("L66");
        L0.transform.Translate(VecTrans);
        LevList.Add(L0);
        L0 = GameObject.Find("L77");
        L0.transform.Translate(VecTrans);
        LevList.Add(L0);
        // On screens 240 pixels wide or less, L88 is disabled and left out, so LevList has three
        // entries and taps can select only indexes 0 to 2.
        if (cm.pixelWidth > 240)
        {
            L0 = GameObject.Find("L88");
            L0.transform.Translate(VecTrans);
            LevList.Add(L0);
        }
        else
        {
            L0 = GameObject.Find("L88");
            L0.active = false;
        }
        GameObject SelObj = LevList[curlevl];
        exSprite es = (exSprite)SelObj.GetComponent(typeof(exSprite));
        // The selected group starts at full scale.
        es.scale = new Vector2(1.0f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                MoveState = 0;
                MoveAdd = 0;
                // Began resets the drag: MoveState and MoveAdd go to 0, and StartPos becomes the
                // world point under the finger.
                Vector3 VT = cm.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
                StartPos = VT;
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector3 VecBack = cm.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
                if (MoveState <= 1)
                {
                    // Until the total drag reaches ClickDis, moves only accumulate. For example,
                    // moves of 4 and then 7 units give MoveAdd 11, which is not below 10, so
                    // MoveState turns 2 and later moves scroll the groups.
                    MoveAdd += VecBack.x - StartPos.x;
                    StartPos.Set(VecBack.x, VecBack.y, VecBack.z);
                    if (Mathf.Abs(MoveAdd) < ClickDis)
                    {
                        MoveState = 1;
                    }
                    else
                    {
                        MoveState = 2;
                    }
                }
                else if (MoveState == 2)
                {
                    MoveAdd += VecBack.x - StartPos.x;

                    // Only the step since the previous Moved event is applied, and StartPos is
                    // advanced first, so the groups follow the finger event by event.
                    Vector3 Vec = new Vector3(VecBack.x - StartPos.x, 0, 0);
                    StartPos.Set(VecBack.x, VecBack.y, VecBack.z);
                    // A step is dropped when it would carry the first group right of ReturnDis or
                    // the last group left of -ReturnDis, which limits overscroll to 80 units at
                    // each end.
                    if (Vec.x > 0)
                    {
                        if (LevList[0].transform.position.x + Vec.x > ReturnDis)
                        {
                            return;
                        }
                    }else 
                    {
                        if (LevList[LevList.Count - 1].transform.position.x + Vec.x < -ReturnDis)
                        {
                            return;
                        }
                    }
                    int TempCount = LevList.Count;
                    GameObject TempObj = null;
                    for (int i = 0; i < TempCount; i++)
                    {
                        TempObj = LevList[i];
                        TempObj.transform.Translate(Vec);
                    }

                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                if (MoveState == 2)
                {
                    MD.PlaySource("button",false,1);
                    // After a drag, a release moves every group by one shared amount with
                    // iTween.MoveAdd over 0.3 s. The amount comes from the first group, in list
                    // order, that lies in the window checked below.
                    if (MoveAdd > 0)
                    {
                        int TempCount = LevList.Count;
                        GameObject TempObj = null;
                        float MoveDis = 0;
                        for (int i = 0; i < TempCount; i++)
                        {
                            TempObj = LevList[i];
                            // For a rightward drag, a group between ReturnDis and ScaleDis moves
                            // on to ScaleDis (x 200 moves +140). A group between 0 and ReturnDis
                            // moves back to 0 (x 50 moves -50). If no group fits, the amount is 0.
                            if (TempObj.transform.position.x > ReturnDis)
                            {
                                if (TempObj.transform.position.x <= ScaleDis)
                                {
                                    MoveDis = ScaleDis - TempObj.transform.position.x;
                                    break;
                                }
                            }
                            else if (TempObj.transform.position.x >= 0)
                            {
                                if (TempObj.transform.position.x <= ReturnDis)
                                {
                                    MoveDis = -TempObj.transform.position.x;
                                    break;
                                }
                            }
                        }
                        for(int i=0;i<TempCount;i++)
                        {
                            TempObj = LevList[i];
                            iTween.MoveAdd(TempObj, iTween.Hash("amount", new Vector3(MoveDis, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.easeInOutExpo));
                        }
                    }
                    else
                    {
                        int TempCount = LevList.Count;
                        GameObject TempObj = null;
                        float MoveDis = 0;
                        for (int i = 0; i < TempCount; i++)
                        {
                            TempObj = LevList[i];
                            // A leftward drag mirrors this: x -200 gives 200 - 340 = -140, moving
                            // on to -340, and x -50 gives +50, moving back to 0.
                            if (TempObj.transform.position.x < -ReturnDis)
                            {
                                if (TempObj.transform.position.x >= -ScaleDis)
                                {
                                    MoveDis = Mathf.Abs(TempObj.transform.position.x) - ScaleDis;
                                    break;
                                }
                            }
                            else if (TempObj.transform.position.x <= 0)
                            {
                                if (TempObj.transform.position.x >= -ReturnDis)
                                {
                                    MoveDis = -TempObj.transform.position.x;
                                    break;
                                }
                            }
                        }
                        for (int i = 0; i < TempCount; i++)
                        {
                            TempObj = LevList[i];
                            iTween.MoveAdd(TempObj, iTween.Hash("amount", new Vector3(MoveDis, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.easeInOutExpo));
                        }
                    }
                }
            }
        }
        // A release counts as a tap only when MoveState shows the drag never reached ClickDis.
        if (Input.GetMouseButtonUp(0))
        {
            if (MoveState == 0 || MoveState == 1 )
            {
                int index = -1;
                for (int i = 0; i < LevList.Count; i++)
                {
                    // The selectable group is the first one within 10 units of x = 0, which is the
                    // centred one after snapping.
                    if (LevList[i].transform.position.x > -10.0f)
                    {
                        if (LevList[i].transform.position.x < 10.0f)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                if (index >= 0)
                {
                    exSprite sp = (exSprite)LevList[index].GetComponent(typeof(exSprite));
                    Vector3 v = GameObject.Find("Main Camera").camera.ScreenToWorldPoint(Input.mousePosition);
                    // The hit test compares the tap against the sprite's half width and half
                    // height around world x = 0, y = 0, not around the group's own position.
                    if (Mathf.Abs(v.x) < sp.width*1/2 && Mathf.Abs(v.y) <= sp.height*1/2)
                    {
                        MD.PlaySource("button", false, 1);
                        // The chosen index is set and saved, the current level is set from
                        // MD.GetManLevelCur for that index, and then the SmallLev scene loads.
                        MD.SetCurrentMan(index);
                        MD.SaveCurrentMan(index);
                        MD.SetCurrentLevel(MD.GetManLevelCur(MD.GetCurrentMan()));
                        Application.LoadLevel("SmallLev");
                    }
                }
            }

        }
	}
    void OnDestroy()
    {
        // EndAd is called before the global references are deleted, because CallAdClose still uses
        // both of them.
        CallAdClose();
        AndroidJNI.DeleteGlobalRef(obj_Activity);
        AndroidJNI.DeleteGlobalRef(cls_OurAppNameActivityClass);
    }
}
