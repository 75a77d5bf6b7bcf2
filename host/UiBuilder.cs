// The screens: the menu with its page groups, pages and buttons, the in-run HUD, and every popup under the popup manager.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using ElneRex.FFSocial;
using ElneRex.Sync;

namespace Host
{
	public static class UiBuilder
	{
		public static void RegisterPrefabs()
		{
			// The graph from RunBuilder.SelectGraph is registered under the name
			// "CharacterSelect".
			Animator.RegisterGraph("CharacterSelect", RunBuilder.SelectGraph());
			// The Animator that GameOver adds to its "NoThanks" tab points to a controller named
			// "ContinueTimeout", so the two names must match. Offer is given 5 and Done 1. A
			// "TabPressed" event is placed at 1 inside Offer, and leaving Offer goes to Done.
			Animator.RegisterGraph("ContinueTimeout", new AnimatorGraph().AddState("Offer", 5f).AddState("Done", 1f, true).AddEvent("Offer", 1f, "TabPressed").OnExit("Offer", "Done"));
			// The path matches the Resources.Load in MenuCharacter and in StoreBuilder.Characters.
			EngineHost.RegisterPrefab("Menu/CharacterShadow", () => Make.Add<cCharacter2DShadow>("CharacterShadow").gameObject);
		}

		/// <summary>
		/// This is the same helper as StoreBuilder.Holder: a cTemporaryTextHolder child with its
		/// own TextMeshProUGUI.
		/// </summary>
		static cTemporaryTextHolder Holder(string name, GameObject parent)
		{
			cTemporaryTextHolder h = Make.Add<cTemporaryTextHolder>(name, parent);
			h.m_TextMeshPro = h.gameObject.AddComponent<TextMeshProUGUI>();
			return h;
		}

		// A store tile: name and price texts and a "Buy" button that purchases it.
		static T StoreItem<T>(string name, GameObject parent, string soomlaId, bool active = true) where T : cStoreItem
		{
			// Unlike StoreBuilder.Tile, the object name and the item id are separate, and the
			// button is always named "Buy". For example, NotEnough makes "Pack_1" with an empty
			// id.
			T item = Make.Add<T>(name, parent, active);
			item.m_SoomlaItemID = soomlaId;
			item.m_NameText = Holder("Name", item.gameObject);
			item.m_PriceText = Holder("Price", item.gameObject);
			Make.Button("Buy", item.gameObject, item.PurchaseItem);
			return item;
		}

		/// <summary>
		/// Builds a child with the select animation controller and a c3DMenuCharacter. The shadow
		/// prefab is loaded from "Menu/CharacterShadow".
		/// </summary>
		static c3DMenuCharacter MenuCharacter(string name, GameObject parent)
		{
			GameObject go = Make.Go(name, parent);
			go.AddComponent<CharacterSelectAnimationController>();
			c3DMenuCharacter c = go.AddComponent<c3DMenuCharacter>();
			c.m_ShadowPrefab = Resources.Load<GameObject>("Menu/CharacterShadow");
			return c;
		}

		// ---------------------------------------------------------------- Managers scene

		// The notification banner and the UI cameras, kept across scene loads.
		public static void KeptUi()
		{
			// The banner and its Title, Subtitle and Value texts sit under a canvas named
			// "NotificationManager".
			GameObject go = Make.Canvas("NotificationManager");
			cNotificationManager n = go.AddComponent<cNotificationManager>();
			n.m_Banner = Make.Go("Banner", go);
			n.m_TitleText = Make.Text("Title", n.m_Banner);
			n.m_SubtitleText = Make.Text("Subtitle", n.m_Banner);
			n.m_ValueText = Make.Text("Value", n.m_Banner);

			GameObject cams = Make.Go("UICameras");
			// Only the camera holder gets cKeepAlive here. Its manager gets two cameras as
			// children, one for the 3D UI and one for popups.
			cams.AddComponent<cKeepAlive>();
			cUICameraManager cm = cams.AddComponent<cUICameraManager>();
			cm.m_3DUICamera = Make.Add<Camera>("3DUICamera", cams);
			cm.m_PopupCamera = Make.Add<Camera>("PopupCamera", cams);
		}

		/// <summary>
		/// Every popup starts inactive under the popup root. Its title defaults to an empty string.
		/// </summary>
		static T Popup<T>(GameObject root, string name, string title = "") where T : cPopupBase
		{
			T p = Make.Add<T>(name, root, false);
			p.m_Title = title;
			return p;
		}

		/// <summary>
		/// Returns the texts in the order of the names, and callers index into them. For example,
		/// Texts(p, "Title", "Body") gives t[0] for Title and t[1] for Body.
		/// </summary>
		static TextMeshProUGUI[] Texts(GameObject popup, params string[] names)
		{
			TextMeshProUGUI[] t = new TextMeshProUGUI[names.Length];
			for (int i = 0; i < names.Length; i++) t[i] = Make.Text(names[i], popup);
			return t;
		}

