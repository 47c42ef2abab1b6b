/*
 * Keeps the player's settings and per-pack, per-level progress for the whole run: Awake marks the
 * object to survive scene loads and loads every value from PlayerPrefs into fields and a 4 by 60
 * table. The Get and Set methods for the current pack and level touch memory only, while the Save
 * methods and SaveData write PlayerPrefs. PlaySource makes one AudioSource per clip name on first
 * use and reuses it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManData : MonoBehaviour {

    public class LevlelData
    {
        public int State;       //0:locked 1:open
        public int Star;
    }

    /// <summary>
    /// Bounds Awake's loops, but LDList has a fixed 60 columns: a value above 60 throws
    /// IndexOutOfRangeException, one below leaves later entries null for GetLD.
    /// </summary>
    public int MaxLevel = 60;
    public int music;
    public int sound;
    public int bRate;
    public int RateCount;
    public int TapCountDis;
    public AudioClip[] Sounds;

    int CurrentMan;
    int CurrentLevel;
    LevlelData[,] LDList = new LevlelData[4, 60];
    Dictionary<string, AudioSource> SourceList = new Dictionary<string, AudioSource>();

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        music = PlayerPrefs.GetInt("FLOW_LD_Music", 1);
        sound = PlayerPrefs.GetInt("FLOW_LD_Sound", 1);
        bRate = PlayerPrefs.GetInt("FLOW_LD_Rate", 0);
        RateCount = PlayerPrefs.GetInt("FLOW_LD_RateCount", 0);
        CurrentMan = PlayerPrefs.GetInt("FLOW_LD_CurMan", 0);
        CurrentLevel = GetManLevelCur(CurrentMan);
        for (int man = 0; man < 4; man++)
        {
            for (int level = 0; level < MaxLevel; level++)
            {
                LevlelData ld = new LevlelData();
                // With nothing saved, only level 0 of each pack starts open; pack 2, level 14 uses
                // the key "FLOW_LD_State_2_14".
                ld.State = PlayerPrefs.GetInt("FLOW_LD_State_" + man + "_" + level, level == 0 ? 1 : 0);
                ld.Star = PlayerPrefs.GetInt("FLOW_LD_Star_" + man + "_" + level, 0);
                LDList[man, level] = ld;
            }
        }
    }

    public int GetCurrentMan()
    {
        return CurrentMan;
    }

    public void SetCurrentMan(int man)
    {
        CurrentMan = man;
    }

    public void SaveCurrentMan(int man)
    {
        PlayerPrefs.SetInt("FLOW_LD_CurMan", man);
    }

    public int GetCurrentLevel()
    {
        return CurrentLevel;
    }

    public void SetCurrentLevel(int level)
    {
        CurrentLevel = level;
    }

    /// <summary>
    /// The key comes from CurrentMan, not from an argument, so SetCurrentMan must run first to save
    /// under the right pack.
    /// </summary>
    public void SaveCurrentLevel(int level)
    {
        PlayerPrefs.SetInt("FLOW_LD_CurLevel_" + CurrentMan, level);
    }

    public int GetManLevelCur(int man)
    {
        return PlayerPrefs.GetInt("FLOW_LD_CurLevel_" + man, 0);
    }

    public LevlelData GetLD(int man, int level)
    {
        return LDList[man, level];
    }

    public void SaveData(int man, int level)
    {
        PlayerPrefs.SetInt("FLOW_LD_State_" + man + "_" + level, LDList[man, level].State);
        PlayerPrefs.SetInt("FLOW_LD_Star_" + man + "_" + level, LDList[man, level].Star);
    }

    public void UnlockLevel(int result)
    {
        // At level 59, the last of 60, there is no next level and nothing changes.
        if (CurrentLevel + 1 < MaxLevel)
        {
            LDList[CurrentMan, CurrentLevel + 1].State = 1;
            SaveData(CurrentMan, CurrentLevel + 1);
        }
    }

    public void SaveMusic(int value)
    {
        PlayerPrefs.SetInt("FLOW_LD_Music", value);
    }

    public void SaveSound(int value)
    {
        PlayerPrefs.SetInt("FLOW_LD_Sound", value);
    }

    public void SaveRate()
    {
        PlayerPrefs.SetInt("FLOW_LD_Rate", bRate);
        PlayerPrefs.SetInt("FLOW_LD_RateCount", RateCount);
    }

    //type 1:sound effect 2:music
    public void PlaySource(string name, bool loop, int type)
    {
        // Type 1 plays only while sound is 1, type 2 only while music is 1, any other type always;
        // a silenced call creates no source.
        if ((type == 1 && sound != 1) || (type == 2 && music != 1))
        {
            return;
        }
        AudioSource source = null;
        if (!SourceList.TryGetValue(name, out source))
        {
            source = (AudioSource)this.gameObject.AddComponent(typeof(AudioSource));
            // The last clip in Sounds whose name matches wins; with no match the source is cached
            // without a clip.
            foreach (AudioClip clip in Sounds)
            {
                if (clip.name == name)
                {
                    source.clip = clip;
                }
            }
            SourceList[name] = source;
        }
        source.loop = loop;
        source.Play();
    }

    public bool isPlaying(string name)
    {
        AudioSource source = null;
        // False for a name that has never reached a source.
        return SourceList.TryGetValue(name, out source) && source.isPlaying;
    }

    public void StopPlay(string name)
    {
        AudioSource source = null;
        if (SourceList.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }
}
