// The example host's scenes: it does Unity's part by building, for each scene the scripts load, the
// objects they find by name or tag, with their scripts, sprites, colliders and prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Each Build call only adds objects; nothing in this class removes the objects of an earlier
/// scene.
/// </summary>
public static class Scenes
{
    public static readonly exAtlas Atlas = new exAtlas();
    /// <summary>
    /// Board sizes in pack order, 5x5 first; pack p takes the layouts whose size token reads p + 5.
    /// </summary>
    static readonly string[] Packs = { "5x5", "6x6", "7x7", "8x8" };
    /// <summary>
    /// Given to ManData.Sounds; ManData.PlaySource picks a clip by comparing its name with the
    /// requested one.
    /// </summary>
    static readonly string[] ClipNames = { "menubgog", "button", "menubutog", "ConnectShan", "brokeLight", "LevelFail", "LevelWin", "ResultOg" };

    /// <summary>
    /// A name not listed builds nothing; "LoadLev" builds no objects of its own and only asks for
    /// "lev1" to load.
    /// </summary>
    public static void Build(string name)
    {
        if (name == "start")
            BuildStart();
        else if (name == "SelectL")
            BuildSelectL();
        else if (name == "SmallLev")
            BuildSmallLev();
        else if (name == "LoadLev")
            Application.LoadLevel("lev1");
        else if (name == "lev1")
            BuildLev1();
    }

    /// <summary>
    /// An exSprite showing the named frame at 64 by 64, placed at world (x, y, 0); callers needing
    /// another size overwrite width and height afterwards.
    /// </summary>
    static GameObject Sprite(string name, string sprite, float x, float y)
    {
        GameObject go = new GameObject(name);
        exSprite sp = (exSprite)go.AddComponent(typeof(exSprite));
        sp.SetSprite(Atlas, Atlas.GetIndexByName(sprite));
        sp.width = 64;
        sp.height = 64;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Adds layer 8, an 80 by 60 box collider and the given script, then sets its downName and
    /// upName by reflection. GetField finds public fields only, so a script lacking either makes
    /// GetField return null and SetValue throw NullReferenceException.
    /// </summary>
    static GameObject Button(string name, string up, string down, float x, float y, Type script)
    {
        GameObject go = Sprite(name, up, x, y);
        go.layer = 8;
        BoxCollider box = (BoxCollider)go.AddComponent(typeof(BoxCollider));
        box.size = new Vector3(80, 60, 1);
        Component c = go.AddComponent(script);
        script.GetField("downName").SetValue(c, down);
        script.GetField("upName").SetValue(c, up);
        return go;
    }

    static GameObject Button(string name, float x, float y)
    {
        return Button(name, name + "_up", name + "_down", x, y, typeof(MenuBut));
    }

    static GameObject MainCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.AddComponent(typeof(Camera));
        return go;
    }

    /// <summary>
    /// ManData receives one clip per ClipNames entry; StartGame on the camera gets Player.Prefab's
    /// result for the data object.
    /// </summary>
    static void BuildStart()
    {
        GameObject data = new GameObject("data");
        data.tag = "data";
        ManData md = (ManData)data.AddComponent(typeof(ManData));
        md.Sounds = Array.ConvertAll(ClipNames, n => new AudioClip(n));
        StartGame sg = (StartGame)MainCamera().AddComponent(typeof(StartGame));
        sg.ObjData = Player.Prefab(data);

        Sprite("logo", "logo", 0, 260).AddComponent(typeof(StartAd));
        Sprite("logo2", "logo2", 0, 260);
        Sprite("blink", "blink", -30, 250);
        Sprite("smile", "smile", 0, 210);
        Sprite("shine", "shine", 0, 210);
        Sprite("rotate", "rotate", 0, 260).AddComponent(typeof(Tap2Roatate));
        Button("more", -480, -60).AddComponent(typeof(MoreButton));
        Button("start", -480, -160);
        Button("ExitBut", -480, -260);
        Button("help", -150, -370);
        Button("sound", "sound_up", "sound_down", 0, -370, typeof(SoundObj));
        Button("music", "music_up", "music_down", 150, -370, typeof(MusicObj));
        // Must follow the objects it scales, since Find sees only objects already made; each
        // shrinks to a fifth in x and y.
        foreach (string small in new[] { "logo", "help", "sound", "music" })
            GameObject.Find(small).transform.localScale = new Vector3(0.2f, 0.2f, 1);
    }

