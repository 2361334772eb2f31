/*
 * Drives the post-race rewards panel. Start builds a list of WinningData entries from the player's
 * finish place and race achievements and adds their amounts onto the stored winning value. A chain
 * of Invoke calls then reveals one table row every 0.75 s, then a highlighted total row, and
 * finally the navigation buttons. The Double button goes through a rewarded ad that can raise the
 * stored winning by half. Next may first show a review prompt or an ad before it fades to the next
 * scene. _index, _winningDataList and the cached button transforms are shared across these timed
 * callbacks, so Awake must run before Start.
 */
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using LocaleManager = branoren.LocaleManager;

namespace galveLix
{
    public class ResultProfit : MonoBehaviour
    {
        /// <summary>
        /// Prize multiplier by finishing place, read at position - 1. First place gets the full
        /// track prize and sixth place gets an eighth; for example, a 200 prize in third place pays
        /// 200 * 0.5 = 100. Only places 1 to 6 have an entry.
        /// </summary>
        public static readonly float[] priceScale = new [] {1.0f, 0.75f, 0.5f, 0.375f, 0.25f, 0.125f};

        [SerializeField]
        private ResultItemRenderer _header;

        /// <summary>
        /// Rows are filled in reveal order. The table needs one row per winning entry, one for the
        /// total, and one more after that for the doubled total.
        /// </summary>
        public ResultItemRenderer[] rows;

        /// <summary>
        /// Index of the next row to reveal. After the total row is shown it points one past it, and
        /// that is where the doubled total is written.
        /// </summary>
        private int _index;
        /// <summary>
        /// Set once an interstitial has been shown, so the next click on Next goes straight to the
        /// fade instead of offering another ad.
        /// </summary>
        private bool _isInterstitialShowed;
        private List<WinningData> _winningDataList;

        private Transform _doubleTransform;
        private Transform _chargeTransform;
        private Transform _retireTransform;
        private Transform _nextTransform;

        /// <summary>
        /// Each click takes one branch. A review prompt ends the click early; otherwise the panel
        /// fades out, hands over to the native-ad banner, or shows an interstitial and waits for
        /// another click.
        /// </summary>
        public void nextButtonClick()
        {
            if (rateUsPrompt())
            {
                AnalyticsDecorator.instance.rateUsOpen();
                return;
            }

            if (SettingManager.data.isAdRemoved || _isInterstitialShowed)
            {
                branoren.ScreenOverlay.instance.addEventListener("complete", onScreenFadeNextComplete);
                branoren.ScreenOverlay.instance.fadeIn(0.35f, 0.0f);
            }
            else if (AdMobDecorator.instance.isNativeAvailable)
            {
                // The panel hides and the grand-prix result banner appears in its place; moving on
                // from there is left to the banner.
                gameObject.SetActive(false);
                ((GrandPrix) Level.instance).gameMenu.resultBanner.gameObject.SetActive(true);
            }
            else if (AdMobDecorator.instance.isInterstitialAvailable)
            {
                AdMobDecorator.instance.showInterstitial();
                AnalyticsDecorator.instance.adsInterstitial();
                
                // The interstitial click does not leave the scene, and this flag sends the next
                // click to the fade branch.
                _isInterstitialShowed = true;
            }
            else
            {
                branoren.ScreenOverlay.instance.addEventListener("complete", onScreenFadeNextComplete);
                branoren.ScreenOverlay.instance.fadeIn(0.35f, 0.0f);
            }

            SoundPlayer.instance.play("ButtonClick");
        }

        private void onScreenFadeNextComplete(branoren.CustomEvent customEvent)
        {
            // Unsubscribing first keeps this handler from running again on a later fade of the
            // shared overlay.
            branoren.ScreenOverlay.instance.removeEventListener("complete", onScreenFadeNextComplete);

            // A won season whose award is still unclaimed goes to DailyBonus; every other case
            // returns to Garage.
            if (ShareData.curSeason.isWin && !ShareData.curSeason.IsAwardReceived)
                Loader.loadScene("DailyBonus");
            else
                Loader.loadScene("Garage");
        }

        #region Rate us

