/*
 * Draws red gizmo lines in the editor around this object's position: a rectangle 480 units wide
 * and 854 tall centred on the object, plus inner horizontal lines at y - 247, y + 277 and y + 357.
 * All lines sit at z = 2 rather than at the object's own z. Only OnDrawGizmos does any work.
 */
using UnityEngine;

public class DrawBorder : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // The bottom edge runs from x - 240 to x + 240 at y - 427.
        Vector3 Pos0 = new Vector3(this.transform.position.x - 240, this.transform.position.y - 427, 2);
        Vector3 Pos1 = new Vector3(this.transform.position.x + 240, this.transform.position.y - 427, 2);
        Gizmos.DrawLine(Pos0,Pos1);

        // This horizontal line lies 180 units above the bottom edge.
        Pos0 = new Vector3(this.transform.position.x - 240, this.transform.position.y - 247, 2);
        Pos1 = new Vector3(this.transform.position.x + 240, this.transform.position.y - 247, 2);
        Gizmos.DrawLine(Pos0, Pos1);

        Pos0 = new Vector3(this.transform.position.x + 240, this.transform.position.y - 427, 2);
        Pos1 = new Vector3(this.transform.position.x + 240, this.transform.position.y + 427, 2);
        Gizmos.DrawLine(Pos0, Pos1);

        Pos0 = new Vector3(this.transform.position.x + 240, this.transform.position.y + 427, 2);
        Pos1 = new Vector3(this.transform.position.x - 240, this.transform.position.y + 427, 2);
        Gizmos.DrawLine(Pos0, Pos1);

        // The two lines below the top edge lie 70 and 150 units beneath it.
        Pos0 = new Vector3(this.transform.position.x + 240, this.transform.position.y + 357, 2);
        Pos1 = new Vector3(this.transform.position.x - 240, this.transform.position.y + 357, 2);
        Gizmos.DrawLine(Pos0, Pos1);

        Pos0 = new Vector3(this.transform.position.x + 240, this.transform.position.y + 277, 2);
        Pos1 = new Vector3(this.transform.position.x - 240, this.transform.position.y + 277, 2);
        Gizmos.DrawLine(Pos0, Pos1);

        Pos0 = new Vector3(this.transform.position.x - 240, this.transform.position.y + 427, 2);
        Pos1 = new Vector3(this.transform.position.x - 240, this.transform.position.y - 427, 2);
        // The left edge closes the rectangle from top to bottom.
        Gizmos.DrawLine(Pos0, Pos1);


    }
}
