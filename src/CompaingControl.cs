/*
 * Holds the campaign list, loaded once from the DB resource, and tracks the player's campaign, cup
 * and track. The position is the campaign index in curCompaingNum plus the curCup and curTrack
 * fields stored on each Compaing. Nearly every method reads these through GetCurCompaing and
 * GetCurCup, so curCompaingNum must be a valid index before any of them run. The unlock methods
 * move the position forward and clear isLocked flags, passing from track to cup to campaign. Track
 * lookups by name or ID, medal counts and IsAllCupsWon only walk campaign 0.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

public class CompaingControl
{
    private static CompaingControl _instance = null;
    /// <summary>
    /// Runs once, when Instance first builds the singleton, so the campaign list is read from
    /// DataManager a single time.
    /// </summary>
    private CompaingControl() {
        compaings = DataManager.GetCompaings();
    }

    public static CompaingControl Instance
    {
        get
        {
            if (_instance == null)
            {
                // Built lazily on first access; the assignment inside the return stores the new
                // object and returns it in one step.
                return _instance = new CompaingControl();
            }
            return _instance;
        }
    }


    /// <summary>
    /// Index into compaings of the current campaign; nothing here checks its range, so callers and
    /// save data must supply a valid index.
    /// </summary>
    [HideInInspector]
    public int curCompaingNum;
	/// <summary>
	/// The constructor replaces this empty list with the one from DataManager, and SetSaveData
	/// later replaces it with clones.
	/// </summary>
	private List<Compaing> compaings = new List<Compaing>();

    /**
     * Данные для сцены
     */
    public Track GetCurTrack()
    {
        // curTrack is stored on the campaign, not on the cup, so switching cups without resetting
        // it can point past a shorter cup's last track.
        return GetCurCup().tracks[GetCurCompaing().curTrack];
    }

    public Cup GetCurCup()
    {
        return GetCurCompaing().cups[GetCurCompaing().curCup];
    }

    public Track GetNextTrack()
    {
        // Advances only while a later track exists. With 4 tracks and curTrack 3 it returns null
        // and leaves curTrack unchanged.
        if (GetCurCompaing().curTrack < GetCurCup().tracks.Length - 1)
        {
            GetCurCompaing().curTrack++;
            return GetCurCup().tracks[GetCurCompaing().curTrack];
        }
        return null;
    }

    public Cup GetNextCup()
    {
        // Wraps forward: with 3 cups, curCup 2 becomes 0. It does not reset curTrack or look at
        // the cup's isLocked flag.
        if (GetCurCompaing().curCup < GetCurCompaing().cups.Length - 1)
        {
            GetCurCompaing().curCup++;
        }
        else
        {
            GetCurCompaing().curCup = 0;
        }

        return GetCurCompaing().cups[GetCurCompaing().curCup];
    }

    public Cup GetPrevCup()
    {
        // Wraps backward: curCup 0 becomes cups.Length - 1.
        if (GetCurCompaing().curCup > 0)
        {
            GetCurCompaing().curCup--;
        }
        else
        {
            GetCurCompaing().curCup = GetCurCompaing().cups.Length - 1;
        }

        return GetCurCup();
    }

    public List<Compaing> GetSaveData()
    {
        // Returns the live list, so changes the caller makes to it change this controller's state.
        return compaings;
    }

    public void SetSaveData(Save save)
    {
        // Each campaign is replaced by its Clone() before progress is applied, so the writes below
        // go to the cloned objects rather than the ones obtained from DataManager, as far as Clone
        // copies them.
        List <Compaing> clonedCompaings = new List<Compaing>();
        foreach (Compaing com in compaings)
        {
            clonedCompaings.Add(com.Clone());
        }
        compaings = clonedCompaings;

        // Saved cup and track progress is applied only to the saved campaign; the other campaigns
        // keep their current curCup and curTrack.
        curCompaingNum = save.progressCompaing;
        GetCompaingByNum(curCompaingNum).curCup = save.progressCup;
        GetCompaingByNum(curCompaingNum).curTrack = save.progressTrack;

        // Matching is by name across every campaign. A cup listed in save.seasons is marked won
        // and gets its award flag. A track in save.tracks is unlocked and gets its stored times,
        // finish position and opponents. Entries absent from the save leave the existing values
        // untouched.
        foreach (Compaing com in compaings)
        {
            foreach (Cup cup in com.cups)
            {
                foreach (SeasonSaver ss in save.seasons)
                {
                    if (ss.name == cup.name)
                    {
                        cup.isWin = true;
                        cup.IsAwardReceived = ss.IsAwardReceived;
                    }
                }
                foreach (Track track in cup.tracks)
                {
                    foreach (TrackSaver ts in save.tracks)
                    {
                        if (ts.name == track.name)
                        {
                            track.isLocked = false;
                            track.bestLapTime = ts.bestLapTime;
                            track.bestRaceTime = ts.raceTime;
                            track.finishPosition = ts.finishPosition;
                            track.opponents = ts.opponents;
                        }
                    }
                }
            }
        }
    }

    /**
     * End Данные для сцены
     */

    public void UnlockNextCompaing()
    {
        Debug.Log("UnlockNextCompaing");
        // Acts only when a later campaign exists: it moves to that campaign, unlocks it and its
        // first cup, and sets curCup to 0. On the last campaign nothing changes.
        if (curCompaingNum < compaings.Count-1)
        {
            curCompaingNum++;
            compaings[curCompaingNum].isLocked = false;
            if (compaings[curCompaingNum].cups.Length > 0)
            {
                compaings[curCompaingNum].cups[0].isLocked = false;
                compaings[curCompaingNum].curCup = 0;
            }
        }

    }
    public void UnlockNextCup()
    {
        // Inside the campaign, it opens the next cup and that cup's first track, with curTrack
        // reset to 0. Past the last cup, it hands off to UnlockNextCompaing.
        if (GetCurCompaing().curCup < GetCurCompaing().cups.Length-1)
        {
            GetCurCompaing().curCup++;
            GetCurCompaing().cups[GetCurCompaing().curCup].isLocked = false;
            GetCurCompaing().curTrack = 0;
            GetCurCup().tracks[0].isLocked = false;
            Debug.Log("UnlockNextCup " + GetCurCompaing().cups[GetCurCompaing().curCup].name);
        }
        else
        {
            UnlockNextCompaing();
        }
    }
    public void UnlockNextTrack()
    {
        // Opens the following track. With 3 tracks and curTrack 2 it falls through to
        // UnlockNextCup instead.
        if (GetCurCompaing().curTrack < GetCurCup().tracks.Length - 1)
        {
            GetCurCompaing().curTrack++;
            GetCurCup().tracks[GetCurCompaing().curTrack].isLocked = false;
        }
        else
        {
            UnlockNextCup();
        }
    }
    /// <summary>
    /// No range check; an out-of-range value makes the next GetCurCompaing throw.
    /// </summary>
    public void SetCurentCompaing(int compaingNum)
    {
        curCompaingNum = compaingNum;

    }
    public void SetCurentCup(int cupNum)
    {
        GetCurCompaing().curCup = cupNum;
    }

    public void SetCurentTrack(int track)
    {
        GetCurCompaing().curTrack = track;
    }
    public Compaing GetCurCompaing()
    {
        return compaings[curCompaingNum];
    }
    public Compaing GetCompaingByNum(int compaingNum)
    {
        return compaings[compaingNum];
    }

    public Cup GetCupByNum(int compaingNum, int cupNum)
    {
        return GetCompaingByNum(compaingNum).cups[cupNum];
    }

    public Track GetTrackByNum(int compaingNum, int cupNum, int trackNum)
    {
        return GetCupByNum(compaingNum, cupNum).tracks[trackNum];
    }
    /// <summary>
    /// Returns the 1-based position of the track's name in GetAllTracks, or -1. If cup 0 has 4
    /// tracks, the first track of cup 1 gets ID 5.
    /// </summary>
    public int GetTrackIDByNum(int compaingNum, int cupNum, int trackNum)
    {
        string trackName = GetTrackByNum(compaingNum, cupNum, trackNum).name;


        List<Track> retTracks = GetAllTracks();

        int i = 0;
        foreach (Track track in retTracks)
        {
            i++;
            if (track.name == trackName)
            {
                return i;
            }
        }

        return -1;

    }

    /// <summary>
    /// Flattens the tracks of campaign 0, cup by cup, in array order.
    /// </summary>
    public List <Track> GetAllTracks()
    {
        List<Track> retTracks = new List<Track>();
        for (int j = 0; j < GetCompaingByNum(0).cups.Length; j++)
        {
            retTracks.AddRange(GetCupByNum(0, j).tracks.ToList());
        }
        return retTracks;
    }

    /// <summary>
    /// Medal counts are cumulative: a 1st place adds to gold, silver and copper, and a 2nd to
    /// silver and copper. Positions 1, 3, 2 give gold 1, silver 2, copper 3. Counting stops after
    /// the track named progressTrackName; if no track has that name, every track is counted.
    /// </summary>
    public void GetWinCups(string progressTrackName, out int gold, out int silver, out int copper)
    {
        gold = 0;
        silver = 0;
        copper = 0;

        List<Track> retTracks = GetAllTracks();

        foreach (Track track in retTracks)
        {

            if (track.finishPosition == 1)
            {
                gold++;
                silver++;
                copper++;
            }
            else if (track.finishPosition == 2)
            {
                silver++;
                copper++;
            }
            else if (track.finishPosition == 3)
            {
                copper++;
            }

            if (track.name == progressTrackName)
            {
                return;
            }

        }
    }

    public Track GetTrackByName(string trackName)
    {
        int trackIndex_ = 0;
        Cup cup_ = null;
        return GetTrackByName (trackName, out cup_, out trackIndex_);
    }

    public Track GetTrackByName(string trackName, out int index)
    {
        Cup cup_ = null;
        return GetTrackByName(trackName, out cup_, out index);
    }

    public Track GetTrackByName(string trackName, out Cup cup)
    {
        int trackIndex_ = 0;
        return GetTrackByName(trackName, out cup, out trackIndex_);
    }

    /// <summary>
    /// Matches on scene_name, not name. trackIndex is a 1-based running count across campaign 0's
    /// cups: with cups of 4 and 3 tracks, the second track of the second cup gives 6. When nothing
    /// matches, it returns null, cup stays null, and trackIndex ends at the total track count.
    /// </summary>
    public Track GetTrackByName(string trackName, out Cup cup, out int trackIndex)
    {
        cup = null;
        trackIndex = 0;
        for (int i = 0; i < GetCompaingByNum(0).cups.Length; i++)
        {         
            for (int j = 0; j < GetCupByNum(0, i).tracks.Length; j++)
            {
                trackIndex++;
                if (GetCupByNum(0, i).tracks[j].scene_name == trackName)
                {
                    cup = GetCupByNum(0, i);
                    return GetCupByNum(0, i).tracks[j];
                }
            }
        }
        return null;
    }



    /// <summary>
    /// Only campaign 0 is checked, and an empty cup array yields true.
    /// </summary>
    public bool IsAllCupsWon()
    {
        bool allWin = true;
        for (int i = 0; i < GetCompaingByNum(0).cups.Length; i++)
        {
            if (GetCupByNum(0, i).isWin == false)
            {
                allWin = false;
            }
        }

        return allWin;

    }

}
