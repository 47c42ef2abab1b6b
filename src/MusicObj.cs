/*
 * Turns a sprite into a music on/off toggle. The value starts from MD.music, or from PlayerPrefs
 * with a default of 1 when no object is tagged data; 0 shows downName and any other value shows
 * upName. A press on the sprite previews the opposite sprite. A release on it flips the value and
 * updates the sprite, and when MD can be found it stores and saves the value and starts or stops
 * the looping menubgog source.
 */
using UnityEngine;

public class MusicObj : MonoBehaviour {
	/// <summary>
	/// 0 means off; any other value is handled as on, and the toggle itself only ever assigns 0 or
	/// 1.
	/// </summary>
	private int music;
	private ManData MD;
	public string downName=string.Empty;
	public string upName=string.Empty;
	private RaycastHit hitt=new RaycastHit();
	
	// Use this for initialization
	void Start () {
		GameObject MDobj=GameObject.FindGameObjectWithTag("data");
		if(null!=MDobj){
			MD=MDobj.GetComponent(typeof(ManData))as ManData;
			music=MD.music;
		}else{
			music=PlayerPrefs.GetInt("FLOW_LD_Music",1);
		}
		if(music==0){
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
					if(music==0){
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(upName));
					}else{
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(downName));
					}
				}else{
					exSprite img= GetComponent(typeof(exSprite))as exSprite;
					if(music==0){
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
					// In either branch, the toggle just below overwrites this upName sprite.
					if(upName.Length>0){
						int index=img.atlas.GetIndexByName(upName);
						if(index!=img.index)
							img.SetSprite(img.atlas,index);
					}
					if(music==0){
						music=1;
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(upName));
					}else{
						music=0;
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(downName));
					}
					// MD is looked up again when Start found no data object. If it is still
					// missing, the new value lives only in this component and is not saved.
					if(null==MD){
						GameObject MDobj=GameObject.FindGameObjectWithTag("data");
						if(null!=MDobj){
							MD=MDobj.GetComponent(typeof(ManData))as ManData;
						}
					}
					if(null!=MD){
						MD.music=music;
						if(music==1)
							MD.PlaySource("menubgog",true,2);
						else
							MD.StopPlay("menubgog");
						MD.SaveMusic(music);
						MD.PlaySource("button",false,1);
					}
					
				}else{
					exSprite img= GetComponent(typeof(exSprite))as exSprite;
					// A release elsewhere also resets any scale above 1 back to 1 before restoring
					// the resting sprite.
					if(img.scale.x>1){
						img.scale=new Vector2(1,1);
					}
					if(music==0){
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(downName));
					}else{
						img.SetSprite(img.atlas,img.atlas.GetIndexByName(upName));
					}
				}
			}
		}
	}
}
