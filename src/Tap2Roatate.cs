using UnityEngine;

public class Tap2Roatate : MonoBehaviour {
	private bool brun;

	// Use this for initialization
	void Start () {
		StartRoatate ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartRoatate()
	{
		brun=true;
		// Loops one turn around z every 2 s until StopRoatate stops all tweens on this object.
		iTween.RotateBy(gameObject, iTween.Hash("amount", new Vector3(0, 0, -1), "time", 2f,"looptype", iTween.LoopType.loop,"easetype", iTween.EaseType.linear));
	}

	public void StopRoatate()
	{		
		iTween.Stop(gameObject);
	}
}
