// The store pages with their tiles (gadget upgrades, boosts, goodies, starting areas, currency packs) and the character screen.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using ElneRex.Store;

namespace Host
{
	public static class StoreBuilder
	{
		/// <summary>
		/// Each name becomes a category object, a category name and the item id
		/// "Upgrade_&lt;name&gt;" in Upgrade. UiBuilder.Suggested lists the same five ids
		/// ("Upgrade_Jetpack" and so on) in a separate array, so both lists have to change
		/// together.
		/// </summary>
		static readonly string[] Gadgets = { "Jetpack", "Magnet", "Slowmo", "Cloak", "Multiplier_Gadget" };
		/// <summary>
		/// Each area gets a starting-area tile in Pages, and "Jungle" is the one unlocked and
		/// equipped by default. The wallpaper loop keeps its own list with "Base" added, so there
		/// is a Base wallpaper but no Base starting area. UiBuilder.Suggested repeats these three
		/// names in its own array.
		/// </summary>
		static readonly string[] Areas = { "Jungle", "Town", "Snow" };

		// A character-scroll entry; a tap scrolls to it (on a phone the scroll is dragged).
		class ScrollEntry : MonoBehaviour, IPointerClickHandler
		{
			public void OnPointerClick(PointerEventData eventData)
			{
				// The entry's GameObject name must spell an eRunner member exactly, including
				// case. Enum.Parse throws an ArgumentException on any other name, for example one
				// with a "(Clone)" suffix.
				cCharacterManager.eRunner runner = (cCharacterManager.eRunner)Enum.Parse(typeof(cCharacterManager.eRunner), name);
				// The snap component is looked up on the parents, so the entry only works while it
				// sits under the cScrollBoxSnap's object. The character manager singleton turns
				// the runner into that scroll's screen index.
				GetComponentInParent<cScrollBoxSnap>().MoveToScreen(cCharacterManager.GetInstance().GetScrollIndex(runner));
			}
		}

		/// <summary>
		/// Puts a cTemporaryTextHolder on a new child and gives it its own TextMeshProUGUI as its
		/// m_TextMeshPro. UiBuilder has an identical helper.
		/// </summary>
		static cTemporaryTextHolder Holder(string name, GameObject parent)
		{
			cTemporaryTextHolder h = Make.Add<cTemporaryTextHolder>(name, parent);
			h.m_TextMeshPro = h.gameObject.AddComponent<TextMeshProUGUI>();
			return h;
		}

		// A tile with name and price texts and a button named "Buy_<id>" (or buyName) that purchases it.
		static T Tile<T>(GameObject parent, string id, string buyName = null, bool active = true) where T : cStoreItem
		{
			// With active set to false the tile is created inactive. Upgrade and Packs use this
			// for template tiles that are not shown themselves.
			T item = Make.Add<T>(id, parent, active);
			// The same id names both the GameObject and the store item.
			item.m_SoomlaItemID = id;
			item.m_NameText = Holder("Name", item.gameObject);
			item.m_PriceText = Holder("Price", item.gameObject);
			// For example, Tile<cStoreItem>(gadgets, "Boost_AirDrop") gives a button
			// "Buy_Boost_AirDrop" wired to PurchaseItem. Packs passes "Buy_Gems_Pack", which is
			// the same as the default for the id "Gems_Pack".
			Make.Button(buyName ?? "Buy_" + id, item.gameObject, item.PurchaseItem);
			return item;
		}

		/// <summary>
		/// The page starts hidden and closes on the back key. Its Back button closes the page
		/// first, then reports the shop exit, then switches the store light back with false.
		/// </summary>
		static cUIPage Page(GameObject store, string name, string title, cShopExit exit, cStoreLightChange light)
		{
			cUIPage page = Make.Add<cUIPage>(name, store, false);
			page.m_CloseOnBackButton = true;
			Make.Text("Title", page.gameObject, title);
			Make.Button("Back", page.gameObject, () => { page.CloseViaBackButton(); exit.OnShopExit(); light.ChangeLightToMenu(false); });
			return page;
		}