    static void BuildSelectL()
    {
        MainCamera();
        new GameObject("LevsControl").AddComponent(typeof(LevsControl));
        // Packs sit 340 apart in x, buttons 120 apart in a row at y -330: for i = 1, "L66" at x
        // 340 and "66but" at x -60.
        for (int i = 0; i < 4; i++)
        {
            string pack = Packs[i].Replace("x", "");
            GameObject l = Sprite("L" + pack, "ls_pack_" + Packs[i], 340 * i, 0);
            exSprite sp = (exSprite)l.GetComponent(typeof(exSprite));
            sp.width = 300;
            sp.height = 400;
            l.AddComponent(typeof(LSelSet));
            Button(pack + "but", -180 + 120 * i, -330);
        }
        Button("LbackBut", -180, 380);
    }

    static void BuildSmallLev()
    {
        MainCamera();
        new GameObject("SmallControl").AddComponent(typeof(SmallControl));
        Sprite("Title", "ls_txt_5x5", 0, 360);
        // Three pages 340 apart in x, each with 20 levels in 4 columns: column i % 4 and row i / 4
        // give x = 340p - 120 + 80 column and y = 200 - 90 row, so on page 0 Lev7 (i = 6) is at
        // (40, 110).
        for (int p = 0; p < 3; p++)
        {
            GameObject page = new GameObject("LM" + (p + 1));
            page.transform.position = new Vector3(340 * p, 0, 0);
            for (int i = 0; i < 20; i++)
            {
                GameObject lev = Sprite("Lev" + (i + 1), "ls_level_lock", 340 * p - 120 + 80 * (i % 4), 200 - 90 * (i / 4));
                // The parent setter keeps the world position just set, so the level stays put but
                // from now on moves with its page.
                lev.transform.parent = page.transform;
                lev.AddComponent(typeof(LevSelect));
                Vector3 at = lev.transform.position;
                Sprite("Levstar", "ls_level_star0", at.x, at.y - 25).transform.parent = lev.transform;
                Sprite("Num1", "nums3_0", at.x - 10, at.y + 5).transform.parent = lev.transform;
                Sprite("Num2", "nums3_0", at.x + 10, at.y + 5).transform.parent = lev.transform;
            }
        }
        Button("SbackBut", -180, -360);
        Button("SmenuBut", 180, -360);
    }