		public static void Popups(cDealPacks deals)
		{
			GameObject go = Make.Go("PopupManager");
			// The raycaster sits on the manager's own object, while the popup canvas is a child
			// named "Popups".
			go.AddComponent<GraphicRaycaster>();
			GameObject root = Make.Canvas("Popups", go);
			// The popup canvas starts disabled.
			root.GetComponent<Canvas>().enabled = false;
			cPopupManager pm = go.AddComponent<cPopupManager>();
			pm.m_PopupsAttachedTo = root.transform;
			pm.m_PopupBackground = Make.Add<cPopupBackground>("PopupBackground", go);
			pm.m_OnPopupShow = new UnityEvent();
			pm.m_OnPopupHide = new UnityEvent();
			// FlowBuilder.Popups gets the manager once its events exist, before any popup below is
			// added.
			FlowBuilder.Popups(pm);

			cPopupWait wait = Popup<cPopupWait>(root, "popup_wait", "Please wait");
			wait.m_CloseOnBackButton = false;
			// The wait popup ignores the back key and is flagged to show over other popups. The
			// reload popup below gets the same two settings.
			wait.m_ShowOverOtherPopups = true;
			TextMeshProUGUI[] t = Texts(wait.gameObject, "Title", "Body");
			wait.m_TitleComponent = t[0]; wait.m_BodyComponent = t[1];
			// The body text goes into m_Body, and the text components only name where it is shown.
			wait.m_Body = "Talking to the store...";

			cPopupReload reload = Popup<cPopupReload>(root, "popup_reload");
			reload.m_ShowOverOtherPopups = true;
			reload.m_CloseOnBackButton = false;
			Make.Text("Body", reload.gameObject, "Reloading...");

			cPopupSync sync = Popup<cPopupSync>(root, "popup_sync", "Syncing");
			sync.m_CloseOnBackButton = false;
			t = Texts(sync.gameObject, "Title", "Body", "ButtonText");
			sync.m_TitleComponent = t[0]; sync.m_BodyComponent = t[1]; sync.m_ButtonTextComponent = t[2];
			sync.m_Body = "Syncing your purchases...";
			sync.m_ButtonText = "OK";

			// The two not-enough popups differ in name, title and the store button's eButton: gems
			// opens the gem packs, and microfilms opens the microfilm packs.
			NotEnough(root, "popup_not_enough_gems", "Not enough gems", cButton.eButton.SHOW_IAP_GEMS);
			NotEnough(root, "popup_not_enough_microfilms", "Not enough microfilms", cButton.eButton.SHOW_IAP_MICROFILMS);

			cPopupRateMePrompt rate = Popup<cPopupRateMePrompt>(root, "popup_rate_me");
			Make.Text("Body", rate.gameObject, "Enjoying the game? Rate it!");
			Make.Button("Rate", rate.gameObject, () => { cRateMeManager.GetInstance().RateApp(); rate.ClosePopup(); });
			// "Later" only closes the popup, while "Rate" calls RateApp on the singleton first.
			Make.Button("Later", rate.gameObject, () => rate.ClosePopup());

			Simple(root, "popup_Daily_Play", "Daily play", "Come back tomorrow for your next letter.");
			// This body is empty. The popup's only content is the deal item handed to cDealPacks
			// as its presentation item, with an empty id and a purchase button action.
			cPopupSimple dealPurchase = Simple(root, "popup_Deals_Purchase", "Deal", "");
			deals.m_PresentationItem = StoreItem<cDealsItem>("Deal", dealPurchase.gameObject, "");
			deals.m_PresentationItem.m_ButtonAction = cDealsItem.eButtonAction.PURCHASE;
			deals.m_PresentationItem.m_TimerText = Make.Text("Timer", deals.m_PresentationItem.gameObject);

			// Each prompt type has its own SuccessfulPurchase and IgnorePurchase. The lambdas pick
			// those methods for the concrete T, which a cPopupBase constraint alone could not.
			DealPrompt<cPopupsStarterPackPrompt>(root, "popup_StarterDeal", "Starter_Pack", p => p.SuccessfulPurchase, p => p.IgnorePurchase);
			DealPrompt<cPopupsBargainPackPrompt>(root, "popup_BargainDeal", "Bargain_Pack", p => p.SuccessfulPurchase, p => p.IgnorePurchase);
			DealPrompt<cPopupsValuePackPrompt>(root, "popup_ValueDeal", "Value_Pack", p => p.SuccessfulPurchase, p => p.IgnorePurchase);
			DealPrompt<cPopupsPremiumPackPrompt>(root, "popup_PremiumDeal", "Premium_Pack", p => p.SuccessfulPurchase, p => p.IgnorePurchase);

			MysteryBox(root);
			Briefcase(root);
			Unlocked(root);
			Weekly(root);
			Quality(root);
			Suggested(root);
		}

		/// <summary>
		/// A one-button popup whose OK button closes it. The body and the "OK" caption go into
		/// m_Body and m_ButtonText.
		/// </summary>
		static cPopupSimple Simple(GameObject root, string name, string title, string body)
		{
			cPopupSimple p = Popup<cPopupSimple>(root, name, title);
			TextMeshProUGUI[] t = Texts(p.gameObject, "Title", "Body", "ButtonText");
			p.m_TitleComponent = t[0]; p.m_BodyComponent = t[1]; p.m_ButtonTextComponent = t[2];
			p.m_Body = body;
			p.m_ButtonText = "OK";
			Make.Button("OK", p.gameObject, () => p.ClosePopup());
			return p;
		}

		static void NotEnough(GameObject root, string name, string title, cButton.eButton storeButton)
		{
			cPopupNotEnoughGems p = Popup<cPopupNotEnoughGems>(root, name, title);
			TextMeshProUGUI[] t = Texts(p.gameObject, "Title", "Body", "StoreText", "CancelText");
			p.m_TitleComponent = t[0]; p.m_BodyComponent = t[1]; p.m_StoreButtonTextComponent = t[2]; p.m_CancelButtonTextComponent = t[3];
			p.m_Body = "Get more to buy this.";
			p.m_StoreButtonText = "Store";
			p.m_CancelButtonText = "Cancel";
			// Two inactive IAP tiles with empty ids are the popup's m_StoreItems.
			p.m_StoreItems = new[] { StoreItem<cStoreItemIAP>("Pack_1", p.gameObject, "", false), StoreItem<cStoreItemIAP>("Pack_2", p.gameObject, "", false) };
			// The store button is a game button for the given eButton. This added listener also
			// closes the popup.
			Make.GameButton(storeButton, p.gameObject).GetComponent<Button>().onClick.AddListener(() => p.ClosePopup());
			Make.Button("Cancel", p.gameObject, p.CancelPopUp);
		}

		/// <summary>
		/// Maps a popup to the UnityAction of one of its methods, so DealPrompt can take p =&gt;
		/// p.SuccessfulPurchase for any popup type.
		/// </summary>
		delegate UnityAction PromptAction<T>(T popup);

		static void DealPrompt<T>(GameObject root, string name, string dealId, PromptAction<T> success, PromptAction<T> ignore) where T : cPopupBase
		{
			T p = Popup<T>(root, name);
			// The title is the deal id with underscores turned into spaces, for example
			// "Starter_Pack" becomes "Starter Pack".
			Make.Text("Title", p.gameObject, dealId.Replace('_', ' '));
			cDealsItem item = StoreItem<cDealsItem>("Deal", p.gameObject, dealId);
			item.m_ButtonAction = cDealsItem.eButtonAction.PURCHASE;
			// The item keeps the deal id, its timer shows seconds, and its purchase button buys
			// the deal.
			item.m_RetainSoomlaID = true;
			item.m_TimerText = Make.Text("Timer", item.gameObject);
			item.m_ShowSeconds = true;
			item.m_OnCompletedPurchase = new UnityEvent();
			// success(p) runs once here, and the delegate it returns, bound to this popup, becomes
			// the listener.
			item.m_OnCompletedPurchase.AddListener(success(p));
			// ignore(p) likewise gives the "NoThanks" button's handler, bound to this popup.
			Make.Button("NoThanks", p.gameObject, ignore(p));
		}