		// Tabs between the shop's pages, each counted by cStorePageStats.
		static void Tabs(GameObject page, cStorePageStats stats)
		{
			// Each tab's target ("gadget", "goodies", "starting_areas") must match a page name.
			// "gadget" already exists under the store, and the other two are created by Page. Each
			// click also reports the page entry to cStorePageStats.
			Make.Tab("Gadgets", page, "gadget").GetComponent<Button>().onClick.AddListener(stats.EnterGadgets);
			Make.Tab("Goodies", page, "goodies").GetComponent<Button>().onClick.AddListener(stats.EnterGoodiesPage);
			Make.Tab("Areas", page, "starting_areas").GetComponent<Button>().onClick.AddListener(stats.EnterStartingAreas);
		}

		/// <summary>
		/// The store must already hold the children "gadget", "Gradient_BG_Gems",
		/// "Gradient_BG_Microfilms" and "Character_Select", as UiBuilder.Menu makes them. If one is
		/// missing, Find returns null and the .gameObject access throws a NullReferenceException.
		/// The goodies and starting-areas pages are created here.
		/// </summary>
		public static void Pages(GameObject store, cStorePageStats stats, cStoreLightChange light, cShopExit exit)
		{
			// The gadget page is found rather than built, so its title and Back button come from
			// UiBuilder's Overlay and not from Page.
			GameObject gadgets = store.transform.Find("gadget").gameObject;
			Tabs(gadgets, stats);
			foreach (string gadget in Gadgets) Upgrade(gadgets, gadget);
			// Gadgets get three stock tiles, and the drone uses its own cDroneStoreItem type. The
			// in-run HUD sells the same ids "5X_Multiplier", "Boost_AirDrop" and "Standard_Drone".
			Stock<cStoreItem>(gadgets, "5X_Multiplier");
			Stock<cStoreItem>(gadgets, "Boost_AirDrop");
			Stock<cDroneStoreItem>(gadgets, "Standard_Drone");

			GameObject goodies = Page(store, "goodies", "Goodies", exit, light).gameObject;
			Tabs(goodies, stats);
			foreach (string area in new[] { "Jungle", "Town", "Snow", "Base" })
			{
				cWallpaperItem wallpaper = Tile<cWallpaperItem>(goodies, "Wallpaper_" + area);
				// For example, the area "Snow" gives the tile "Wallpaper_Snow" with the asset path
				// "Wallpapers/Snow".
				wallpaper.m_PathToWallPaperAsset = "Wallpapers/" + area;
				// The preview button calls the tile's ShowPreview. The preview canvas it uses is
				// built once by WallpaperPreview below.
				Make.Button("Preview_Wallpaper_" + area, wallpaper.gameObject, wallpaper.ShowPreview);
			}
			foreach (string special in new[] { "Gem_Cloner", "Double_Agent" })
			{
				cStoreSpecialItem item = Tile<cStoreSpecialItem>(goodies, special);
				item.m_ShowWaitPopupOnStartPurchase = true;
				// These special items get an empty UnityEvent with no listener here. The
				// starting-area tiles below, by contrast, subscribe a save.
				item.m_Action_OnSuccess = new UnityEvent();
			}
			// Built once for each Pages call as a separate canvas root, not under the store.
			WallpaperPreview();

			GameObject areas = Page(store, "starting_areas", "Starting areas", exit, light).gameObject;
			Tabs(areas, stats);
			// A save applies the equipped area to where runs start (cTweakables.UpdateStartingAreas).
			cSaveGame_Trigger save = areas.AddComponent<cSaveGame_Trigger>();
			foreach (string area in Areas)
			{
				// For example, "Town" gives the item "Starting_Area_Town", the alternate price id
				// "Starting_Area_Town_Unlock", and no default unlock.
				cStartingAreaItem item = Tile<cStartingAreaItem>(areas, "Starting_Area_" + area);
				item.m_AlternatePriceSoomlaItemID = "Starting_Area_" + area + "_Unlock";
				item.m_UnlockAndEquipByDefault = area == "Jungle";
				item.m_PurchaseCostText = Make.Text("Unlock", item.gameObject, "Unlock").gameObject;
				item.m_PurchaseEquipText = Make.Text("Equip", item.gameObject, "Equip").gameObject;
				item.m_Action_OnSuccess = new UnityEvent();
				// Every area tile shares the one save trigger on the areas page, so any successful
				// unlock or equip saves.
				item.m_Action_OnSuccess.AddListener(save.SaveGame);
			}

			// Both currency pages and the character page are looked up by name, so they must exist
			// under the store just like "gadget".
			Packs(store.transform.Find("Gradient_BG_Gems").gameObject, "Gems");
			Packs(store.transform.Find("Gradient_BG_Microfilms").gameObject, "Microfilms");
			Characters(store.transform.Find("Character_Select").gameObject);
		}

