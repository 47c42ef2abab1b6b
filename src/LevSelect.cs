/*
 * Sets up one level button on a level-select screen. StartRun stores the zero-based level index
 * and sets state to 1. The next Update calls InitLev, which loads the level data from MD.GetLD for
 * the current group and index. InitLev then picks the lock or open sprite, the star sprite and the
 * one- or two-digit number sprites, and sets state to 2 so setup runs once. ClickUp and ClickDown
 * swap between the group's up and down sprites, but only for levels that are not locked.
 */
using UnityEngine;

public class LevSelect : MonoBehaviour
{
    /// <summary>
    /// state is 0 while waiting for StartRun, 1 when InitLev is due on the next Update, and 2 after
    /// setup.
    /// </summary>
    int Levindex = 0;
    int LevMan;
    int state = 0;
    GameObject numobj;

    ManData MD;
    ManData.LevlelData ld;
    // Use this for initialization
    void Start()
    {
        GameObject TempObj = GameObject.FindGameObjectWithTag("data");
        MD = (ManData)TempObj.GetComponent(typeof(ManData));
        // LevMan picks the sprite family in ClickUp, ClickDown and InitLev: 0 to 3 map to the 5x5
        // to 8x8 names, and other values leave the sprite unchanged.
        LevMan = MD.GetCurrentMan();
    }

    // Update is called once per frame
    void Update()
    {
        if (state == 1)
        {
            InitLev();
            return;
        }
    }

    public int GetLevIndex()
    {
        return Levindex;
    }
    /// <summary>
    /// Must run, and InitLev must have loaded ld, before ClickUp or ClickDown reads ld.State;
    /// levindex is zero-based and is shown as levindex + 1.
    /// </summary>
    public void StartRun(int levindex, GameObject Tempobj)
    {
        state = 1;
        numobj = Tempobj;
        Levindex = levindex;

    }
    public void ClickUp()
    {
        // State 0 is the locked case, which keeps its lock sprite and ignores presses.
        if (ld.State == 0)
        {
            return;
        }
        exSprite es = null;
        if (LevMan == 0)
        {
            es = (exSprite)this.GetComponent(typeof(exSprite));
            es.SetSprite(es.atlas, es.atlas.GetIndexByName("ls_level5x5_up"));
        }
        else if (LevMan == 1)
        {
            es = (exSprite)this.GetComponent(typeof(exSprite));
            es.SetSprite(es.atlas, es.atlas.GetIndexByName("ls_level6x6_up"));

        }
        else if (LevMan == 2)
        {
            es = (exSprite)this.GetComponent(typeof(exSprite));
            es.SetSprite(es.atlas, es.atlas.GetIndexByName("ls_level7x7_up"));
        }
        else if (LevMan == 3)
        {
            es = (exSprite)this.GetComponent(typeof(exSprite));
            es.SetSprite(es.atlas, es.atlas.GetIndexByName("ls_level8x8_up"));
            
        }
    }
    public void ClickDown()
    {
        if (ld.State == 0)
        {
            return;
        }
        exSprite es = null;
        if (LevMan == 0)
        {
            es = (exSprite)this.GetComponent(typeof(exSprite));
            es.SetSprite(es.atlas, es.atlas.GetIndexByName("ls_level5x5_down"));
        }
        else if (LevMan == 1)
        {
            es = (exSprite)this.GetComponent(typeof(exSprite));
            es.SetSprite(es.atlas, es.atlas.GetIndexByName("ls_level6x6_down"));
            
        }
        else if (LevMan == 2)
        {
            es = (exSprite)this.GetComponent(typeof(exSprite));
            es.SetSprite(es.atlas, es.atlas.GetIndexByName("ls_level7x7_down"));
        }
        else if (LevMan == 3)
        {
            es = (exSprite)this.GetComponent(typeof(exSprite));
            es.SetSprite(es.atlas, es.atlas.GetIndexByName("ls_level8x8_down"));
        }
    }