		static void MysteryBox(GameObject root)
		{
			cPopupMysteryBox p = Popup<cPopupMysteryBox>(root, "popup_mystery_box");
			p.m_MessageText = Make.Text("Message", p.gameObject);
			p.m_TapToContinueText = Make.Text("TapToContinue", p.gameObject);
			p.m_PrizeParent = Make.Go("Prize", p.gameObject);
			p.m_PrizeAnimation = p.m_PrizeParent.AddComponent<Animation>();
			// The prize models are children of an inactive "PrizeModels" object, so none shows
			// until moved or enabled. There are ten, one per prize field.
			GameObject prefabs = Make.Go("PrizeModels", p.gameObject, false);
			p.m_PrefabGem = Make.Go("Gems", prefabs);
			p.m_PrefabMicrofilm = Make.Go("Microfilms", prefabs);
			p.m_PrefabAirdrop = Make.Go("Airdrop", prefabs);
			p.m_PrefabWallPaper = Make.Go("Wallpaper", prefabs);
			p.m_PrefabAgentDashBlock = Make.Go("DashBlock", prefabs);
			p.m_PrefabRileyBlock = Make.Go("RileyBlock", prefabs);
			p.m_PrefabDashBucketCurrency = Make.Go("DashSwimsuit", prefabs);
			p.m_PrefabGoodtugBucketCurrency = Make.Go("GoodtugSwimsuit", prefabs);
			p.m_Prefab5XMultiplier = Make.Go("Multiplier", prefabs);
			p.m_PrefabStandardDrone = Make.Go("Drone", prefabs);
			cMysteryBox3DObject briefcase = Make.Add<cMysteryBox3DObject>("Briefcase", p.gameObject);
			briefcase.m_Animation = briefcase.gameObject.AddComponent<Animation>();
			// The briefcase gets its own Animation, with an open time of 1.
			briefcase.m_OpenTime = 1f;
			p.m_3DBriefcase = briefcase;
		}

		static void Briefcase(GameObject root)
		{
			cPopupMysteryBriefcase p = Popup<cPopupMysteryBriefcase>(root, "popup_mystery_briefcase", "Mystery box prizes");
			p.m_JackpotTitleText = Make.Text("JackpotTitle", p.gameObject);
			p.m_JackpotAmountText = Make.Text("JackpotAmount", p.gameObject);
			// Nine info boxes, "Prize_1" to "Prize_9", fill indices 0 to 8. Each has an icon, an
			// amount and a name text.
			p.m_PrizeBoxes = new cMysteryBoxInfoBox[9];
			for (int i = 0; i < 9; i++)
			{
				cMysteryBoxInfoBox box = Make.Add<cMysteryBoxInfoBox>("Prize_" + (i + 1), p.gameObject);
				box.m_Icon = Make.Image("Icon", box.gameObject);
				box.m_AmountText = Make.Text("Amount", box.gameObject);
				box.m_TitleText = Make.Text("Name", box.gameObject);
				p.m_PrizeBoxes[i] = box;
			}
			Make.Button("Close", p.gameObject, () => p.ClosePopup());
		}

		static void Unlocked(GameObject root)
		{
			cPopupUnlockedMessage p = Popup<cPopupUnlockedMessage>(root, "popup_unlocked_message");
			p.m_UnlockedText = Make.Text("Unlocked", p.gameObject);
			p.m_MessageText = Make.Text("Message", p.gameObject);
			p.m_HighscoreText = Make.Text("Highscore", p.gameObject);
			p.m_ShareAction = Make.Button("Share", p.gameObject).gameObject.AddComponent<cShareAction>();
			// The share button calls OnShare. The three story ids set below separate a high score,
			// a plain score and an unlock.
			p.m_ShareAction.GetComponent<Button>().onClick.AddListener(p.m_ShareAction.OnShare);
			p.m_ShareAction.m_HighscoreStoryID = "new_highscore";
			p.m_ShareAction.m_StandardStoryID = "score";
			p.m_ShareAction.m_UnlockedStoryID = "unlocked";
			cUpgrade3DObject gadget = Make.Add<cUpgrade3DObject>("Gadget", p.gameObject);
			// The gadget model gets a cGadgetScaler as its m_GadgetScaler.
			gadget.m_GadgetScaler = gadget.gameObject.AddComponent<cGadgetScaler>();
			p.m_Upgrade3DGadgetComponent = gadget;
			p.m_3DMenuCharacter = MenuCharacter("Character", p.gameObject);
		}

		static void Weekly(GameObject root)
		{
			cPopupWeeklyLeaderboard p = Popup<cPopupWeeklyLeaderboard>(root, "popup_weekly_leaderboard", "Weekly tournament");
			p.m_RewardText = Make.Text("Reward", p.gameObject);
			cLeaderboardDisplay board = Make.Add<cLeaderboardDisplay>("Leaderboard", p.gameObject);
			board.m_DisplayType = cLeaderboardDisplay.eLeaderboardDisplayType.WEEKLY_SCORES;
			// The weekly board shows the player and Facebook entries. When a refresh completes,
			// the popup's ActionAfterRefresh runs.
			board.m_SocialTypes = new[] { eSocialType.SOCIAL_SELF, eSocialType.SOCIAL_FACEBOOK };
			board.m_OnRefreshComplete.AddListener(p.ActionAfterRefresh);
			// Five rows, "Row_1" to "Row_5", each with position, name and score texts.
			// SocialBuilder builds the same rows for the friends board.
			for (int i = 1; i <= 5; i++)
			{
				cAvatarDisplay row = Make.Add<cAvatarDisplay>("Row_" + i, board.gameObject);
				row.m_PositionText = Make.Text("Position", row.gameObject);
				row.m_NameText = Make.Text("Name", row.gameObject);
				row.m_ScoreText = Make.Text("Score", row.gameObject);
			}
			Make.Button("Close", p.gameObject, () => p.ClosePopup());
		}

