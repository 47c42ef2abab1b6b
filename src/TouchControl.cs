/*
 * Runs one round of a path-drawing puzzle on a square board of RectCount by RectCount cells
 * centred on this object. Start sizes the board from MD.GetCurrentMan(), instantiates the level's
 * light layout and may open the help. Update turns the first touch into a board cell and, while
 * GameState is 0, passes it to TouchBegin, TouchMove or TouchEnd. Each light type owns one
 * LinePath whose Cells and Lines lists grow together in AddCell and shrink together in CutPath.
 * TouchEnd counts a move when a touch changed a path, reports the fill, and once enough paths are
 * closed either waits for a tap or makes the lights break.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchControl : MonoBehaviour {

    public int RectCount;
    public int RectLen;
    public GameObject LightBroken;
    public GameObject LightLv;
    public List<GameObject> LevList = new List<GameObject>();

    /// <summary>
    /// The cells drawn for one light type, starting on a light; Lines holds null for light cells.
    /// bOver is set when the last cell reaches the other light of that type, and any cut clears it.
    /// </summary>
    class LinePath
    {
        public int mType;
        public bool bOver;
        public List<Vector3> Cells = new List<Vector3>();
        public List<GameObject> Lines = new List<GameObject>();
    }

    ManData MD;
    UIControl UIC;
    CirclePos CP;
    Camera cm;
    int GameState;      //0:playing 1:tap to continue 2:over 3:help 4:lights breaking
    int MoveCount;
    bool bChanged;
    LinePath CurPath;
    List<LinePath> PathList = new List<LinePath>();

	// Use this for initialization
	void Start () {
        GameObject TempObj = GameObject.FindGameObjectWithTag("data");
        MD = (ManData)TempObj.GetComponent(typeof(ManData));
        UIC = (UIControl)GameObject.Find("UI").GetComponent(typeof(UIControl));
        cm = GameObject.Find("Main Camera").camera;
        // One more cell per side for each step of the man index: 0 gives a 5x5 board with RectLen
        // 480/5 = 96, and 2 gives 7x7 with 480/7 = 68 after integer division, so that board is 476
        // wide.
        RectCount = MD.GetCurrentMan() + 5;
        RectLen = 480 / RectCount;

        GameObject LevObj = (GameObject)Instantiate(LevList[MD.GetCurrentLevel()]);
        LevObj.transform.position = this.transform.position;
        LevObj.transform.parent = this.transform;
        CP = (CirclePos)LevObj.GetComponent(typeof(CirclePos));

        GameState = 0;
        // Help opens only on man 0, level 0 while that level's Star is 0; a touch then calls
        // StopHelp, and state 3 stays until SetGameState changes it.
        if (MD.GetCurrentMan() == 0 && MD.GetCurrentLevel() == 0 && MD.GetLD(0, 0).Star == 0)
        {
            GameState = 3;
            UIC.StartHelp();
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount <= 0)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (GameState == 3)
        {
            if (touch.phase == TouchPhase.Began)
            {
                UIC.StopHelp();
            }
            return;
        }
        if (GameState == 1)
        {
            if (touch.phase == TouchPhase.Began)
            {
                GameState = 2;
                UIC.GameOver(GetStar());
            }
            return;
        }
        if (GameState != 0)
        {
            return;
        }
        // Points off the board give negative or too-large cell indices, which OnBoard rejects.
        Vector3 Pos = CalculatePosition(cm.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0)));
        if (touch.phase == TouchPhase.Began)
        {
            TouchBegin(Pos);
        }
        else if (touch.phase == TouchPhase.Moved)
        {
            TouchMove(Pos);
        }
        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
        {
            TouchEnd();
        }
	}

    void TouchBegin(Vector3 Pos)
    {
        CurPath = null;
        bChanged = false;
        if (!OnBoard(Pos))
        {
            return;
        }
        // Touching a light restarts that type's path from this light, whichever end of the pair it
        // is.
        CirclePos.DengInfo di = CP.GetLight(Pos);
        if (di != null)
        {
            CurPath = GetPath(di.mType);
            // A cut of 1 only drops the lone light cell that AddCell puts straight back, so only
            // cutting a longer path counts as a change.
            bChanged = CutPath(CurPath, 0) > 1;
            AddCell(Pos, null);
            return;
        }
        int index = 0;
        LinePath lp = FindPath(Pos, out index);
        if (lp != null)
        {
            CurPath = lp;
            // Touching a drawn cell keeps the path up to and including it, and drawing resumes
            // from there.
            bChanged = CutPath(lp, index + 1) > 0;
        }
    }

    void TouchMove(Vector3 Pos)
    {
        if (CurPath == null || !OnBoard(Pos))
        {
            return;
        }
        int Count = CurPath.Cells.Count;
        Vector3 Last = CurPath.Cells[Count - 1];
        // Cells are whole numbers, so the next cell must share a side with the last: (2,3) to
        // (3,3) passes, while (2,3) to (3,4) gives 2 and is ignored.
        if (Mathf.Abs(Pos.x - Last.x) + Mathf.Abs(Pos.y - Last.y) != 1)
        {
            return;
        }
        // Stepping back onto the previous cell undoes the last one, even on a closed path, since
        // CutPath clears bOver.
        if (Count >= 2 && CurPath.Cells[Count - 2] == Pos)
        {
            CutPath(CurPath, Count - 1);
            bChanged = true;
            return;
        }
        if (CurPath.bOver)
        {
            return;
        }
        CirclePos.DengInfo di = CP.GetLight(Pos);
        if (di != null)
        {
            // A light of another type blocks the way, and coming back to the start light does not
            // close the path.
            if (di.mType != CurPath.mType || Pos == CurPath.Cells[0])
            {
                return;
            }
            AddCell(Pos, null);
            CurPath.bOver = true;
            bChanged = true;
            Deng deng = (Deng)CP.GetLight(CurPath.Cells[0]).ObjLight.GetComponent(typeof(Deng));
            deng.LianOver();
            deng = (Deng)di.ObjLight.GetComponent(typeof(Deng));
            deng.LianOver();
            return;
        }
        int index = 0;
        LinePath lp = FindPath(Pos, out index);
        // A path cannot cross itself; only the backtrack above may revisit its own cells.
        if (lp == CurPath)
        {
            return;
        }
        if (lp != null)
        {
            // Crossing another path cuts it at the crossed cell, removing that cell and everything
            // after it, which also reopens it if it was closed.
            CutPath(lp, index);
        }
        // The line sprite uses the atlas of this path's start light and the frame named line_ plus
        // the type number; AddCell pairs it with the cell so CutPath can destroy it.
        exSprite ls = (exSprite)CP.GetLight(CurPath.Cells[0]).ObjLight.GetComponent(typeof(exSprite));
        GameObject Line = new GameObject("line_" + CurPath.mType);
        exSprite sp = (exSprite)Line.AddComponent(typeof(exSprite));
        sp.SetSprite(ls.atlas, ls.atlas.GetIndexByName("line_" + CurPath.mType));
        Vector3 LinePos = ConvertToPosition(Pos);
        Line.transform.position = new Vector3(LinePos.x, LinePos.y, this.transform.position.z);
        Line.transform.parent = this.transform;
        AddCell(Pos, Line);
        bChanged = true;
    }

    void TouchEnd()
    {
        if (!bChanged)
        {
            return;
        }
        bChanged = false;
        MoveCount++;
        UIC.SetMoveCount(MoveCount);
        int Filled = 0;
        int OverCount = 0;
        foreach (LinePath lp in PathList)
        {
            // A path that is only its light cell adds nothing to the fill.
            if (lp.Cells.Count > 1)
            {
                Filled += lp.Cells.Count;
            }
            if (lp.bOver)
            {
                OverCount++;
            }
        }
        // Integer percent, rounded down: 13 of 25 cells gives 1300 / 25 = 52.
        UIC.SetFillPercent(Filled * 100 / (RectCount * RectCount));
        // Nothing further happens until the closed paths number at least half the lights.
        if (OverCount < CP.LightList.Count / 2)
        {
            return;
        }
        // A full board waits for a tap (state 1, handled in Update); otherwise every light is told
        // to break, the first with the true flag, and state 4 ignores touches until
        // DengBrokenOver.
        if (Filled == RectCount * RectCount)
        {
            GameState = 1;
            UIC.DisplayTapContinue();
        }
        else
        {
            GameState = 4;
            for (int i = 0; i < CP.LightList.Count; i++)
            {
                Deng deng = (Deng)CP.LightList[i].ObjLight.GetComponent(typeof(Deng));
                deng.willbroken(i == 0, LightLv);
            }
        }
    }

    int GetStar()
    {
        int Pairs = CP.LightList.Count / 2;
        // With 4 pairs: 4 moves give 3 stars, 5 to 8 give 2, and 9 or more give 1.
        if (MoveCount == Pairs)
        {
            return 3;
        }
        if (MoveCount <= 2 * Pairs)
        {
            return 2;
        }
        return 1;
    }

    bool OnBoard(Vector3 Pos)
    {
        return Pos.x >= 0 && Pos.x < RectCount && Pos.y >= 0 && Pos.y < RectCount;
    }

    LinePath GetPath(int type)
    {
        foreach (LinePath lp in PathList)
        {
            if (lp.mType == type)
            {
                return lp;
            }
        }
        LinePath NewPath = new LinePath();
        NewPath.mType = type;
        PathList.Add(NewPath);
        return NewPath;
    }

    LinePath FindPath(Vector3 Pos, out int index)
    {
        foreach (LinePath lp in PathList)
        {
            index = lp.Cells.IndexOf(Pos);
            if (index >= 0)
            {
                return lp;
            }
        }
        index = -1;
        return null;
    }

    void AddCell(Vector3 Pos, GameObject Line)
    {
        CurPath.Cells.Add(Pos);
        CurPath.Lines.Add(Line);
    }

    //removes the cells from index on, returns how many went
    int CutPath(LinePath lp, int index)
    {
        // Removes from the end backward so the indices stay valid; an index at or past the end
        // removes nothing, returns zero or less and leaves bOver as it is.
        int Count = lp.Cells.Count - index;
        for (int i = lp.Cells.Count - 1; i >= index; i--)
        {
            if (lp.Lines[i] != null)
            {
                DestroyObject(lp.Lines[i]);
            }
            lp.Cells.RemoveAt(i);
            lp.Lines.RemoveAt(i);
        }
        if (Count > 0)
        {
            lp.bOver = false;
        }
        return Count;
    }

    public Vector3 CalculatePosition(Vector3 Pos)
    {
        // The board is RectCount*RectLen pixels square and centred on this transform, with rows
        // counted down from the top: with 5 cells of 96 and the centre at (0,0), Left is -240 and
        // Top 240, so point (-100, 50) gives cell (1, 1).
        float Left = this.transform.position.x - RectCount * RectLen / 2.0f;
        float Top = this.transform.position.y + RectCount * RectLen / 2.0f;
        return new Vector3(Mathf.Floor((Pos.x - Left) / RectLen), Mathf.Floor((Top - Pos.y) / RectLen), 0);
    }

    public Vector3 ConvertToPosition(Vector3 Grid)
    {
        float Left = this.transform.position.x - RectCount * RectLen / 2.0f;
        float Top = this.transform.position.y + RectCount * RectLen / 2.0f;
        // The inverse, to cell centres: on that board cell (1, 1) gives (-96, 96), at this
        // object's z.
        return new Vector3(Left + RectLen * Grid.x + RectLen / 2.0f, Top - RectLen * Grid.y - RectLen / 2.0f, this.transform.position.z);
    }

    public int GetGameState()
    {
        return GameState;
    }

    public void SetGameState(int state)
    {
        GameState = state;
    }

    public void DengBrokenOver()
    {
        GameState = 2;
        UIC.GameOver(0);
    }

    public void MenuReplay()
    {
        StartSce();
    }

    public void Replay()
    {
        StartSce();
    }

    public void PreLevel()
    {
        int Man = MD.GetCurrentMan();
        int Level = MD.GetCurrentLevel() - 1;
        // Before a man's first level the previous man's last level is used; before man 0, level 0
        // nothing happens.
        if (Level < 0)
        {
            if (Man == 0)
            {
                return;
            }
            Man--;
            Level = MD.MaxLevel - 1;
        }
        ChangeLevel(Man, Level);
    }

    public int Next()
    {
        int Man = MD.GetCurrentMan();
        int Level = MD.GetCurrentLevel() + 1;
        if (Level >= MD.MaxLevel)
        {
            Man++;
            Level = 0;
        }
        // Screens 240 pixels wide or less stop after man 2, others after man 3; a level whose
        // State is 0 also gives -1 without loading.
        int LastMan = cm.pixelWidth <= 240 ? 2 : 3;
        if (Man > LastMan || MD.GetLD(Man, Level).State == 0)
        {
            return -1;
        }
        ChangeLevel(Man, Level);
        return Level;
    }

    void ChangeLevel(int Man, int Level)
    {
        // Both indices are set and saved before the camera's StartSce runs.
        MD.SetCurrentMan(Man);
        MD.SaveCurrentMan(Man);
        MD.SetCurrentLevel(Level);
        MD.SaveCurrentLevel(Level);
        StartSce();
    }

    void StartSce()
    {
        CameraControl cc = (CameraControl)GameObject.Find("Main Camera").GetComponent(typeof(CameraControl));
        cc.StartSce();
    }
}