    static void BuildLev1()
    {
        GameObject cam = MainCamera();
        CameraControl cc = (CameraControl)cam.AddComponent(typeof(CameraControl));
        cc.LightOn = Player.Prefab(Sprite("LightOn", "light_on", 0, 0));

        GameObject ui = new GameObject("UI");
        ui.AddComponent(typeof(UIControl));
        ui.AddComponent(typeof(DrawBorder));
        Button("BackBut", "UI_btn_back_up", "UI_btn_back_down", -180, 392, typeof(MenuBut));
        Button("ReplayBut", 0, 392);
        Button("MenuBut", 180, 392);
        // PanelHL last: its fade-out hides the others, so theirs must have ended in that frame.
        string[] names = { "Panel", "best", "Bnum1", "Bnum2", "Lscrew", "Mscrew", "Mscrew1", "Rscrew", "move", "Mnum1", "Mnum2",
            "TapContinue", "Guan", "Gh1", "Gh2", "GLevelP", "LevelN", "Lnum1", "Lnum2", "GridGuan", "full", "Fnum1", "Fnum2",
            "Fnum3", "FPercent", "OverPanel", "OverResult", "Star1", "Star2", "Star3", "OverBg", "OverGross", "PanelTop", "GreenLeft",
            "GreenRight", "GreenBottom", "RateObj", "HelpBg", "HelpFinger", "PanelHL" };
        // 40 sprites in rows of 11: x steps by 40 from -200 to 200 and y drops 30 per row from
        // 340, so "TapContinue" (i = 11) starts at (-200, 310) before the next line moves it.
        for (int i = 0; i < names.Length; i++)
            Sprite(names[i], names[i], -200 + 40 * (i % 11), 340 - 30 * (i / 11));
        GameObject.Find("TapContinue").transform.position = new Vector3(0, -300, 0);
        Button("OverMenu", -150, -150);
        Button("OverReplay", 0, -150);
        Button("OverNext", "UI_btn_next_up", "UI_btn_next_down", 150, -150, typeof(MenuBut));
        Button("LaterBut", -100, -60);
        Button("RateBut", 100, -60);

        GameObject broken = Player.Prefab(Sprite("LightBroken", "light_broken", 0, 0));
        GameObject lv = Player.Prefab(Sprite("LightLv", "light_lv", 0, 0));
        List<string[]> layouts = new List<string[]>();
        // Each non-blank line of levels.txt in the program's base directory is one layout split on
        // single spaces: size first, then lamps. Two adjacent spaces leave an empty token that
        // Level cannot parse.
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "levels.txt")))
            if (line.Trim().Length > 0)
                layouts.Add(line.Trim().Split(' '));
        // One board per pack, tagged "Touch" at (0, 15, 0), all sharing the two lamp prefabs;
        // cc.SceList receives them in pack order.
        for (int p = 0; p < 4; p++)
        {
            GameObject board = new GameObject("Board" + Packs[p]);
            board.tag = "Touch";
            board.transform.position = new Vector3(0, 15, 0);
            TouchControl tc = (TouchControl)board.AddComponent(typeof(TouchControl));
            tc.LightBroken = broken;
            tc.LightLv = lv;
            List<GameObject> levels = layouts.FindAll(l => l[0] == "" + (p + 5)).ConvertAll(Level);
            // Exactly 60 entries, cycling through this size's layouts: with 3 layouts they run 0,
            // 1, 2, 0, 1, 2 and so on. A size with no layout makes i % 0 throw
            // DivideByZeroException.
            for (int i = 0; i < 60; i++)
                tc.LevList.Add(levels[i % levels.Count]);
            cc.SceList.Add(Player.Prefab(board));
        }
    }

    // A level prefab: lamps at the centres of their cells of an n x n board centred on (0, 0).
    static GameObject Level(string[] layout)
    {
        // Integer division: 96 for 5, 80 for 6, 60 for 8, and 68 for 7, which spans only 476.
        int n = int.Parse(layout[0]);
        int d = 480 / n;
        GameObject level = new GameObject("Level");
        level.tag = "Level";
        level.AddComponent(typeof(CirclePos));
        // Lamp tokens read column,row,type, rows counting down from the top. For n = 5, d = 96,
        // "4,0,1" lands at x = -240 + 384 + 48 = 192 and y = 240 - 0 - 48 = 192, the top-right
        // cell.
        for (int i = 1; i < layout.Length; i++)
        {
            string[] lamp = layout[i].Split(',');
            int c = int.Parse(lamp[0]);
            int r = int.Parse(lamp[1]);
            GameObject light = Sprite("light", "light_" + lamp[2], -n * d / 2f + d * c + d / 2f, n * d / 2f - d * r - d / 2f);
            light.transform.parent = level.transform;
            Deng deng = (Deng)light.AddComponent(typeof(Deng));
            deng.type = int.Parse(lamp[2]);
        }
        return Player.Prefab(level);
    }
}