		static void Quality(GameObject root)
		{
			cPopupQualitySettings p = Popup<cPopupQualitySettings>(root, "popup_quality_settings", "Quality");
			// Both quality sliders come from Slider below, so each takes only 0, 1 or 2.
			p.m_UnitySlider = Slider("GraphicsSlider", p.gameObject);
			p.m_ScenePanelUnlocked = Make.Go("ScenePanel", p.gameObject);
			p.m_SceneSlider = Slider("SceneSlider", p.m_ScenePanelUnlocked);
			// The new slider value is ignored, and SceneQualityValueChanged reads the popup's own
			// state.
			p.m_SceneSlider.onValueChanged.AddListener(v => p.SceneQualityValueChanged());
			p.m_ScenePanelLocked = Make.Go("ScenePanelLocked", p.gameObject);
			// The locked panel with its fixed-quality text sits beside the unlocked scene panel.
			Make.Text("LockedText", p.m_ScenePanelLocked, "Scene quality is fixed on this device");
			p.m_ResetRequiredText = Make.Text("ResetRequired", p.gameObject, "The game will reload");
			// OK applies the new quality and then closes. Cancel only closes.
			Make.Button("OK", p.gameObject, () => { p.SetNewQuality(); p.ClosePopup(); });
			Make.Button("Cancel", p.gameObject, () => p.ClosePopup());
		}

		static Slider Slider(string name, GameObject parent)
		{
			Slider s = Make.Add<Slider>(name, parent);
			s.minValue = 0f;
			s.maxValue = 2f;
			// With whole numbers on from 0 to 2, the slider has exactly three steps: 0, 1 and 2.
			s.wholeNumbers = true;
			return s;
		}

		static void Suggested(GameObject root)
		{
			cPopupSuggestedPurchase_Area area = Popup<cPopupSuggestedPurchase_Area>(root, "popup_Suggested_Purchase_Area", "New area");
			area.m_Text = Make.Text("Text", area.gameObject, "Start your runs in [AREA]!");
			// The text keeps the "[AREA]" token, and m_StringToReplace names the same token for
			// the popup to swap.
			area.m_StringToReplace = "[AREA]";
			area.m_StartingAreaOptions = new cStartingAreaItem[3];
			string[] areas = { "Jungle", "Town", "Snow" };
			cSaveGame_Trigger save = area.gameObject.AddComponent<cSaveGame_Trigger>();
			for (int i = 0; i < 3; i++)
			{
				// For "Snow" this gives the inactive item "Area_Snow" with the id
				// "Starting_Area_Snow". Its alternate id is "Starting_Area_Snow_Unlock".
				cStartingAreaItem item = StoreItem<cStartingAreaItem>("Area_" + areas[i], area.gameObject, "Starting_Area_" + areas[i], false);
				item.m_AlternatePriceSoomlaItemID = "Starting_Area_" + areas[i] + "_Unlock";
				item.m_PurchaseCostText = Make.Go("CostText", item.gameObject);
				item.m_PurchaseEquipText = Make.Go("EquipText", item.gameObject);
				item.m_Action_OnSuccess = new UnityEvent();
				item.m_Action_OnSuccess.AddListener(save.SaveGame);
				// Each success saves first and then tells the popup, since the save listener was
				// added before this one.
				item.m_Action_OnSuccess.AddListener(area.SuccessfulPurchase);
				area.m_StartingAreaOptions[i] = item;
			}
			Make.Button("NoThanks", area.gameObject, area.IgnorePurchase);

			cPopupSuggestedPurchase_Character character = Popup<cPopupSuggestedPurchase_Character>(root, "popup_Suggested_Purchase_Character", "New agent");
			character.m_3DMenuCharacter = MenuCharacter("Character", character.gameObject);
			// The character suggestion item gets name and price holders. Its Buy button calls the
			// popup's BuyCharacter, not the item itself.
			character.m_StoreItem = Make.Add<cCharacterSuggestionItem>("Item", character.gameObject);
			character.m_StoreItem.m_NameText = Holder("Name", character.m_StoreItem.gameObject);
			character.m_StoreItem.m_PriceText = Holder("Price", character.m_StoreItem.gameObject);
			Make.Button("Buy", character.gameObject, character.BuyCharacter);
			Make.Button("NoThanks", character.gameObject, character.IgnorePurchase);

			cPopupSuggestedPurchase_Mission mission = Popup<cPopupSuggestedPurchase_Mission>(root, "popup_Suggested_Purchase_Mission", "Skip a mission");
			mission.m_MissionTitle = Make.Text("MissionTitle", mission.gameObject);
			mission.m_MissionDescription = Make.Text("MissionDescription", mission.gameObject);
			// The mission item has a price holder only. Its Buy button goes through the popup's
			// BuyMission.
			mission.m_StoreItem = Make.Add<cMissionSuggestedItem>("Item", mission.gameObject);
			mission.m_StoreItem.m_PriceText = Holder("Price", mission.m_StoreItem.gameObject);
			Make.Button("Buy", mission.gameObject, mission.BuyMission);
			Make.Button("NoThanks", mission.gameObject, mission.IgnorePurchase);

			cPopupSuggestedPurchase_Upgrade upgrade = Popup<cPopupSuggestedPurchase_Upgrade>(root, "popup_Suggested_Purchase_Upgrade", "Upgrade a gadget");
			string[] gadgets = { "Upgrade_Jetpack", "Upgrade_Magnet", "Upgrade_Slowmo", "Upgrade_Cloak", "Upgrade_Multiplier_Gadget" };
			upgrade.m_StoreUpgradeItems = new GameObject[gadgets.Length];
			for (int i = 0; i < gadgets.Length; i++)
			{
				// Unlike the store's upgrade template, each item keeps its "Upgrade_<gadget>" id.
				// It is inactive and also has a "Level" text.
				cStoreItemUpgrade item = StoreItem<cStoreItemUpgrade>(gadgets[i], upgrade.gameObject, gadgets[i], false);
				item.m_UpgradeLevel = Holder("Level", item.gameObject);
				item.m_UpgradePips = new Image[5];
				for (int pip = 0; pip < 5; pip++) item.m_UpgradePips[pip] = Make.Image("Pip_" + (pip + 1), item.gameObject);
				item.m_Action_OnSuccess = new UnityEvent();
				// A successful upgrade purchase tells the popup.
				item.m_Action_OnSuccess.AddListener(upgrade.SuccessfulPurchase);
				upgrade.m_StoreUpgradeItems[i] = item.gameObject;
			}
			Make.Button("NoThanks", upgrade.gameObject, upgrade.IgnorePurchase);

			cPopupSuggestedPurchase_GemCloner cloner = Popup<cPopupSuggestedPurchase_GemCloner>(root, "popup_Suggested_Purchase_GemCloner", "Gem cloner");
			// Both special-item popups reuse the ids of the goodies page, "Gem_Cloner" and
			// "Double_Agent". Each success tells its popup.
			cStoreSpecialItem clonerItem = StoreItem<cStoreSpecialItem>("Item", cloner.gameObject, "Gem_Cloner");
			clonerItem.m_Action_OnSuccess = new UnityEvent();
			clonerItem.m_Action_OnSuccess.AddListener(cloner.SuccessfulPurchase);
			Make.Button("NoThanks", cloner.gameObject, cloner.IgnorePurchase);

			cPopupSuggestedPurchase_DoubleAgent agent = Popup<cPopupSuggestedPurchase_DoubleAgent>(root, "popup_Suggested_Purchase_DoubleAgent", "Double agent");
			cStoreSpecialItem agentItem = StoreItem<cStoreSpecialItem>("Item", agent.gameObject, "Double_Agent");
			agentItem.m_Action_OnSuccess = new UnityEvent();
			agentItem.m_Action_OnSuccess.AddListener(agent.SuccessfulPurchase);
			Make.Button("NoThanks", agent.gameObject, agent.IgnorePurchase);

			cPopupSuggestedPurchase_Placeholder placeholder = Popup<cPopupSuggestedPurchase_Placeholder>(root, "popup_Suggested_Purchase_Placeholder", "Suggestion");
			// The placeholder shows only a "Type" text and a Close button.
			placeholder.m_PlaceholderType = Make.Text("Type", placeholder.gameObject);
			Make.Button("Close", placeholder.gameObject, () => placeholder.ClosePopup());
		}

