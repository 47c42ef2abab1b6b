/*
 * Instantiates the SceList prefab at the index MD.GetCurrentMan() returns when the scene starts;
 * StartSce destroys that copy and instantiates the prefab at the current index again.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

    ManData MD;
    GameObject sceobj;
    public GameObject LightOn;
    public System.Collections.Generic.List<GameObject> SceList = new System.Collections.Generic.List<GameObject>();

	// Use this for initialization
	void Start () {
        GameObject TempObj = GameObject.FindGameObjectWithTag("data");
        MD = (ManData)TempObj.GetComponent(typeof(ManData));
      
        // SceList must hold an entry at that index, or this lookup throws.
        sceobj = (GameObject)Instantiate(SceList[MD.GetCurrentMan()]); 

	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void StartSce()
    {
        DestroyObject(sceobj);
        sceobj = (GameObject)Instantiate(SceList[MD.GetCurrentMan()]);

    }
}