    void InitLev()
    {
        exSprite Es = null;
        // State 0 shows the lock sprite and star0. State 1 shows the open sprite and a star sprite
        // for Star 0 to 3. Any other values leave the sprites as they are.
        ld = MD.GetLD(LevMan, Levindex);
        if (ld.State == 0)
        {
            Es = (exSprite)this.GetComponent(typeof(exSprite));
            Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("ls_level_lock"));

            // The locked case finds the star child by the name Levstar, while the open case below
            // uses child index 0, so the order of the children matters there.
            GameObject childobj = this.transform.FindChild("Levstar").gameObject;
            Es = (exSprite)childobj.GetComponent(typeof(exSprite));
            Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("ls_level_star0"));
        }
        else if (ld.State == 1)
        {

            if (LevMan == 0)
            {
                Es = (exSprite)this.GetComponent(typeof(exSprite));
                Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("ls_level5x5_up"));
            }
            else if (LevMan == 1)
            {
                Es = (exSprite)this.GetComponent(typeof(exSprite));
                Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("ls_level6x6_up"));

            }
            else if (LevMan == 2)
            {
                Es = (exSprite)this.GetComponent(typeof(exSprite));
                Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("ls_level7x7_up"));
            }
            else if (LevMan == 3)
            {
                Es = (exSprite)this.GetComponent(typeof(exSprite));
                Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("ls_level8x8_up"));

            }


            if (ld.Star == 0)
            {
                GameObject childobj = this.transform.GetChild(0).gameObject;
                Es = (exSprite)childobj.GetComponent(typeof(exSprite));
                Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("ls_level_star0"));
                
            }
            else if (ld.Star == 1)
            {
                GameObject childobj = this.transform.GetChild(0).gameObject;
                Es = (exSprite)childobj.GetComponent(typeof(exSprite));
                Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("ls_level_star1"));
            }
            else if (ld.Star == 2)
            {
                
                {
                    GameObject childobj = this.transform.GetChild(0).gameObject;
                    Es = (exSprite)childobj.GetComponent(typeof(exSprite));
                    Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("ls_level_star2"));
                }
            }
            else if (ld.Star == 3)
            {
                GameObject childobj = this.transform.GetChild(0).gameObject;
                Es = (exSprite)childobj.GetComponent(typeof(exSprite));
                Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("ls_level_star3"));
            }
        }
        // The digits come from the one-based number. Index 0 gives "1", one digit and the sprite
        // nums3_1. Index 11 gives "12" and the sprites nums3_1 and nums3_2. Numbers of three or
        // more digits match neither branch and leave both digit children as they were.
        string Temp = "" + (Levindex + 1);
        if (Temp.Length == 1)
        {
            GameObject numobj0 = this.transform.FindChild("Num1").gameObject;
            numobj0.transform.localScale = new Vector3(1, 1, 1);
            // In the one-digit case Num1 is centred on the button one unit nearer in z, and Num2
            // is destroyed; the two-digit case keeps both children at their own positions.
            numobj0.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 1);
            numobj0.transform.parent = this.transform;

            Es = (exSprite)numobj0.GetComponent(typeof(exSprite));
            Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("nums3_" + Temp));

            GameObject numobj01 = this.transform.FindChild("Num2").gameObject;
            DestroyObject(numobj01);
        }
        else if (Temp.Length == 2)
        {
            GameObject numobj0 = this.transform.FindChild("Num1").gameObject;
            numobj0.transform.localScale = new Vector3(1, 1, 1);
            numobj0.transform.parent = this.transform;
            Es = (exSprite)numobj0.GetComponent(typeof(exSprite));
            Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("nums3_" + Temp.Substring(0, 1)));

            GameObject numobj01 = this.transform.FindChild("Num2").gameObject;
            numobj01.transform.localScale = new Vector3(1, 1, 1);
            numobj01.transform.parent = this.transform;
            Es = (exSprite)numobj01.GetComponent(typeof(exSprite));
            Es.SetSprite(Es.atlas, Es.atlas.GetIndexByName("nums3_" + Temp.Substring(1, 1)));

        }
        // Stops Update from calling InitLev again, so setup happens once per StartRun.
        state = 2;
    }
}
