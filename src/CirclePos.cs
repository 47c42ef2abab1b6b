/*
 * Snaps each direct child light onto the grid of the TouchControl found on the object tagged
 * "Touch" and scales each sprite to one grid cell. It also records each light's grid position and
 * Deng type, so GetLight can find a light by grid position. mState gates the work: at 0 the next
 * Update runs InitLightPos, which sets it to 1 so the setup happens once.
 */
using UnityEngine;
using System.Collections.Generic;

public class CirclePos : MonoBehaviour {

    public int mState;
    public class DengInfo
    {
        public Vector3 GridPos;
        public GameObject ObjLight;
        public int mType;
    }
    public List<DengInfo> LightList = new List<DengInfo>();
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if(mState == 0)
        {
            InitLightPos();
            return;
        }
	}

    void InitLightPos()
    {
        GameObject TempObj = GameObject.FindGameObjectWithTag("Touch");
        TouchControl tc = (TouchControl)TempObj.GetComponent(typeof(TouchControl));
        int ChildCount = this.transform.GetChildCount();
        DengInfo di = null;
        for (int i = 0; i < ChildCount; i++)
        {
            di = new DengInfo();
            di.ObjLight = this.transform.GetChild(i).gameObject;
            di.GridPos = tc.CalculatePosition(di.ObjLight.transform.position);
            Vector3 GridPos = tc.ConvertToPosition(di.GridPos);
            di.ObjLight.transform.position = new Vector3(GridPos.x, GridPos.y, di.ObjLight.transform.position.z);
            
            exSprite sp = (exSprite)di.ObjLight.GetComponent(typeof(exSprite));
            // Sets the sprite width equal to tc.RectLen: RectLen 80 over a sprite width of 64
            // gives a scale of 1.25.
            float scale = tc.RectLen * 1.0f / (sp.width);
            sp.scale = new Vector2(scale, scale);
            
            Deng deng = (Deng)di.ObjLight.GetComponent(typeof(Deng));
            di.mType = deng.type;

            LightList.Add(di);
        }
        mState = 1;
    }

    public DengInfo GetLight(Vector3 Pos)
    {
        DengInfo di = null;
        for (int i = 0; i < LightList.Count; i++)
        {
            di = LightList[i];
            // Pos must be a grid position of the form CalculatePosition returned; the first match
            // in list order is returned, and no match gives null.
            if (di.GridPos == Pos)
            {
                return di;
            }
        }
        return null;
    }


}