        /// <summary>
        /// Returns true when it has launched the review dialog, which makes nextButtonClick stop
        /// for that click. The prompt needs three things: the game not yet rated, at least two days
        /// since the last reminder, and a play progress above 10.
        /// </summary>
        private bool rateUsPrompt()
        {
            int playProgress;

            var trackData = CompaingControl.Instance.GetTrackByNum(
                GameSaver.GameSave.progressCompaing,
                GameSaver.GameSave.progressCup,
                GameSaver.GameSave.progressTrack);
            // This lookup by name is done for its out value, the play progress of the current
            // track.
            trackData = CompaingControl.Instance.GetTrackByName(trackData.name, out playProgress);

            var currentDateTime = DateTime.Now;
            var differeceTimeSpan = currentDateTime.Subtract(SettingManager.data.gameRatedReminder);

            Console.warning("SettingManager.data.gameRated = " + SettingManager.data.gameRated);
            Console.warning("differeceTimeSpan.TotalDays = " + differeceTimeSpan.TotalDays);
            Console.warning("progress = " + playProgress);

            if (!SettingManager.data.gameRated && differeceTimeSpan.TotalDays >= 2 && playProgress > 10)
            {
                Console.warning("Ask for review launched");
                // Stamping the reminder now means the next prompt comes at least two days later,
                // whatever the player answers.
                SettingManager.data.gameRatedReminder = DateTime.Now;

                var title = LocaleManager.getString("rate_us_alert_title");
                var message = LocaleManager.getString("rate_us_alert_message");

                EtceteraAndroid.askForReview(0, 0, 0, title, message);

                return true;
            }

            return false;
        }

        #endregion

        public void replayButtonClick()
        {
            branoren.ScreenOverlay.instance.addEventListener("complete", onScreenFadeRetireComplete);
            branoren.ScreenOverlay.instance.fadeIn(0.35f, 0.0f);
            SoundPlayer.instance.play("ButtonClick");
        }

        private void onScreenFadeRetireComplete(branoren.CustomEvent customEvent)
        {
            branoren.ScreenOverlay.instance.removeEventListener("complete", onScreenFadeRetireComplete);

            // With charge left, the active scene reloads for another race; with no charge the
            // player goes to Garage.
            if (SettingManager.data.charge > 0)
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            else
                Loader.loadScene("Garage");
        }

        public void doubleButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");
            Console.trace("doubleButtonClick");

            // The IsInvoking check drops repeat taps during the 0.5 s wait, so only one ad start
            // is queued.
            if (!IsInvoking("adsStartInvoker"))
            {
                var environment = Level.instance.environment;
                // The silence snapshot fades game audio over the same 0.5 s that the ad start is
                // delayed.
                environment.silence.TransitionTo(0.5f);
                Invoke("adsStartInvoker", 0.5f);
            }
        }

        /// <summary>
        /// Shows the rewarded ad if one is ready by now. Otherwise it restores the normal audio mix
        /// that the tap muted.
        /// </summary>
        private void adsStartInvoker()
        {
            Console.trace("ResultProfit::adsStartInvoker(): " + AdMobDecorator.instance.isRewardedAvailable);

            if (AdMobDecorator.instance.isRewardedAvailable)
            {
                AnalyticsDecorator.instance.adsMultiplier();
                // Subscribed just before showing the ad so that onAdsComplete receives this ad's
                // result.
                AdMobDecorator.instance.onCompleteEvent += onAdsComplete;
                AdMobDecorator.instance.showRewarded();
				// Hiding the button stops the bonus from being claimed twice.
				_doubleTransform.gameObject.SetActive(false);
            }
            else
            {
                var environment = Level.instance.environment;
                environment.applySettings();
            }
        }

        /// <summary>
        /// Unsubscribes first so a later ad does not call this handler again. Audio is restored
        /// whether or not the reward was earned.
        /// </summary>
        private void onAdsComplete(bool isRewarded)
        {
            Console.trace("ResultProfit::onAdsComplete(): isRewarded=" + isRewarded);
            AdMobDecorator.instance.onCompleteEvent -= onAdsComplete;

            if (isRewarded)
            {
                Console.trace("Multiply wins by 1.5!");
                // The stored winning rises by half and is rounded; for example, 130 becomes 195.
                SettingManager.data.winning = Mathf.RoundToInt(SettingManager.data.winning*1.5f);

                // Uses the row after the earlier total, so the original total stays visible above
                // the new x1.5 line.
                var itemRenderer = rows[_index];
                itemRenderer.gameObject.SetActive(true);
                itemRenderer.label = LocaleManager.getString("win_total");
                itemRenderer.description = "x1.5";
                itemRenderer.coins = SettingManager.data.winning;
                itemRenderer.textColor = new Color32(255, 255, 135, 255);
            }

            var environment = Level.instance.environment;
            environment.applySettings();
        }