		// ---------------------------------------------------------------- Main scene

		static GameObject Group(GameObject ui, string name, cUIPageGroup.eGroupType type = cUIPageGroup.eGroupType.GROUP_TYPE_EXCLUSIVE)
		{
			GameObject go = Make.Go(name, ui);
			// A group is exclusive by default. Menu passes overlay and multiple types for the
			// overlays and the in-run overlay pages.
			go.AddComponent<cUIPageGroup>().m_GroupType = type;
			return go;
		}

		static cUIPage Page(GameObject group, string name, bool shown = false, bool closeOnBack = false)
		{
			// A page is hidden and ignores the back key unless the caller asks otherwise. Only the
			// top bar is created shown.
			cUIPage page = Make.Add<cUIPage>(name, group, shown);
			page.m_CloseOnBackButton = closeOnBack;
			return page;
		}

		// A page that only the back key or its "Back" button closes (store, settings and other overlays).
		static cUIPage Overlay(GameObject group, string name, string text)
		{
			cUIPage page = Page(group, name, false, true);
			// An empty text skips the title, and every caller here passes a string.
			if (text.Length > 0) Make.Text("Title", page.gameObject, text);
			// At this point the Back button is the page's first and only Button. Menu relies on
			// that when it looks it up with GetComponentInChildren.
			Make.Button("Back", page.gameObject, page.CloseViaBackButton);
			return page;
		}

		static cEasyMenuPage MenuPage(cEasyMenu.ePage type, cUIPage page)
		{
			// Pairs an eEasyMenu page type with its cUIPage, which may be null.
			return new cEasyMenuPage { m_PageType = type, m_PageObject = page };
		}

