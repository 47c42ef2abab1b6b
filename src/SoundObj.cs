/*
 * Works as a sound on/off toggle sprite in the same way as MusicObj. sound comes from MD.sound or,
 * with no data object, from PlayerPrefs with a default of 1; 0 shows downName and any other value
 * shows upName. A press on the sprite previews the opposite sprite, and a release on it flips the
 * value and saves it through MD. A press or release elsewhere restores the sprite for the current
 * value.
 */
using UnityEngine;

public class SoundObj : MonoBehaviour {
	private int sound;
	private ManData MD;
	public string downName=string.Empty;
	public string upName=string.Empty;
	private RaycastHit hitt=new RaycastHit();
	
	// Use this for initialization
	void Start () {
		GameObject MDobj=GameObject.FindGameObjectWithTag("data");
		if(null!=MDobj){
			MD=MDobj.GetComponent(typeof(ManData))as ManData;
			sound=MD.sound;
		}else{
			sound=PlayerPrefs.GetInt("FLOW_LD_Sound",1);
		}
		if(sound==0){
			exSprite img= GetComponent(typeof(exSprite))as exSprite;
			img.SetSprite(img.atlas,img.atlas.GetIndexByName(downName));
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			Camera cm=GameObject.Find("Main Camera").GetComponent(typeof(Camera))as Camera;
			if(cm!=null){
				Ray ray=cm.ScreenPointToRay(Input.mousePosition);
				Physics.Raycast(ray,out hitt,Mathf.Infinity,1<<8);
				if(null!=hitt.transform && hitt.transform.gameObject==gameObject)
				{
					exSprite img= GetComponent(typeof(exSprite))as exSprite;
					// A press previews the state a release would switch to: off shows upName and
					// on shows downName.
					if(sound==0){
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(upName));
					}else{
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(downName));
					}
				}else{
					exSprite img= GetComponent(typeof(exSprite))as exSprite;
					if(sound==0){
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(downName));
					}else{
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(upName));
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
					if(upName.Length>0){
						int index=img.atlas.GetIndexByName(upName);
						if(index!=img.index)
							img.SetSprite(img.atlas,index);
					}
					if(sound==0){
						sound=1;
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(upName));
					}else{
						sound=0;
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(downName));
					}
					// Without a data object, the toggle only changes this component's field and is
					// not saved.
					if(null==MD){
						GameObject MDobj=GameObject.FindGameObjectWithTag("data");
						if(null!=MDobj){
							MD=MDobj.GetComponent(typeof(ManData))as ManData;
						}
					}
					if(null!=MD){
						// The button source is requested first, so at that call MD.sound still
						// holds the old value.
						MD.PlaySource("button",false,1);
						MD.sound=sound;
						MD.SaveSound(sound);
					}
				}else{
					exSprite img= GetComponent(typeof(exSprite))as exSprite;
					if(sound==0){
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(downName));
					}else{
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(upName));
					}
				}
			}
		}
	}
}
