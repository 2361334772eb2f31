/*
 * Drives the daily bonus scene on top of Level. Its children are the menu ("DailyBonusMenu"), the
 * gift box ("GiftBox") and the bubble that shows an amount ("BabbleMenu"). Gifts are offered one
 * at a time: first the award of a won season not yet received (the season reward panel, whose OK
 * reveals the reward button), then the daily bonus when it is due (the bonus button). Both buttons
 * call claimGift, which credits the coins; the season award also opens the next cup, and the daily
 * bonus is opened from the gift box, whose bubble shows the amount once the box bursts. With
 * nothing left to give the next button leads to the Garage.
 */
using UnityEngine;

namespace galveLix
{
	public class DailyBonus : Level
	{
		private enum Gift
		{
			None,
			Season,
			Daily
		}

		private DailyBonusMenu _menu;

		private DailyBonusBabbleMenu _babbleMenu;

		private GiftBoxController _giftBox;

		private Gift _gift = Gift.None;

		private int _amount;

		public DailyBonusMenu menu
		{
			get
			{
				if (_menu == null)
				{
					_menu = transform.Find("DailyBonusMenu").GetComponent<DailyBonusMenu>();
				}
				return _menu;
			}
		}

		public override void Awake()
		{
			base.Awake();
			_babbleMenu = transform.Find("BabbleMenu").GetComponent<DailyBonusBabbleMenu>();
			_giftBox = transform.Find("GiftBox").GetComponent<GiftBoxController>();
		}

		public override void Start()
		{
			base.Start();
			_babbleMenu.gameObject.SetActive(false);
			_giftBox.onCompleteEvent += onGiftBoxComplete;
			offerGift();
		}

		private void offerGift()
		{
			Cup season = ShareData.curSeason;
			if (season != null && season.isWin && !season.IsAwardReceived)
			{
				_gift = Gift.Season;
				menu.seasonRewardPanel.open(season.name);
			}
			else if (SettingManager.instance.getDailyBonusDelay() == 0)
			{
				_gift = Gift.Daily;
				menu.collectButton.gameObject.SetActive(true);
			}
			else
			{
				_gift = Gift.None;
				menu.nextButton.gameObject.SetActive(true);
			}
		}

		public void claimGift()
		{
			if (_gift == Gift.Season)
			{
				Cup season = ShareData.curSeason;
				season.IsAwardReceived = true;
				GameSaver.SaveSeason(season);
				openNextCup(season);
				GameSaver.SaveGame();

				credit(season.cashPrize, "Season");
				_babbleMenu.open(0.0f, season.cashPrize);
				offerGift();
			}
			else if (_gift == Gift.Daily)
			{
				_gift = Gift.None;
				credit(SettingManager.instance.getDailyBonus(), "DailyBonus");
				_giftBox.animate();
			}
		}

		private void credit(int amount, string source)
		{
			_amount = amount;
			SettingManager.data.coins += amount;
			AnalyticsDecorator.instance.sourceCoins("Reward", amount, source);
			SettingManager.instance.flush();
		}

		/// <summary>
		/// When the award is for the cup the player is on, progress moves to the first track of the
		/// next cup (the last cup stays where it is).
		/// </summary>
		private void openNextCup(Cup season)
		{
			Save save = GameSaver.GameSave;
			Cup[] cups = CompaingControl.Instance.GetCompaingByNum(save.progressCompaing).cups;
			if (cups[save.progressCup].name == season.name && save.progressCup < cups.Length - 1)
			{
				save.progressCup++;
				save.progressTrack = 0;
			}
		}

		private void onGiftBoxComplete()
		{
			_babbleMenu.open(0.25f, _amount);
			offerGift();
		}
	}
}