		// The menu is kept across reloads of the main scene, with its pages and the in-run HUD.
		public static void Menu()
		{
			GameObject root = Make.Go("EasyMenu");
			root.AddComponent<Canvas>();
			// The menu root holds a Canvas and cEasyMenu. All pages go under its "UI" child, which
			// carries the raycaster.
			cEasyMenu menu = root.AddComponent<cEasyMenu>();
			GameObject ui = Make.Go("UI", root);
			ui.AddComponent<GraphicRaycaster>();

			cUIPage hub = Hub(Group(ui, "HUB"));

			cUIPage top = Page(Group(ui, "TopBarHolder"), "Top_Bar_Hub", true);
			// The top bar shows both balances, keyed by "currency_gems" and "currency_microfilms",
			// next to the two IAP game buttons.
			Balance("Gems", top.gameObject, "currency_gems");
			Balance("Microfilms", top.gameObject, "currency_microfilms");
			Make.GameButton(cButton.eButton.SHOW_IAP_GEMS, top.gameObject);
			Make.GameButton(cButton.eButton.SHOW_IAP_MICROFILMS, top.gameObject);
			menu.m_TopBar = top.gameObject;

			GameObject store = Group(ui, "StorePages");
			GameObject shop = Make.Go("Shop", store);
			cStorePageStats stats = shop.AddComponent<cStorePageStats>();
			cStoreLightChange light = shop.AddComponent<cStoreLightChange>();
			cShopExit exit = shop.AddComponent<cShopExit>();
			shop.AddComponent<cStarterPackPrompt>();
			foreach (string name in new[] { "gadget", "Gradient_BG_Gems", "Gradient_BG_Microfilms", "Character_Select" })
			{
				// The title comes from the page name. "gadget" gives "Gadgets", "Character_Select"
				// gives "Agents", and otherwise the 12 characters of "Gradient_BG_" are cut off,
				// so "Gradient_BG_Gems" gives "Gems".
				cUIPage page = Overlay(store, name, name == "gadget" ? "Gadgets" : name == "Character_Select" ? "Agents" : name.Substring(12));
				// GetComponentInChildren with true also searches inactive objects, and here it
				// still finds only Overlay's Back button. This must stay before the mystery box
				// and StoreBuilder add more buttons to these pages.
				page.GetComponentInChildren<Button>(true).onClick.AddListener(() => { exit.OnShopExit(); light.ChangeLightToMenu(false); });
			}
			GameObject gadgets = store.transform.Find("gadget").gameObject;
			cMysteryBoxStoreItem box = Make.Add<cMysteryBoxStoreItem>("Mystery_Box", gadgets);
			box.m_SoomlaItemID = "Mystery_Box";
			box.m_NameText = Holder("Name", box.gameObject);
			box.m_PriceText = Holder("Price", box.gameObject);
			// The mystery box uses its own Purchase. Its second button opens the briefcase popup
			// built in Popups.
			Make.Button("BuyMysteryBox", box.gameObject, box.Purchase);
			Make.Button("MysteryBoxPrizes", box.gameObject, () => cPopupManager.GetInstance().OpenPopup("popup_mystery_briefcase"));
			cUIPage character = store.transform.Find("Character_Select").GetComponent<cUIPage>();
			// Character_Select's Back button also returns to the hub. This runs before
			// StoreBuilder.Characters adds the page's other buttons, which keeps the lookup on
			// Back.
			character.GetComponentInChildren<Button>(true).onClick.AddListener(() => cEasyMenu.GetInstance().ShowHUB());
			// Pages needs all four store overlays made above.
			StoreBuilder.Pages(store, stats, light, exit);
			// The hub's "SHOP", "Deals" and "Characters" children are found by name. A missing one
			// makes Find return null and the GetComponent call throw.
			Button shopButton = hub.transform.Find("SHOP").GetComponent<Button>();
			shopButton.onClick.AddListener(stats.EnterGadgets);
			shopButton.onClick.AddListener(() => light.ChangeLightToMenu(true));
			hub.transform.Find("Deals").GetComponent<Button>().onClick.AddListener(stats.EnterDealsPage);
			hub.transform.Find("Characters").GetComponent<Button>().onClick.AddListener(stats.EnterCharacterSelect);

			cUIPage settings = Settings(Group(ui, "settings_ui"));

			GameObject overlays = Group(ui, "Overlays", cUIPageGroup.eGroupType.GROUP_TYPE_OVERLAY);
			// The deals overlay gets one tile for each of the four deal packs named in Popups'
			// prompts.
			cUIPage dealsPage = Overlay(overlays, "deals", "Deals");
			foreach (string deal in new[] { "Starter_Pack", "Bargain_Pack", "Value_Pack", "Premium_Pack" })
			{
				cDealsItem tile = Make.Add<cDealsItem>(deal, dealsPage.gameObject);
				tile.m_SoomlaItemID = deal;
				tile.m_RetainSoomlaID = true;
				tile.m_NameText = Holder("Name", tile.gameObject);
				tile.m_PriceText = Holder("Price", tile.gameObject);
				tile.m_TimerText = Make.Text("Timer", tile.gameObject);
				tile.m_ShowInfoPopupAction = new UnityEvent();
				// The info action opens "popup_Deals_Purchase", the popup built in Popups around
				// cDealPacks' presentation item.
				tile.m_ShowInfoPopupAction.AddListener(() => cPopupManager.GetInstance().OpenPopup("popup_Deals_Purchase"));
				// The whole tile is a Button that buys the deal.
				tile.gameObject.AddComponent<Button>().onClick.AddListener(tile.PurchaseItem);
			}
			MissionBuilder.Panel(Overlay(overlays, "Mission_Objectives", "Missions"));
			Overlay(overlays, "Credits", "Credits");
			cUIPage more = Overlay(overlays, "MoreSettings", "More settings");
			cDatabaseUpload sync = Make.Add<cDatabaseUpload>("Sync", more.gameObject);
			// "Sync" is a plain Button that triggers the database upload, followed by the native
			// social buttons.
			sync.gameObject.AddComponent<Button>().onClick.AddListener(sync.TriggerDatabaseUpload);
			Make.GameButton(cButton.eButton.TOGGLE_NATIVE_SOCIAL_LOGIN, more.gameObject);
			Make.GameButton(cButton.eButton.VIEW_NATIVE_SOCIAL_GAME, more.gameObject);
			Make.GameButton(cButton.eButton.VIEW_NATIVE_SOCIAL_ACHIEVEMENTS, more.gameObject);
			Make.GameButton(cButton.eButton.VIEW_NATIVE_SOCIAL_GLOBAL_LEADERBOARD, more.gameObject);

			// One exclusive group for the run: showing the pause page, the continue offer or the results hides the others.
			GameObject run = Group(ui, "pause_ui");
			// The "InGame" page name matters because Hud later finds "UI/pause_ui/InGame".
			Page(run, "InGame");
			cUIPage pause = Page(run, "pause_ui_page");
			Make.Text("Title", pause.gameObject, "Paused");
			Make.Button("Resume", pause.gameObject, () => cEasyMenu.GetInstance().ButtonResumePressed());
			Make.GameButton(cButton.eButton.PAUSE_HOME, pause.gameObject);
			Make.GameButton(cButton.eButton.TOGGLE_MUSIC, pause.gameObject);
			Make.GameButton(cButton.eButton.TOGGLE_SOUND, pause.gameObject);
			GameOver(run);
			// The results character is also handed to cShopExit.
			exit.m_ResultsCharacter = Results(run);

			// Multiple type: the countdown and the in-run messages can show together.
			GameObject runOverlays = Group(ui, "InGameOverlays", cUIPageGroup.eGroupType.GROUP_TYPE_MULTIPLE);
			cUIPage counter = Page(runOverlays, "ingame_321GO_Page");
			Make.Text("Text", Page(runOverlays, "ingame_TapToShootPage").gameObject, "Tap to shoot!");
			Make.Text("Text", Page(runOverlays, "ingame_BaseDestroyedPage").gameObject, "Base destroyed!");

			// This must come after Hub and Results, because SocialBuilder finds the hub's
			// "Friends" child and "pause_ui/Results_Results/Share". The overlay's name matches the
			// hub tab target "Friends_Leaderboard".
			SocialBuilder.Menu(ui, hub, Overlay(overlays, "Friends_Leaderboard", "Friends"));
			ui.AddComponent<cUIManager>();
			// The hub, run and game-over pages are shown by name where they switch; only the pages reached by a switch alone fade in with it.
			menu.m_EasyMenuPages.Add(MenuPage(cEasyMenu.ePage.PAGE_HUB, null));
			menu.m_EasyMenuPages.Add(MenuPage(cEasyMenu.ePage.PAGE_INGAME, null));
			menu.m_EasyMenuPages.Add(MenuPage(cEasyMenu.ePage.PAGE_RESTART, null));
			menu.m_EasyMenuPages.Add(MenuPage(cEasyMenu.ePage.PAGE_CHANGE_CHARACTER, character));
			menu.m_EasyMenuPages.Add(MenuPage(cEasyMenu.ePage.PAGE_SETTINGS, settings));

			cStartCounter startCounter = Make.Add<cStartCounter>("StartCounter", root);
			string[] counts = { "3", "2", "1", "GO" };
			// Images 0 to 3 show "3", "2", "1" and "GO". They are created inactive on the
			// countdown page and stored at the same index in m_pImage.
			for (int i = 0; i < 4; i++)
			{
				cStartCounterImageScale image = Make.Add<cStartCounterImageScale>(counts[i], counter.gameObject, false);
				Make.Text("Text", image.gameObject, counts[i]);
				startCounter.m_pImage[i] = image;
			}
			// Hud needs the pause_ui group and its InGame page above.
			Hud(root);
			FlowBuilder.Menu(ui);
			WorldBuilder.Menu(root);
		}

