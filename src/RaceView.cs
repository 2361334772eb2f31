/*
 * Drives the race HUD and finish screens from RaceManager events, which Start subscribes to.
 * Position changes update the player's position label. Lap finishes update the lap counter and may
 * show a best-lap toast. Each finishing racer adds a row to the result table. When the player's
 * race ends, the handler shows a finished or wasted message and reports achievements, leaderboard
 * score and progress. A coroutine then waits, hides the HUD and opens the result table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using branoren;
using FullInspector;
using galveLix;

public class RaceView : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Start runs, because Start subscribes to its events; its racers count
    /// is also the denominator of the position label.
    /// </summary>
    public RaceManager raceManager;
    public GameObject miniMap;
    public GameObject raceInfo;

    private GameObject finishedMessage;
    private GameObject wastedMessage;


    public Text racePosition;
    public Text curLap;
    /// <summary>
    /// Holds one row per finisher in finish order and is indexed by the count of finished racers,
    /// so it needs at least as many entries as racers that can finish. Each row's Text children are
    /// read in order as position, name, car and total time.
    /// </summary>
    public ResultItemRenderer[] rows;
    
    public Color tablePlayerColor;

    //control
    private bool _updated = false;
    private List<Racer> _finihedRacers;

    /// <summary>
    /// Best lap to beat for the toast. It starts as the track's stored record and is raised each
    /// time the player beats it.
    /// </summary>
    private float lastLapBestTime;

    private void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        raceManager.RaceFinish += OnRaceFinishHandler;
        raceManager.RacerFinish += OnRacerFinishHandler;
        raceManager.RacerLapFinish += OnRacerLapFinishHandler;
        raceManager.RacerСhangePosition += OnRacerСhangePositionHandler;

        // Shows lap 1 before any lap is done; LapsCount also copies the loaded track's lap count
        // into the manager's own field.
        SetCurLap(0);

        _updated = true;
        _finihedRacers = new List<Racer>();

        miniMap.SetActive(true);
        raceInfo.SetActive(true);

        // During a face-cam session the position and lap widgets are moved to fixed anchors.
        if (Everyplay.FaceCamIsSessionRunning())
        {
            RectTransform positionRect = raceInfo.transform.Find("Position").GetComponent<RectTransform>();
            RectTransform lapsRect = miniMap.transform.Find("Laps").GetComponent<RectTransform>();
            positionRect.anchoredPosition = new Vector2(480, -64);
            lapsRect.anchoredPosition = new Vector2(-480, -64);

        }

        // The prefab needs Panel/FinishMsg and Panel/WastedMsg children; both stay hidden until
        // the player's race ends.
        finishedMessage = transform.Find("Panel/FinishMsg").gameObject;
        wastedMessage = transform.Find("Panel/WastedMsg").gameObject;

        finishedMessage.SetActive(false);
        wastedMessage.SetActive(false);

        lastLapBestTime = raceManager.CurTrack().bestLapTime;
        
        //deactivate result rows
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// RaceManager.EndRace raises this for the player only, before Finish writes the new record, so
    /// ShareData.loadedTrack.finishPosition here still holds the previous best, with 0 meaning
    /// none.
    /// </summary>
    private void OnRaceFinishHandler(System.Object sender, EventArgs e)
    {
        (Level.instance as GrandPrix).finish();

        Racer racer = sender as Racer;
        if (racer.playerID >= 0)
        {
            if (!racer.destroyed)
            {
                SoundPlayer.instance.play("RaceFinish", 0);
                
                finishedMessage.SetActive(true);
                var txts = finishedMessage.transform.GetComponentsInChildren<Text>();
                txts[0].text = String.Format(LocaleManager.getString("you_finished"), LocaleManager.getString("pos_" + racer.finishPosition));
                // Mirrors the unlock rule in Finish: the first podium on a track (stored 0,
                // position 2, for example) shows the unlock line.
                if (ShareData.loadedTrack.finishPosition == 0 && racer.finishPosition <= 3)
                {
                    txts[1].text = LocaleManager.getString("new_track_unlocked");
                    txts[1].gameObject.SetActive(true);
                    SocialDecorator.instance.reportProgress("ACHIEVEMENT_ID_NEW_TRACK");
                }
                else
                {
                    txts[1].gameObject.SetActive(false);
                }

                // First place counts when the stored best was worse than 1 or absent.
                if (ShareData.loadedTrack.finishPosition > 1 && racer.finishPosition == 1 || ShareData.loadedTrack.finishPosition == 0 && racer.finishPosition == 1)
                {
                    SocialDecorator.instance.reportProgress("ACHIEVEMENT_ID_FIRST_PLACE");
                }
            }
            else
            {
                wastedMessage.SetActive(true);
            }


            int progress = 0;
            Track track = CompaingControl.Instance.GetTrackByNum(GameSaver.GameSave.progressCompaing, GameSaver.GameSave.progressCup, GameSaver.GameSave.progressTrack);
            track = CompaingControl.Instance.GetTrackByName(track.name, out progress);

            int gold;
            int silver;
            int copper;
            CompaingControl.Instance.GetWinCups(track.name, out gold, out silver, out copper);

            Console.warning("progress: " + progress + "    gold: " + gold + " silver: " + silver + " copper: " + copper);
            // The cup score weights gold 3, silver 2 and copper 1, so 2 gold, 1 silver and 3
            // copper report 11.
            SocialDecorator.instance.reportScore("LEADERBOARD_ID_CUPS", gold * 3 + silver * 2 + copper);
            if (FBLogin.isLoggedIn)
            {
                RequestService.instance.sendPostScore(FBDataManager.instance.userIdentifier, progress, gold, silver, copper);
            }

            string mailMsg = LocaleManager.getString("mail_finish_race") + "\nhttp://www.site.example";
            string trackName = LocaleManager.getString(ShareData.loadedTrack.name);
            // Format argument 0 is the live race position and argument 1 the localized track name.
            string mail = string.Format(mailMsg, racer.racePosition, trackName);
            PaparazzoController paparazzo = (Level.instance as GrandPrix).gameMenu.paparazzo;
            paparazzo.activate(string.Empty, mail);
            // The HUD is hidden and the result table shown 3.5 seconds later.
            StartCoroutine(PlayerFinishCourotine(racer, 3.5f));
        }

        _updated = false;

        // Lap and position updates stop after the finish. RacerFinish stays subscribed so later
        // finishers still fill result rows.
        raceManager.RacerLapFinish -= OnRacerLapFinishHandler;
        raceManager.RacerСhangePosition -= OnRacerСhangePositionHandler;
    }

    private void OnRacerFinishHandler(System.Object sender, EventArgs e)
    {
        Racer racer = sender as Racer;

        AddRacer2ResultTable(racer);
    }

    /// <summary>
    /// RaceManager raises this after it has already updated the racer's lapComplited and
    /// bestLapTime.
    /// </summary>
    private void OnRacerLapFinishHandler(Racer racer)
    {
        if (racer != raceManager.playerRacer)
            return;

        SetCurLap(racer.lapComplited);

        // With no stored record there is nothing to beat, so a first lap on a fresh track shows no
        // toast.
        if (lastLapBestTime == 0)
        {
            lastLapBestTime = ShareData.loadedTrack.bestLapTime;
            if (lastLapBestTime == 0) return;
        }

        if (racer.bestLapTime < lastLapBestTime)
        {
            racer.RacerAchievements.IsBestLap = true;
            (Level.instance as GrandPrix).gameMenu.notificationToast.show(LocaleManager.getString("msg_your_best_lap_time") + "\n <color=#98ff0eff>" + RUtils.FloatToTime(racer.bestLapTime) + "</color>", NotificationToast.Type.Normal);
            lastLapBestTime = racer.bestLapTime;
            ShareData.loadedTrack.bestLapTime = lastLapBestTime;
        }
    }

    private void OnRacerСhangePositionHandler(System.Object sender, EventArgs e)
    {
        Racer racer = sender as Racer;

        if (racer != raceManager.playerRacer)
            return;

        SetRacePosition(racer.racePosition);
    }

    private void AddRacer2ResultTable(Racer racer)
    {
        _finihedRacers.Add(racer);
        // The row index follows finish order: the third racer to finish fills rows[2].
        rows[_finihedRacers.Count - 1].gameObject.SetActive(true);

        Text[] txts = rows[_finihedRacers.Count - 1].GetComponentsInChildren<Text>();
        txts[0].text = racer.finishPosition.ToString();
        txts[1].text = racer.name;

        // The player's row is tinted and named from the logged-in user profile, falling back to
        // the localized player label.
        if (racer.playerID >= 0)
        {
            foreach (Text txt in txts)
            {
                txt.color = tablePlayerColor;
            }

            if (FBLogin.isLoggedIn)
            {
                SocialUserData user = FBDataManager.instance.user;
                if (user != null)
                {
                    txts[1].text = user.name;
                }
                else
                {
                    txts[1].text = LocaleManager.getString("label_player");
                }

            }
            else
            {
                txts[1].text = LocaleManager.getString("label_player");
            }
        }
        else
        {
            txts[1].text = racer.name;
        }
        

        txts[2].text = LocaleManager.getString(racer.ai.GetCar().name);
        txts[3].text = RUtils.FloatToTime(racer.allRaceTime);
        
        // The thumbnail is loaded from Resources under Vehicles plus the car slot name.
        Texture2D tex = Resources.Load<Texture2D>("Vehicles/"+racer.ai.GetCar().carslot.name);
        RawImage raw = rows[_finihedRacers.Count - 1].GetComponentInChildren<RawImage>();
        raw.texture = tex;
    }

    public IEnumerator PlayerFinishCourotine(Racer racer, float delay)
    {
        yield return new WaitForSeconds(delay);

        finishedMessage.gameObject.SetActive(false);
        wastedMessage.gameObject.SetActive(false);
        PlayerFinish(racer);
    }

    private void PlayerFinish(Racer racer)
    {
        (Level.instance as GrandPrix).gameMenu.resultTable.gameObject.SetActive(true);
        if (Everyplay.FaceCamIsSessionRunning())
        {
            Everyplay.FaceCamSetPreviewVisible(false);
        }

        miniMap.SetActive(false);
        raceInfo.SetActive(false);
    }

    private void SetRacePosition(int racePosition)
    {
        // Racer 2 of 6 reads 2/6, followed by the localized position label.
        this.racePosition.text = racePosition + "/" + raceManager.racers.Count + " <color=#fff1b1>" + LocaleManager.getString("label_pos") + "</color>";
    }

    private void SetCurLap(int value)
    {
        // Clamped to 1..LapsCount, so finishing the last of 3 laps shows 3/3 and not 4/3.
        curLap.text = (Mathf.Clamp(1 + value, 1, raceManager.LapsCount())) + "/" + raceManager.LapsCount() +" <color=#fff1b1>"+LocaleManager.getString("label_lap")+"</color>";
    }
}