        /// <summary>
        /// Rebuilds _winningDataList from the loaded track and the player racer. Each id is a
        /// locale key that later becomes the row label.
        /// </summary>
        private void calculateWinnings()
        {
            int trackPrize = ShareData.loadedTrack.cashPrize;
            int position = ShareData.playerRacer.finishPosition;
            var achievements = ShareData.playerRacer.RacerAchievements;

            // The place row always comes first. The bonus rows follow in a fixed order and appear
            // only when their condition holds.
            _winningDataList = new List<WinningData>();

            var winningData = new WinningData("win_place");
            winningData.description = "" + position;
            // finishPosition counts from 1, which is why the index into priceScale is position -
            // 1.
            winningData.amount = Mathf.RoundToInt(trackPrize*priceScale[position - 1]);
            _winningDataList.Add(winningData);

            // Air time under one second earns nothing. For example, 3.4 s is shown as 3 seconds
            // and pays 3 * 2 = 6.
            if (achievements.AirTime >= 1.0f)
            {
                winningData = new WinningData("win_air_time");
                winningData.description = string.Format(LocaleManager.getString("seconds"),
                    Mathf.RoundToInt(achievements.AirTime));
                winningData.amount = Mathf.RoundToInt(achievements.AirTime)*2;
                _winningDataList.Add(winningData);
            }

            if (achievements.IsBestLap)
            {
                winningData = new WinningData("win_best_lap");
                winningData.description = RUtils.FloatToTime(ShareData.loadedTrack.bestLapTime);
                // Best lap pays a flat 5 and shows the track's best lap time.
                winningData.amount = 5;
                _winningDataList.Add(winningData);
            }

            if (achievements.HitCount > 0)
            {
                winningData = new WinningData("win_targets");
                winningData.description = "" + achievements.HitCount;
                // Each target hit pays 3; for example, 4 hits pay 12.
                winningData.amount = achievements.HitCount*3;
                _winningDataList.Add(winningData);
            }

            if (achievements.CrashCount > 0)
            {
                winningData = new WinningData("win_crashes");
                winningData.description = "" + achievements.CrashCount;
                // Each counted crash adds 15 to the amount.
                winningData.amount = achievements.CrashCount*15;
                _winningDataList.Add(winningData);
            }

            if (achievements.IsEasyDriver)
            {
                winningData = new WinningData("win_easy_driver");
                winningData.description = string.Empty;
                // Easy driver pays a flat 10 and has an empty description.
                winningData.amount = 10;
                _winningDataList.Add(winningData);
            }
        }

        /// <summary>
        /// Runs once per row through Invoke. While _index is inside the list, it fills that row and
        /// schedules itself again 0.75 s later. When _index equals the list length, it shows the
        /// total row and schedules the buttons 1 s later. For example, three entries fill rows 0 to
        /// 2, and row 3 shows the total.
        /// </summary>
        private void showWinningInvoker()
        {
            var itemRenderer = rows[_index];
            itemRenderer.gameObject.SetActive(true);

            if (_index < _winningDataList.Count)
            {
                var winningData = _winningDataList[_index];
                itemRenderer.label = LocaleManager.getString(winningData.id);
                itemRenderer.description = winningData.description;
                itemRenderer.coins = winningData.amount;
                Invoke("showWinningInvoker", 0.75f);
            }
            else
            {
                // The total is the stored winning, which Start has already raised by every entry;
                // nothing is summed here.
                itemRenderer.label = LocaleManager.getString("win_total");
                itemRenderer.description = string.Empty;
                itemRenderer.coins = SettingManager.data.winning;
                itemRenderer.textColor = new Color32(255, 255, 135, 255);

                Invoke("showButtonsInvoker", 1.0f);
            }

            // Incremented after both branches, so the index also moves past the total row.
            _index++;
        }

        /// <summary>
        /// Offers the Double button only when a rewarded ad is ready, then starts the charge check
        /// and shows Next.
        /// </summary>
        private void showButtonsInvoker()
        {
            if (AdMobDecorator.instance.isRewardedAvailable)
            {
                // The chance of offering the Double button falls as winnings grow. Winnings of 50
                // or less give 1, 250 gives (50 - 250) / 400 + 1 = 0.5, and 450 or more gives 0.
                var doubleThreshold = Mathf.Clamp01((50.0f - SettingManager.data.winning)/400.0f + 1.0f);
                Console.trace("Double chance = " + doubleThreshold);
                _doubleTransform.gameObject.SetActive(Random.value < doubleThreshold);

                if (_doubleTransform.gameObject.activeSelf)
                {
                    AnalyticsDecorator.instance.adsMultiplierAvailable(); 
                }
            }

            // Repeats every second from here on, so the Charge and Retire buttons follow the
            // charge value while the panel stays open.
            InvokeRepeating("chargeUpdateInvoker", 0.0f, 1.0f);
            _nextTransform.gameObject.SetActive(true);

            SoundPlayer.instance.play("ItemShow");
        }

        /// <summary>
        /// Exactly one of the two buttons is shown: Charge when charge is zero, Retire when any
        /// charge is left.
        /// </summary>
        private void chargeUpdateInvoker()
        {
            _chargeTransform.gameObject.SetActive(SettingManager.data.charge == 0);
            _retireTransform.gameObject.SetActive(SettingManager.data.charge > 0);
        }

