/*
 * Animates one light sprite. Start scales it in from 0.2, and LianOver adds a light_0 sprite
 * behind it and a LightOn effect in front, fading this sprite to 0.3 alpha and back before
 * removing the effect. willbroken starts a flicker chain in which brokestart and brokeend call
 * each other through iTween fade callbacks. After seven brokestart calls the light switches to its
 * broken sprite and spawns the LightBroken effect. state runs 0 idle, 1 flickering, 2 broken
 * effect playing, 3 effect removed by Update.
 */
using UnityEngine;

public class Deng : MonoBehaviour {

    private string brokenname = "light_1_broken";
    private string light0name = "light_0";
    GameObject Light0;
    int NormalIndex;
    public int type;
    public int state;

    /// <summary>
    /// Counts brokestart calls. Below 3 the flicker fades are slower, and past 6 the light breaks.
    /// </summary>
    int ShanCount;
    bool bNotify = false;
    GameObject lb;
    GameObject ln;
    ManData MD;
    GameObject lv;
	// Use this for initialization
	void Start () {
        GameObject TempObj = GameObject.FindGameObjectWithTag("data");
        MD = (ManData)TempObj.GetComponent(typeof(ManData));
	    exSprite sp = (exSprite)this.GetComponent(typeof(exSprite));
        NormalIndex = sp.index;
        state = 0;
        // Grows the object from 0.2 of its scale back to its current scale over one second.
        iTween.ScaleFrom(this.gameObject, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1), "time", 1f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0));
    }
	
	// Update is called once per frame
	void Update () {
        // lb is the LightBroken copy made in brokestart. Once it has no children left, the effect
        // is over, so lb is destroyed and state becomes 3. The state test comes first, so lb is
        // read only after it has been assigned.
        if (state == 2&&lb.transform.childCount <=0)
        {
            state = 3;
            DestroyObject(lb);
        }
	}
    public void LianOver()
    {
        // The light_0 sprite is made once and kept one unit behind this light in z, under the same
        // parent, with the same atlas and scale; willbroken reuses it if it already exists.
        if (Light0 == null)
        {
            Light0 = new GameObject();
            Light0.AddComponent(typeof(exSprite));
            Light0.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 1);
            Light0.transform.parent = this.transform.parent;
            exSprite sp0 = (exSprite)Light0.GetComponent(typeof(exSprite));
            exSprite sp1 = (exSprite)this.GetComponent(typeof(exSprite));
            sp0.SetSprite(sp1.atlas, sp1.atlas.GetIndexByName(light0name));
            sp0.scale = sp1.scale;
        }
        // Needs an object named "Main Camera" with a CameraControl whose LightOn prefab is set;
        // the copy is placed 5 units nearer in z than this light.
        CameraControl cc = (CameraControl)GameObject.Find("Main Camera").GetComponent(typeof(CameraControl));
        ln = (GameObject)Instantiate(cc.LightOn);
        ln.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 5);
        ln.transform.parent = this.transform.parent;
        GameObject TempObj = GameObject.FindGameObjectWithTag("Touch");
        TouchControl tc = (TouchControl)TempObj.GetComponent(typeof(TouchControl));
        float scale = 1.0f;
        // The effect scale depends on tc.RectCount: 5 gives 1.5, 6 gives 1.4, 7 gives 1.2, and any
        // other count leaves 1.0.
        if (tc.RectCount == 5)
        {
            scale = 1.5f; 
        }
        else if (tc.RectCount == 6)
        {
            scale = 1.4f;
        }
        else if (tc.RectCount == 7)
        {
            scale = 1.2f;
        }
        ln.transform.localScale = new Vector3(scale, scale, 1.0f);
        MD.PlaySource("ConnectShan", false, 1);
        // Fades to 0.3 alpha, then LianEnd fades back to 1 and LianEnd1 destroys ln, so the effect
        // lasts about 0.6 seconds.
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0.3f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0, "oncompletetarget", gameObject, "oncomplete", "LianEnd"));
    }

    void LianEnd()
    {
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0, "oncompletetarget", gameObject, "oncomplete", "LianEnd1"));
    }

    void LianEnd1()
    {
        DestroyObject(ln);
    }

    /// <summary>
    /// bnotify decides whether the sounds play and whether tc.DengBrokenOver is called when the
    /// light breaks; templv is the object that may be copied at that point.
    /// </summary>
    public void willbroken(bool bnotify, GameObject templv)
    {
        bNotify = bnotify;
        lv = templv;
        if (bNotify)
        {
            MD.PlaySource("ConnectShan", false, 1);
        }
        if (Light0 == null)
        {
            Light0 = new GameObject();
            Light0.AddComponent(typeof(exSprite));
            Light0.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z + 1);
            Light0.transform.parent = this.transform.parent;
            exSprite sp0 = (exSprite)Light0.GetComponent(typeof(exSprite));
            exSprite sp1 = (exSprite)this.GetComponent(typeof(exSprite));
            sp0.SetSprite(sp1.atlas, sp1.atlas.GetIndexByName(light0name));
            sp0.scale = sp1.scale;
        }

        
        // This fade to alpha 0 starts the chain: each brokestart counts one flash and fades back
        // in, and brokeend fades out again and calls brokestart.
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0f, "time", 0.03f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0, "oncompletetarget", gameObject, "oncomplete", "brokestart"));
        state = 1;
    }
    private void brokestart()
    {
        ShanCount++;
        // Counted from 0, calls 1 and 2 use 0.02 s fades with a 0.01 s delay, calls 3 to 6 use
        // 0.01 s fades with no delay, and call 7 breaks the light and starts no further fade.
        if (ShanCount > 6)
        {
            exSprite NewSp = (exSprite)this.GetComponent(typeof(exSprite));
            NewSp.SetSprite(NewSp.atlas, NewSp.atlas.GetIndexByName(brokenname));
            // Restores full alpha after the fade-out that led to this call; Mathf.Clamp01(1) is 1.
            this.renderer.materials[0].color = new Color(renderer.materials[0].color.r, renderer.materials[0].color.g, renderer.materials[0].color.b, Mathf.Clamp01(1));

            DestroyObject(Light0);
            state = 2;
            GameObject TempObj = GameObject.FindGameObjectWithTag("Touch");
            TouchControl tc = (TouchControl)TempObj.GetComponent(typeof(TouchControl));
            lb = (GameObject)Instantiate(tc.LightBroken);
            // The broken effect takes this light's x and y but a fixed z of 250.
            lb.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 250);
            lb.transform.parent = this.transform.parent;

            if (bNotify)
            {
                MD.PlaySource("brokeLight", false, 1);
                tc.DengBrokenOver();
            }
            // The integer overload of Random.Range excludes its upper bound, so this is a
            // one-in-two chance; lv is replaced by its new copy, placed 1 unit nearer in z.
            if (Random.Range(0, 2) == 1)
            {
                lv = (GameObject)Instantiate(lv);
                lv.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 1);
                lv.transform.parent = this.transform.parent;
            }
        }
        else
        {
            if (ShanCount < 3)
            {
                iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 1f, "time", 0.02f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0.01f, "oncompletetarget", gameObject, "oncomplete", "brokeend"));
            }
            else
            {
                if (ShanCount == 3 && bNotify)
                {
                    MD.PlaySource("ConnectShan", false, 1);
                }
                iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 1f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0f, "oncompletetarget", gameObject, "oncomplete", "brokeend"));
            }
            
        }
    }
    void brokeend()
    {
        if (ShanCount < 3)
        {
            iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0f, "time", 0.02f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0.01f, "oncompletetarget", gameObject, "oncomplete", "brokestart"));
        }
        else
        {
            iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0f, "time", 0.01f, "easetype", iTween.EaseType.easeOutExpo, "delay", 0f, "oncompletetarget", gameObject, "oncomplete", "brokestart"));
        }
        // Keeps state at 1 while the flicker runs.
        state = 1;
    }
}