		static void Balance(string name, GameObject parent, string currency)
		{
			// Each balance is a text with cCurrencyBalance, keyed by a currency id such as
			// "currency_gems".
			Make.Text(name, parent).gameObject.AddComponent<cCurrencyBalance>().m_Currency = currency;
		}

		static cUIPage Hub(GameObject group)
		{
			cUIPage hub = Page(group, "HUB");
			GameObject go = hub.gameObject;
			Make.GameButton(cButton.eButton.TAP_TO_PLAY, go);
			Make.GameButton(cButton.eButton.SHOP, go);
			Make.GameButton(cButton.eButton.SHOW_MISSIONS, go);
			Make.GameButton(cButton.eButton.OPEN_STARTERPACK, go);
			Make.Tab("Deals", go, "deals");
			// Both tabs open their target page and also call the menu's own show method.
			Make.Tab("Settings", go, "Settings").GetComponent<Button>().onClick.AddListener(() => cEasyMenu.GetInstance().ShowSettings());
			Make.Tab("Characters", go, "Character_Select").GetComponent<Button>().onClick.AddListener(() => cEasyMenu.GetInstance().ShowCharacterSelect());
			cProjectorHighscore high = Make.Add<cProjectorHighscore>("Highscore", go);
			high.m_HighscoreText = high.gameObject.AddComponent<TextMeshProUGUI>();
			cWeeklyTournamentCountdown countdown = Make.Add<cWeeklyTournamentCountdown>("WeeklyCountdown", go);
			countdown.m_TimerText = countdown.gameObject.AddComponent<TextMeshProUGUI>();
			// The weekly-tournaments component names the popup built in Weekly,
			// "popup_weekly_leaderboard".
			Make.Add<cShowWeeklyTournaments>("WeeklyTournaments", go).m_PopupToShow = "popup_weekly_leaderboard";
			Make.Tab("Friends", go, "Friends_Leaderboard");
			return hub;
		}

		static cUIPage Settings(GameObject group)
		{
			cUIPage page = Page(group, "Settings", false, true);
			GameObject go = page.gameObject;
			Make.Text("Title", go, "Settings");
			Make.GameButton(cButton.eButton.TOGGLE_MUSIC, go);
			Make.GameButton(cButton.eButton.TOGGLE_SOUND, go);
			Make.GameButton(cButton.eButton.TUTORIAL, go);
			Make.GameButton(cButton.eButton.CREDITS, go);
			Make.GameButton(cButton.eButton.MORE_SETTINGS, go);
			Make.Button("Quality", go, () => cPopupManager.GetInstance().OpenPopup("popup_quality_settings"));
			cRestorePurchases restore = Make.Add<cRestorePurchases>("RestorePurchases", go);
			// Restoring purchases is a plain Button on the cRestorePurchases object.
			restore.gameObject.AddComponent<Button>().onClick.AddListener(restore.StartResorePurchases);
			Make.Button("Facebook", go, () => cFacebookManager.GetInstance().Login());
			// Back closes the settings page and then shows the hub.
			Make.Button("Back", go, () => { page.CloseViaBackButton(); cEasyMenu.GetInstance().ShowHUB(); });
			return page;
		}

		// The continue offer after a death; without an answer it gives way to the results after 5 s.
		static void GameOver(GameObject group)
		{
			cUIPage page = Page(group, "GameOver");
			GameObject go = page.gameObject;
			Make.Text("Title", go, "Continue?");
			cContinueButtonChoice choice = Make.Add<cContinueButtonChoice>("ContinueChoice", go);
			choice.m_StoreItemContinueHolder = Make.Go("StoreContinue", choice.gameObject);
			// The paid continue is the "Continue_Run" item with its price, its perk text "Free!"
			// and its deal text.
			cStoreItemContinue item = Make.Add<cStoreItemContinue>("ContinueItem", choice.m_StoreItemContinueHolder);
			item.m_SoomlaItemID = "Continue_Run";
			item.m_PriceText = Holder("Price", item.gameObject);
			item.m_PerkText = Make.Text("Perk", item.gameObject, "Free!");
			item.m_DealText = Make.Text("Deal", item.gameObject);
			Make.Button("Continue", item.gameObject, item.PurchaseItem);
			// The video option is a sibling holder of the store option.
			choice.m_VideoContinueHolder = Make.Go("VideoContinue", choice.gameObject);
			Make.Button("WatchVideo", choice.m_VideoContinueHolder, choice.VideoButtonPressed);
			cUITab skip = Make.Tab("NoThanks", go, "Results_Results");
			// The controller is named "ContinueTimeout" to match the graph registered in
			// RegisterPrefabs. The tab itself leads to "Results_Results".
			skip.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "ContinueTimeout" };
		}

		static c3DMenuCharacter Results(GameObject group)
		{
			cUIPage page = Page(group, "Results_Results");
			GameObject go = page.gameObject;
			// There are four score texts, one per eScoreType: score, distance, gems and high
			// score.
			Score("Score", go, cDisplayRunScore.eScoreType.SCORE);
			Score("Distance", go, cDisplayRunScore.eScoreType.DISTANCE);
			Score("Gems", go, cDisplayRunScore.eScoreType.GEMS);
			Score("HighScore", go, cDisplayRunScore.eScoreType.HIGH_SCORE);
			Make.Button("Retry", go, () => cEasyMenu.GetInstance().ButtonResultsRestartPressed());
			cSaveGame_Trigger save = Make.Add<cSaveGame_Trigger>("SaveTrigger", go);
			// Home calls ButtonRestartPressed and then saves, and Retry below calls
			// ButtonResultsRestartPressed.
			Make.Button("Home", go, () => { cEasyMenu.GetInstance().ButtonRestartPressed(); save.SaveGame(); });
			cShareAction share = Make.Button("Share", go).gameObject.AddComponent<cShareAction>();
			share.GetComponent<Button>().onClick.AddListener(share.OnShare);
			// The results share button sets only the score and high-score story ids. SocialBuilder
			// adds cRunScoreShare to the same "Share" button.
			share.m_StandardStoryID = "score";
			share.m_HighscoreStoryID = "new_highscore";
			cChallengeAction challenge = Make.Add<cChallengeAction>("Challenge", go);
			challenge.gameObject.AddComponent<Button>().onClick.AddListener(challenge.OnChallenge);
			c3DMenuCharacter character = MenuCharacter("ResultsCharacter", go);
			// The character returned from here is what Menu hands to cShopExit.
			character.gameObject.AddComponent<cResults3DCharacterControl>();
			return character;
		}