        private void showNextButtonInvoker()
        {
            _nextTransform.gameObject.SetActive(true);
            SoundPlayer.instance.play("ItemShow");
        }

        /// <summary>
        /// Hides every row so the reveal starts from an empty table.
        /// </summary>
        private void prepareTable()
        {
            for (int i = 0; i < rows.Length; i++)
            {
                var itemRenderer = rows[i];
                itemRenderer.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// These review-dialog handlers only report the chosen answer to analytics.
        /// </summary>
        private void askForReviewDontAskAgainEvent()
        {
            Console.warning("askForReviewDontAskAgainEvent");
            AnalyticsDecorator.instance.rateUsDontAskAgainClick();
        }

        private void askForReviewRemindMeLaterEvent()
        {
            Console.warning("askForReviewRemindMeLaterEvent");
            AnalyticsDecorator.instance.rateUsRemindMeLaterClick();
        }

        private void askForReviewWillOpenMarketEvent()
        {
            Console.warning("askForReviewWillOpenMarketEvent");
            AnalyticsDecorator.instance.rateUsReviewClick();
        }

        /// <summary>
        /// Matches the alert's button text. The rate answer and any unrecognised answer both mark
        /// the game as rated, so rateUsPrompt stops asking. Remind me later leaves the flag clear,
        /// so the prompt can return after two days.
        /// </summary>
        private void onAlertButtonClicked(string text)
        {
            Console.warning("onAlertButtonClicked(): " + text);

            if (text == "Yes, rate it!")
            {
                SettingManager.data.gameRated = true;
                AnalyticsDecorator.instance.rateUsReviewClick();
            }
            else if (text == "Remind me later")
            {
                AnalyticsDecorator.instance.rateUsRemindMeLaterClick();
            }
            else
            {
                SettingManager.data.gameRated = true;
                AnalyticsDecorator.instance.rateUsDontAskAgainClick();
            }
        }

        /// <summary>
        /// Caches the four buttons under Navigation; Start and the reveal callbacks rely on these
        /// being set.
        /// </summary>
        private void Awake()
        {
            var tr = transform.Find("Navigation");
            _doubleTransform = tr.Find("DoubleButton");
            _chargeTransform = tr.Find("ChargeButton");
            _retireTransform = tr.Find("RetireButton");
            _nextTransform = tr.Find("NextButton");
        }

        /// <summary>
        /// The subscriptions to the static review events are paired with OnDisable, so a hidden or
        /// destroyed panel is no longer called.
        /// </summary>
        private void OnEnable()
        {
            EtceteraAndroidManager.askForReviewDontAskAgainEvent += askForReviewDontAskAgainEvent;
            EtceteraAndroidManager.askForReviewRemindMeLaterEvent += askForReviewRemindMeLaterEvent;
            EtceteraAndroidManager.askForReviewWillOpenMarketEvent += askForReviewWillOpenMarketEvent;
        }

        private void OnDisable()
        {
            EtceteraAndroidManager.askForReviewDontAskAgainEvent -= askForReviewDontAskAgainEvent;
            EtceteraAndroidManager.askForReviewRemindMeLaterEvent -= askForReviewRemindMeLaterEvent;
            EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= askForReviewWillOpenMarketEvent;
        }

        /// <summary>
        /// The order matters here. Buttons and rows are hidden, the winning list is built, and its
        /// amounts are added before the reveal that reads them is scheduled.
        /// </summary>
        private void Start()
        {
            Console.trace("ShareData.loadedTrack.finishPosition = " + ShareData.playerRacer.finishPosition);

            _doubleTransform.gameObject.SetActive(false);
            _chargeTransform.gameObject.SetActive(false);
            _retireTransform.gameObject.SetActive(false);
            _nextTransform.gameObject.SetActive(false);

            prepareTable();
            calculateWinnings();

            // Adds onto the existing stored value instead of replacing it, so the total row shows
            // that value after these amounts.
            for (int i = 0; i < _winningDataList.Count; i++)
            {
                var winningData = _winningDataList[i];
                SettingManager.data.winning += winningData.amount;
            }

            // Marks the first race-finish tutorial step as done.
            if (!SettingManager.data.tutorialRaceFinish)
            {
                SettingManager.data.tutorialRaceFinish = true;
            }

            AnalyticsDecorator.instance.proceedResult("Rewards");

            Invoke("showWinningInvoker", 0.75f);
        }
    }

    /// <summary>
    /// One reward line: a locale key for its label, the text shown beside it, and its coin amount.
    /// </summary>
    class WinningData
    {
        public string id;
        public string description;
        public int amount;

        public WinningData(string id)
        {
            this.id = id;
        }
    }
}
