using UnityEngine;

public class MoreButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// After a 1 second delay, slides to x = 0 over 1 second and keeps the current y and z.
		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(0,gameObject.transform.position.y,gameObject.transform.position.z),
		                                     "time",1,"easetype",iTween.EaseType.easeInExpo,"delay",1));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