		static void Score(string name, GameObject parent, cDisplayRunScore.eScoreType type)
		{
			cDisplayRunScore score = Make.Add<cDisplayRunScore>(name, parent);
			score.m_ScoreType = type;
			// Each score gets its own TextMeshProUGUI on its object.
			score.m_Text = score.gameObject.AddComponent<TextMeshProUGUI>();
		}

		// The in-run buttons and bars; each shows and hides with its own canvas.
		static void Hud(GameObject root)
		{
			GameObject hud = Make.Go("HUD", root);
			IngameButton(hud, cButton.eButton.INGAME_PAUSE, true);
			IngameButton(hud, cButton.eButton.INGAME_SLOMO, true);
			IngameButton(hud, cButton.eButton.INGAME_USE_DRONE, true);
			// The airdrop is a game button and a cStoreItemAirdrop at once. A press buys
			// "Boost_AirDrop".
			GameObject airdrop = IngameButton(hud, cButton.eButton.INGAME_AIRDROP, true);
			cStoreItemAirdrop airdropItem = airdrop.AddComponent<cStoreItemAirdrop>();
			airdropItem.m_SoomlaItemID = "Boost_AirDrop";
			airdrop.GetComponent<Button>().onClick.AddListener(airdropItem.PurchaseItem);
			// The multiplier and drone buy buttons are plain buttons named after their enum, for
			// example "INGAME_PLUS_5_MULTIPLIER". Their press buys the same ids the gadget page
			// stocks.
			cStoreItemMultiplier multiplier = IngameButton(hud, cButton.eButton.INGAME_PLUS_5_MULTIPLIER, false).AddComponent<cStoreItemMultiplier>();
			multiplier.m_SoomlaItemID = "5X_Multiplier";
			multiplier.GetComponent<Button>().onClick.AddListener(multiplier.PurchaseItem);
			cDroneStoreItemInGame drone = IngameButton(hud, cButton.eButton.INGAME_BUY_DRONE, false).AddComponent<cDroneStoreItemInGame>();
			drone.m_SoomlaItemID = "Standard_Drone";
			drone.GetComponent<Button>().onClick.AddListener(drone.PurchaseItem);

			foreach (cIngameProgressBar.eProgressBar type in new[] { cIngameProgressBar.eProgressBar.SHOOTING, cIngameProgressBar.eProgressBar.SLOMO, cIngameProgressBar.eProgressBar.MAGNET,
				cIngameProgressBar.eProgressBar.CLOAK, cIngameProgressBar.eProgressBar.JETPACK, cIngameProgressBar.eProgressBar.MULTIPLIER_GADGET, cIngameProgressBar.eProgressBar.DRONE })
			{
				// There is one bar per listed type, named by the enum, for example "Bar_SHOOTING".
				// Each bar has its own Canvas, slide clips and "Fill" image.
				cIngameProgressBar bar = Make.Add<cIngameProgressBar>("Bar_" + type, hud);
				bar.m_Type = type;
				bar.m_Canvas = bar.gameObject.AddComponent<Canvas>();
				bar.m_Animation = Slides(bar.gameObject);
				bar.m_Slider = Make.Image("Fill", bar.gameObject);
			}

			// The chase avatar goes on the InGame page that Menu built and shows Facebook entries
			// only.
			cScoreChaseAvatar chase = Make.Add<cScoreChaseAvatar>("ScoreChase", root.transform.Find("UI/pause_ui/InGame").gameObject);
			chase.m_SocialTypes = new[] { eSocialType.SOCIAL_FACEBOOK };
			chase.m_DisplayObject = Make.Go("Avatar", chase.gameObject);
			// The cAvatarDisplay is fetched from the chase's own object, not added here.
			cAvatarDisplay avatar = chase.GetComponent<cAvatarDisplay>();
			avatar.m_NameText = Make.Text("FriendName", chase.m_DisplayObject);
			avatar.m_ScoreText = Make.Text("FriendScore", chase.m_DisplayObject);
		}

		static GameObject IngameButton(GameObject hud, cButton.eButton type, bool gameButton)
		{
			// gameButton chooses between a Make.GameButton for the eButton and a plain Make.Button
			// named by the enum.
			GameObject go = gameButton ? Make.GameButton(type, hud).gameObject : Make.Button(type.ToString(), hud).gameObject;
			cIngameButton b = go.AddComponent<cIngameButton>();
			b.m_Type = type;
			b.m_Canvas = go.AddComponent<Canvas>();
			// Each in-run button has its own Canvas and raycaster, so it can be hidden and stop
			// taking taps on its own.
			b.m_Raycaster = go.AddComponent<GraphicRaycaster>();
			b.m_Animation = Slides(go);
			b.m_Text = Make.Text("Count", go);
			return go;
		}

		// The slide clips of the in-run buttons and bars: a fade-out slides the canvas out of view as it ends, a fade-in
		// brings it in.
		static Animation Slides(GameObject go)
		{
			Animation a = go.AddComponent<Animation>();
			// Seven clips, three of them fade-outs. "FadeIn_Slide_Right_Delayed" gets the same
			// 0.5-second curve as the others.
			foreach (string name in new[] { "FadeIn_Slide_Up", "FadeIn_Slide_Left", "FadeIn_Slide_Right", "FadeIn_Slide_Right_Delayed", "FadeOut_Slide_Down", "FadeOut_Slide_Left", "FadeOut_Slide_Right" })
			{
				AnimationClip clip = new AnimationClip { name = name, length = 0.5f };
				// The curve keys the Canvas's m_Enabled. For "FadeOut_Slide_Down" the keys are (0,
				// 1) and (0.5, 0), ending disabled. For any "FadeIn" name both keys are 1.
				clip.SetCurve("", typeof(Canvas), "m_Enabled", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, name.StartsWith("FadeIn") ? 1f : 0f)));
				a.AddClip(clip, name);
			}
			return a;
		}
	}
}