		// One category per gadget holding its base good: the tile offers the next level, the slider shows the level reached.
		static void Upgrade(GameObject page, string gadget)
		{
			// Each gadget gets a container named after it, holding the category, the template
			// tile, the progress slider and the level-dot template.
			GameObject go = Make.Go(gadget, page);
			cStoreCategorySequentialUpgrades category = go.AddComponent<cStoreCategorySequentialUpgrades>();
			category.m_CategoryName = gadget;
			// For "Jetpack" this is an inactive tile named "Upgrade_Jetpack" with the button
			// "Buy_Upgrade_Jetpack".
			cStoreItemUpgrade tile = Tile<cStoreItemUpgrade>(go, "Upgrade_" + gadget, null, false);
			// The item id Tile just set is cleared, so the template carries no id. Its object and
			// button names still keep "Upgrade_<gadget>".
			tile.m_SoomlaItemID = string.Empty;
			tile.m_UpgradePips = new Image[5];
			// There are five pips, named "Pip_1" to "Pip_5", filling array indices 0 to 4.
			for (int i = 0; i < 5; i++) tile.m_UpgradePips[i] = Make.Image("Pip_" + (i + 1), tile.gameObject);
			tile.m_Action_OnSuccess = new UnityEvent();
			category.m_StoreItemTemplate = tile.gameObject;

			cUpgradeLevelProgress progress = Make.Add<cUpgradeLevelProgress>("Progress", go);
			// The slider is named "<gadget>_Level", for example "Jetpack_Level". Its "FillArea"
			// child gets the RectTransform that progress fills.
			Slider slider = Make.Add<Slider>(gadget + "_Level", progress.gameObject);
			progress.m_SliderFillAreaTransform = Make.Go("FillArea", slider.gameObject).AddComponent<RectTransform>();
			// The level-dot template sits beside "Progress", not inside it, and carries a
			// RectTransform and a cUpgradeLevelProgressItem.
			GameObject dot = Make.Go("LevelDot", go);
			dot.AddComponent<RectTransform>();
			dot.AddComponent<cUpgradeLevelProgressItem>();
			progress.m_Template = dot;
			progress.m_LastItemHasNoVisibleSteps = false;
			progress.m_SlideSpeed = 10f;
			category.m_UpgradeLevelProgress = progress;
		}

		// A boost bought into stock for runs.
		static void Stock<T>(GameObject page, string id) where T : cStoreItem
		{
			T tile = Tile<T>(page, id);
			// A stock tile differs from a plain tile only in its "Owned" text for the amount held.
			tile.m_AmountOwned = Make.Text("Owned", tile.gameObject);
		}

		// The currency's real-money packs, one tile each from the template.
		static void Packs(GameObject page, string currency)
		{
			// The category object is named after the currency, for example "Gems", under that
			// currency's page.
			cStoreCategory category = Make.Add<cStoreCategory>(currency, page);
			category.m_CategoryName = currency;
			cStoreItemIAP template = Tile<cStoreItemIAP>(category.gameObject, currency + "_Pack", "Buy_" + currency + "_Pack", false);
			// As with the upgrade template, the id is cleared after Tile set it. The template is
			// inactive and opens a wait popup when a purchase starts.
			template.m_SoomlaItemID = string.Empty;
			template.m_ShowWaitPopupOnStartPurchase = true;
			category.m_StoreItemTemplate = template.gameObject;
		}

		// Kept across reloads of the main scene, like the other singletons.
		static void WallpaperPreview()
		{
			GameObject go = Make.Canvas("WallpaperPreview");
			cWallpaperPreview preview = go.AddComponent<cWallpaperPreview>();
			preview.m_PreviewObject = Make.Go("Preview", go, false);
			// The RawImage and the title live under the inactive "Preview" object, so nothing
			// shows until that object is turned on.
			preview.m_RawImageObject = Make.Add<RawImage>("Wallpaper", preview.m_PreviewObject);
			Make.Text("Title", preview.m_PreviewObject, "Wallpaper preview");
			cWallpaperCloseAndUnload close = Make.Add<cWallpaperCloseAndUnload>("CloseWallpaper", preview.m_PreviewObject);
			// The close button is a plain Button added to the cWallpaperCloseAndUnload object and
			// wired to CloseAndUnload.
			close.gameObject.AddComponent<Button>().onClick.AddListener(close.CloseAndUnload);
		}

