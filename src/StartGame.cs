/*
 * Runs the start-menu scene. It makes sure a data object exists, starts the menu music, slides the
 * buttons in, scales the logo and icons in with iTween, and plays idle animations. LightDown and
 * LightUpfun name each other as oncomplete callbacks, so logo2 fades out over 2 s, waits 1 s,
 * fades back in over 2 s, and repeats for as long as the scene runs. Update shows and hides the
 * blink, smile and shine objects on random timers measured against Time.fixedTime.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {
	public GameObject ObjData;
	private ManData MD;
	private GameObject LightUp;

	private GameObject BlinkObj;
	private GameObject SmileObj;
	private	GameObject ShineObj;
	private float BlinkTime;
	private float SmileTime;
	private float BlinkUse;
	private float SmileUse;
	private float usetime=2;
		
	void Awake()
	{
		// ObjData is created only when no object tagged "data" exists, so the tag lookup in Start
		// has something to find.
		if (GameObject.FindGameObjectsWithTag ("data").Length <= 0) {
			Instantiate (ObjData);		
		}

	}

	// Use this for initialization
	void Start () {
		Debug.Log ("Camera w="+camera.pixelWidth+",h="+camera.pixelHeight);

		BlinkTime=Time.fixedTime;
		SmileTime=BlinkTime;
		BlinkUse=Random.Range(1.0f,5.0f);
		SmileUse=Random.Range(1.0f,5.0f);

		MD= (ManData)GameObject.FindGameObjectWithTag("data").GetComponent(typeof(ManData));	
		// This check keeps the menu track from restarting if it is already playing.
		if (!MD.isPlaying ("menubgog")) {
			MD.PlaySource("menubgog",true,2);
		}

		LightUp = GameObject.Find ("logo2");
		// Each object is found before it is deactivated, because GameObject.Find does not return
		// inactive objects.
		BlinkObj=GameObject.Find ("blink");
		BlinkObj.active=false;
		SmileObj=GameObject.Find ("smile");
		SmileObj.active=false;
		ShineObj=GameObject.Find ("shine");
		ShineObj.active=false;

		GameObject lgo=GameObject.Find ("more");
		// The button slides to x = 0 and keeps its y and z, over usetime - 1 = 1 second.
		iTween.MoveTo(lgo, iTween.Hash("position", new Vector3(0, lgo.transform.position.y, lgo.transform.position.z), "time", usetime-1.0,"easetype", iTween.EaseType.easeOutExpo,"delay",0));
		lgo=GameObject.Find ("start");
		iTween.MoveTo(lgo, iTween.Hash("position", new Vector3(0, lgo.transform.position.y, lgo.transform.position.z), "time", usetime-1f,"easetype", iTween.EaseType.easeOutExpo,"delay",0));
		lgo=GameObject.Find ("ExitBut");
		iTween.MoveTo(lgo, iTween.Hash("position", new Vector3(0, lgo.transform.position.y, lgo.transform.position.z), "time", usetime-1f,"easetype", iTween.EaseType.easeOutExpo,"delay",0));

		lgo=GameObject.Find ("logo");
		// When this 2-second scale finishes, it calls LightDown, which starts the endless fade
		// loop on logo2.
		iTween.ScaleTo(lgo, iTween.Hash("scale", new Vector3(1, 1, 1), "time", usetime,"easetype", iTween.EaseType.easeOutExpo,"delay",0,"oncompletetarget", gameObject, "oncomplete", "LightDown"));
		lgo=GameObject.Find ("sound");
		iTween.ScaleTo(lgo, iTween.Hash("scale", new Vector3(1, 1, 1), "time", usetime,"easetype", iTween.EaseType.easeOutExpo,"delay",0));
		lgo=GameObject.Find ("music");
		iTween.ScaleTo(lgo, iTween.Hash("scale", new Vector3(1, 1, 1), "time", usetime,"easetype", iTween.EaseType.easeOutExpo,"delay",0));
		lgo=GameObject.Find ("help");
		iTween.ScaleTo(lgo, iTween.Hash("scale", new Vector3(1, 1, 1), "time", usetime,"easetype", iTween.EaseType.easeOutExpo,"delay",0));

		lgo=GameObject.Find ("rotate");
		// In iTween, a RotateBy amount of -1 on z is one full turn, so this spins once every 10 s,
		// looping.
		iTween.RotateBy(lgo, iTween.Hash("amount", new Vector3(0, 0, -1), "time", 10f,"looptype", iTween.LoopType.loop,"easetype", iTween.EaseType.linear));
	}

	void LightDown()
	{
		iTween.FadeTo(LightUp, iTween.Hash("alpha", 0.0f, "time", 2f,"easetype", iTween.EaseType.linear,"delay",0f,"oncompletetarget", gameObject, "oncomplete", "LightUpfun"));
	}

	void LightUpfun()
	{
		iTween.FadeTo(LightUp, iTween.Hash("alpha", 1.0f, "time", 2f,"easetype", iTween.EaseType.linear,"delay",1f,"oncompletetarget", gameObject, "oncomplete", "LightDown"));
	}

	// Update is called once per frame
	void Update () {
		// The blink object stays hidden for 1–5 s and shows for 0.2–0.8 s. For example, with
		// BlinkTime 10 and BlinkUse 3, it turns on once fixedTime passes 13.
		if (BlinkTime + BlinkUse < Time.fixedTime) {
			if (BlinkObj.active) {
				BlinkObj.active=false;
				BlinkTime=Time.fixedTime;
				BlinkUse=Random.Range(1.0f,5.0f);
			} else {
				BlinkObj.active=true;
				BlinkTime=Time.fixedTime;
				BlinkUse=Random.Range(0.2f,0.8f);
			}
		}

		if (SmileTime + SmileUse < Time.fixedTime) {
			if(SmileObj.active)
			{
				// The looping rotation added when the shine was shown is stopped before the object
				// is hidden.
				iTween.Stop(ShineObj);
				SmileObj.active=false;
				ShineObj.active=false;
			}else{
				SmileObj.active=true;
				ShineObj.active=true;
				iTween.RotateBy(ShineObj, iTween.Hash("amount", new Vector3(0, 0, -1), "time", 2f,"looptype", iTween.LoopType.loop,"easetype", iTween.EaseType.linear));

			}
			// Both branches reset the timer, so the smile is shown for 1–5 s and hidden for 1–5 s.
			SmileTime=Time.fixedTime;
			SmileUse=Random.Range(1.0f,5.0f);
		}
	}
}
