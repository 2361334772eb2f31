// Stand-in for the Unity player: the Garage scene's panels (banks, battery, settings, share with its paparazzo, multiplayer),
// the track list's leaderboard page and the showroom's achievements/leaderboards buttons.
// Each panel holds what its scripts look up (names, components, field links, buttons and toggles wired to their
// handlers by name), with blank art. The panels are saved closed: ShowroomMenu opens them.
using branoren;
using galveLix;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The beads packs on sale (the store's product ids) and the beads each gives.</summary>
		private static readonly (string id, int amount)[] BeadPacks = { ("BeadPack_1", 10), ("BeadPack_2", 25), ("BeadPack_3", 60), ("BeadPack_4", 150) };

		/// <summary>The coins packs: coins for beads.</summary>
		private static readonly (string id, int amount, int price)[] CoinPacks = { ("CoinPack_1", 500, 5), ("CoinPack_2", 1200, 10), ("CoinPack_3", 3000, 20), ("CoinPack_4", 8000, 50) };

		/// <summary>Builds the panels under GarageMenu/Panel.</summary>
		public static void GaragePanels(Transform panel)
		{
			BeadsBank(panel);
			Gratitude(panel, "BeadsBankGratitudePanel", "bank_gratitude_beads", "bank_gratitude_beads_balance", System.Array.ConvertAll(BeadPacks, p => p.id));
			CoinsBank(panel);
			CoinsConfirmation(panel);
			Gratitude(panel, "CoinsBankGratitudePanel", "bank_gratitude_coins", "bank_gratitude_coins_balance", System.Array.ConvertAll(CoinPacks, p => p.id));
			var funds = Panel<CoinsBankInsufficientFundsPanel>(panel, "CoinsBankInsufficientFundsPanel");
			Build.Button(funds.transform, "Content/OkButton", funds, "okButtonClick");
			Charge(panel);
			Multiplayer(panel);
			Settings(panel);
			Share(panel);
			Leaderboard(Build.Path(panel, "TracksPage"));
			GameCenter(Build.Path(panel, "ShowRoomPage"));
		}

		/// <summary>A panel saved closed: its scripts wake when the game opens it.</summary>
		private static T Panel<T>(Transform parent, string name) where T : Component
		{
			GameObject go = Build.Closed(Build.UI(name, parent, typeof(Image)));
			return go.AddComponent<T>();
		}

		/// <summary>A bank item: icon, amount, price label; its button hands the item to the panel.</summary>
		private static BankItemRenderer BankItem(Transform items, string id, int amount, int price, BankPanel bank)
		{
			Transform t = Build.Path(items, id);
			BankItemRenderer item = t.gameObject.AddComponent<BankItemRenderer>();
			item.identifier = id;
			item.amount = amount;
			item.price = price;
			Build.Button(items, id, bank, "itemClick", item);
			Build.Picture(t, "Icon");
			Build.Label(t, "AmountLabel");
			Build.Label(t, "Label/Label");
			return item;
		}

		private static void BeadsBank(Transform panel)
		{
			var bank = Panel<BeadsBankPanel>(panel, "BeadsBankPanel");
			Transform items = Build.Path(bank.transform, "Items");
			foreach (var pack in BeadPacks) BankItem(items, pack.id, pack.amount, 0, bank);
			Build.Set(bank, "_warningText", Build.Label(bank.transform, "WarningText"));
		}

		private static void CoinsBank(Transform panel)
		{
			var bank = Panel<CoinsBankPanel>(panel, "CoinsBankPanel");
			Transform items = Build.Path(bank.transform, "Items");
			foreach (var pack in CoinPacks)
			{
				BankItemRenderer item = BankItem(items, pack.id, pack.amount, pack.price, bank);
				Build.Label(item.transform, "Label/Label", NumberFormatter.format(pack.price));
			}
			Build.Label(bank.transform, "Content/Text");
			Build.Button(bank.transform, "Content/AdsButton", bank, "adsButtonClick");
		}

		private static void CoinsConfirmation(Transform panel)
		{
			var confirmation = Panel<CoinsBankConfirmationPanel>(panel, "CoinsBankConfirmationPanel");
			foreach (var pack in CoinPacks) Build.Picture(confirmation.transform, "Content/Items/" + pack.id);
			Build.Label(confirmation.transform, "Content/PurchaseText");
			Build.Button(confirmation.transform, "Content/OkButton", confirmation, "okButtonClick");
			Build.Label(confirmation.transform, "Content/OkButton/Label/Label");
		}

		/// <summary>A thank-you panel: a picture per item, the text, OK and the particles.</summary>
		private static void Gratitude(Transform panel, string name, string purchaseStringId, string balanceStringId, string[] itemIds)
		{
			var gratitude = Panel<BankGratitudePanel>(panel, name);
			gratitude.purchaseStringId = purchaseStringId;
			gratitude.balanceStringId = balanceStringId;
			foreach (string id in itemIds) Build.Picture(gratitude.transform, "Content/Items/" + id);
			Build.Label(gratitude.transform, "Content/PurchaseText");
			Build.Button(gratitude.transform, "Content/OkButton", gratitude, "okButtonClick");
			Build.Set(gratitude, "_particles", Build.Obj("Particles", gratitude.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>());
		}

		/// <summary>The battery: a bar of ten units over its background, full charge for beads, a unit for an ad.</summary>
		private static void Charge(Transform panel)
		{
			var charge = Panel<ChargePanel>(panel, "ChargePanel");
			Transform bar = Build.Picture(charge.transform, "ProgressBar").transform;
			for (int i = 1; i <= 10; i++) Build.Picture(bar, i.ToString());
			Build.Button(charge.transform, "ChargeFullButton", charge, "chargeFullButtonClick");
			ChargeButton full = Build.Path(charge.transform, "ChargeFullButton").gameObject.AddComponent<ChargeButton>();
			full.greenButtonSprite = Build.Blank<Sprite>("ButtonGreen");
			full.redButtonSprite = Build.Blank<Sprite>("ButtonRed");
			Build.Label(full.transform, "Price");
			Build.Button(charge.transform, "ChargePointButton", charge, "chargePointButtonClick");
			Build.Label(charge.transform, "DelayText");
			Build.Label(charge.transform, "LabelText");
		}

		/// <summary>Multiplayer: the login, lobby and mode contents with their buttons.</summary>
		private static void Multiplayer(Transform panel)
		{
			var multiplayer = Panel<MultiplayerPanel>(panel, "MultiplayerPanel");
			Transform t = multiplayer.transform;
			var login = Build.UI("Login", t).AddComponent<LoginContent>();
			Build.Button(login.transform, "LoginButton", login, "loginButtonClick");
			var lobby = Build.UI("Lobby", t, typeof(InputInvalidator), typeof(LobbyContent)).GetComponent<LobbyContent>();
			foreach (string button in new[] { "quickGame", "invite", "inbox", "signOut" })
				Build.Button(lobby.transform, char.ToUpper(button[0]) + button.Substring(1) + "Button", lobby, button + "ButtonClick");
			var mode = Build.UI("Mode", t).AddComponent<ModeContent>();
			Build.Button(mode.transform, "LocalButton", mode, "localButtonClick");
			Build.Button(mode.transform, "OnlineButton", mode, "onlineButtonClick");
			Build.Set(multiplayer, "_loginObject", login);
			Build.Set(multiplayer, "_lobbyObject", lobby);
			Build.Set(multiplayer, "_modeObject", mode);
		}

		/// <summary>Settings: tab toggles over their contents (general with Facebook, controls, languages, Everyplay, about).</summary>
		private static void Settings(Transform panel)
		{
			var settings = Panel<SettingsPanel>(panel, "SettingsPanel");
			Transform tabs = Build.Path(settings.transform, "TabButtons");
			ToggleGroup tabGroup = tabs.gameObject.AddComponent<ToggleGroup>();
			Transform contents = Build.Path(settings.transform, "TabContents");
			foreach (string tab in new[] { "General", "Controls", "Languages", "Everyplay", "About" })
			{
				Toggle toggle = Build.Toggle(tabs, tab, settings, "tabButtonClick", tabGroup);
				if (tab != "Everyplay") Build.Label(toggle.transform, "Label", tab); // SettingsPanel.applyLocale names the other tabs
				Build.Set(toggle, "m_IsOn", tab == "General");
				Build.Path(contents, tab);
			}

			Transform general = contents.Find("General");
			var generalContent = general.gameObject.AddComponent<GeneralContent>();
			Build.Toggle(general, "Buttons_1/MusicToggle", generalContent, "musicButtonClick", null);
			Build.Toggle(general, "Buttons_1/SoundEffectsToggle", generalContent, "soundButtonClick", null);
			Build.Toggle(general, "Buttons_1/VisualEffectsToggle", generalContent, "fxButtonClick", null);
			Build.Button(general, "Buttons_2/RateButton", generalContent, "rateButtonClick");
			Build.Button(general, "Buttons_2/MailButton", generalContent, "mailButtonClick");
			Build.Button(general, "Buttons_2/RestoreButton", generalContent, "restoreButtonClick");
			Build.Button(general, "Buttons_2/PushButton", generalContent, "pushButtonClick");
			var facebook = Build.Path(general, "Facebook").gameObject.AddComponent<FacebookContent>();
			Build.Button(facebook.transform, "ConnectButton", facebook, "connectButtonClick");
			Build.Button(facebook.transform, "DisconnectButton", facebook, "disconnectButtonClick");

			Transform controls = contents.Find("Controls");
			var controlsContent = controls.gameObject.AddComponent<ControlsContent>();
			ToggleGroup controlGroup = controls.gameObject.AddComponent<ToggleGroup>();
			foreach (var (name, method) in new[] { ("Touch", "touchButtonClick"), ("SteeringWheel", "steeringWheelButtonClick"), ("Joystick", "swipeButtonClick") })
				Build.Label(Build.Toggle(controls, name + "Toggle", controlsContent, method, controlGroup).transform, "Label");

			Transform languages = contents.Find("Languages");
			var languageContent = languages.gameObject.AddComponent<LanguageContent>();
			ToggleGroup languageGroup = languages.gameObject.AddComponent<ToggleGroup>();
			foreach (var (language, locale) in new[] { (SystemLanguage.English, "_en-en"), (SystemLanguage.Russian, "_ru-ru"), (SystemLanguage.Ukrainian, "_uk") })
				Build.Toggle(languages, language + "Toggle", languageContent, "localeButtonClick", languageGroup, locale);

			Transform everyplay = contents.Find("Everyplay");
			var everyplayContent = everyplay.gameObject.AddComponent<EveryplayContent>();
			Build.Button(everyplay, "Buttons/EveryplayButton", everyplayContent, "everyplayButtonClick");
			Build.Button(everyplay, "Buttons/ShareButton", everyplayContent, "shareButtonClick");
			Build.Toggle(everyplay, "Buttons/RecordToggle", everyplayContent, "recordButtonClick", null);
			Build.Toggle(everyplay, "Buttons/FaceCameraToggle", everyplayContent, "faceCameraButtonClick", null);

			Transform about = contents.Find("About");
			Build.Set(about.gameObject.AddComponent<AboutContent>(), "_text", Build.Label(about, "Text", "Version {0} ({1})"));
		}

		/// <summary>Share: the preview of the paparazzo's shot and the share button; the paparazzo with its cameras.</summary>
		private static void Share(Transform panel)
		{
			var share = Panel<SharePanel>(panel, "SharePanel");
			Build.Picture(share.transform, "ShareItemRenderer").gameObject.AddComponent<ShareItemRenderer>();
			Build.Path(share.transform, "ShareItemRenderer/RawImage").gameObject.AddComponent<RawImage>();
			Transform button = Build.Button(share.transform, "ShareButton", share, "shareButtonClick").transform;
			button.gameObject.AddComponent<ShareButton>();
			Build.Picture(button, "AndroidIcon");
			Build.Picture(button, "IOSIcon");

			var paparazzo = Build.Obj("ShowroomPaparazzo", panel, typeof(ShowroomPaparazzoController)).GetComponent<ShowroomPaparazzoController>();
			for (int i = 1; i <= 3; i++)
			{
				GameObject camera = Build.Closed(Build.Obj("Camera_" + i, paparazzo.transform, typeof(Camera)));
				Build.Label(camera.transform, "ShareMenu/Bar/Text");
			}
			share.paparazzo = paparazzo;
		}

		/// <summary>
		/// The track list's leaderboard page: connect to Facebook, the three leaders, then a row per further competitor
		/// (copies of the hidden ItemRenderer) and the invite row.
		/// </summary>
		private static void Leaderboard(Transform tracksPage)
		{
			var leaderboard = Build.Closed(Build.UI("LeaderboardPanel", tracksPage)).AddComponent<LeaderboardPanel>();
			Transform t = leaderboard.transform;
			leaderboard.defaultAvatar = Build.Blank<Texture2D>("DefaultAvatar");
			Build.Button(t, "ConnectPanel/ConnectButton", leaderboard, "connectButtonClick");
			for (int i = 1; i <= 3; i++) Competitor(t, "WinnerPanel/Winner_" + i).userPositionText.text = i.ToString();
			var competitors = Build.Path(t, "CompetitorPanel").gameObject.AddComponent<CompetitorPanel>();
			Competitor(competitors.transform, "Viewport/Content/ItemRenderer");
			Build.Button(competitors.transform, "Viewport/Content/InviteItemRenderer", competitors, "inviteButtonClick");
		}

		/// <summary>A leaderboard row: avatar, name and place.</summary>
		private static CompetitorItemRenderer Competitor(Transform parent, string path)
		{
			Transform t = Build.Path(parent, path);
			var row = t.gameObject.AddComponent<CompetitorItemRenderer>();
			row.avatarRawImage = Build.Path(t, "Avatar").gameObject.AddComponent<RawImage>();
			row.userNameText = Build.Label(t, "Name");
			row.userPositionText = Build.Label(t, "Position");
			return row;
		}

		/// <summary>The achievements and leaderboards buttons of the platform's social service, on the showroom page.</summary>
		private static void GameCenter(Transform page)
		{
			var gameCenter = Build.UI("GameCenterPanel", page).AddComponent<GameCenterPanel>();
			Build.Button(gameCenter.transform, "AchievementsButton", gameCenter, "achievementButtonClick");
			Build.Button(gameCenter.transform, "LeaderboardButton", gameCenter, "leaderboardButtonClick");
		}
	}
}