		static void Characters(GameObject page)
		{
			GameObject go = Make.Go("CharacterChange", page);
			cCharacterChangeController controller = go.AddComponent<cCharacterChangeController>();

			GameObject scroll = Make.Go("Scroll", go);
			scroll.AddComponent<RectTransform>();
			ScrollRect rect = scroll.AddComponent<ScrollRect>();
			GameObject content = Make.Go("Content", scroll);
			rect.content = content.AddComponent<RectTransform>();
			// The content size is fixed at 1000 by 100.
			rect.content.sizeDelta = new Vector2(1000f, 100f);
			cScrollBoxSnap snap = scroll.AddComponent<cScrollBoxSnap>();
			snap.m_ScrollType = cScrollBoxSnap.eScrollType.SCROLL_HORIZONTAL;
			snap.m_ScreensContainer = content.transform;
			snap.m_OnScreenSelected = new UnityEvent();
			// Selecting a screen in the horizontal snap scroll tells the controller that the
			// character changed.
			snap.m_OnScreenSelected.AddListener(controller.ChangedScrollCharacter);
			controller.m_ScrollSnap = snap;

			// The "Menu/CharacterEntry" factory is registered just before the Resources.Load of
			// the same path a few lines below.
			EngineHost.RegisterPrefab("Menu/CharacterEntry", () => Make.Add<ScrollEntry>("CharacterEntry").gameObject);
			cScrollContentsCreator creator = go.AddComponent<cScrollContentsCreator>();
			creator.m_ScrollSnap = snap;
			creator.m_EntryPrefab = Resources.Load<GameObject>("Menu/CharacterEntry");
			controller.m_ScrollcontentsCreator = creator;

			GameObject preview = Make.Go("Character", go);
			preview.AddComponent<CharacterSelectAnimationController>();
			controller.m_3DMenuCharacter = preview.AddComponent<c3DMenuCharacter>();
			// "Menu/CharacterShadow" is the path UiBuilder.RegisterPrefabs registers.
			controller.m_3DMenuCharacter.m_ShadowPrefab = Resources.Load<GameObject>("Menu/CharacterShadow");

			cCharacterStoreItemManager item = Make.Add<cCharacterStoreItemManager>("CharacterItem", go);
			item.m_NameText = Make.Text("Name", item.gameObject);
			item.m_PriceText = Make.Text("Price", item.gameObject);
			item.m_BuyButton = Make.Button("Buy", item.gameObject, item.PurchaseCurrentCharacter).gameObject;
			item.m_EquipButton = Make.Button("Equip", item.gameObject, item.EquipCurrentCharacter).gameObject;
			// The Buy and Equip buttons and the "Equipped" text are handed over as GameObjects.
			item.m_EquippedObject = Make.Text("Equipped", item.gameObject, "Equipped").gameObject;
			controller.m_StoreItemManager = item;

			// As many outfit buttons as the most outfits a character has.
			int outfits = 7;
			// These are three parallel arrays of length 7. Index i holds the button
			// "Outfit_<i+1>", its Button and its "Foreground" image.
			controller.OutfitButtonObjects = new GameObject[outfits];
			controller.m_OutfitButtons = new Button[outfits];
			controller.m_OutfitButtonForegrounds = new Image[outfits];
			for (int i = 0; i < outfits; i++)
			{
				// A for loop shares one variable across all passes. Without this copy, every
				// lambda would read i after the loop, that is 7, and pass 7 for each of the seven
				// buttons.
				int index = i;
				Button b = Make.Button("Outfit_" + (i + 1), go, () => controller.OnOutfitButtonClicked(index));
				controller.OutfitButtonObjects[i] = b.gameObject;
				controller.m_OutfitButtons[i] = b;
				controller.m_OutfitButtonForegrounds[i] = Make.Image("Foreground", b.gameObject);
			}
			// The highlight image is created inactive.
			controller.m_OutfitHighlight = Make.Image("OutfitHighlight", go, false).gameObject;
		}
	}
}
