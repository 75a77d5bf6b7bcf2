/*
 * Builds the catalogue that the Soomla store reads through IStoreAssets. The constructor fills the
 * goods list and, through AddGood, the category list, so GetGoods and GetCategories return fixed
 * content. Currencies and packs are instead built anew on each call. Prices are paid in gems
 * through the Gems helper, in microfilms or token currencies through PurchaseWithVirtualItem, or
 * in real money through PurchaseWithMarket.
 */
namespace ElneRex {
	using System.Collections.Generic;
	using Soomla.Store;

	// The store catalogue handed to SoomlaStore.Initialize: currencies, currency packs, goods, upgrade chains and categories.
	public class FatStore : IStoreAssets {

		/// <summary>
		/// Every gem price, character row and pack below refers to these two ids, so changing one
		/// changes all of them.
		/// </summary>
		public const string GEMS_CURRENCY_ITEM_ID = "currency_gems";
		public const string TAPES_CURRENCY_ITEM_ID = "currency_microfilms";

		// Gadget upgrade chains: base good "Upgrade_<gadget>" (always owned), upgrades "Upgrade_<gadget>_1" ... "_5" bought with gems.
		private static readonly string[] m_Gadgets = { "Jetpack", "Magnet", "Slowmo", "Cloak", "Multiplier_Gadget" };
		/// <summary>
		/// Level n costs m_UpgradePrices[n - 1] gems: level 1 costs 250 and level 5 costs 4000.
		/// </summary>
		private static readonly int[] m_UpgradePrices = { 250, 500, 1000, 2000, 4000 };

		// Characters and outfits: item id (the cCharacterManager.eRunner name), shown name, currency, price.
		private static readonly object[,] m_Characters = {
			{ "AgentDash", "Dash", GEMS_CURRENCY_ITEM_ID, 0 },
			{ "AgentDash_Groovy", "Groovy Dash", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "AgentDash_Tuxedo", "Tuxedo Dash", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "AgentDash_Tacticalturtleneck", "Tactical Turtleneck Dash", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "AgentDash_Swimsuit", "Swimsuit Dash", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "AgentDash_blocky", "Blocky Dash", TAPES_CURRENCY_ITEM_ID, 25 },
			{ "AgentDash_Gold", "Gold Dash", TAPES_CURRENCY_ITEM_ID, 50 },
			{ "JoannaGoodtug", "Joanna Goodtug", GEMS_CURRENCY_ITEM_ID, 5000 },
			{ "JoannaGoodtug_flying", "Flying Goodtug", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "JoannaGoodtug_catsuit", "Catsuit Goodtug", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "JoannaGoodtug_groovy", "Groovy Goodtug", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "JoannaGoodtug_swimsuit", "Swimsuit Goodtug", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "JoannaGoodtug_gold", "Gold Goodtug", TAPES_CURRENCY_ITEM_ID, 50 },
			{ "DashJr", "Dash Jr", GEMS_CURRENCY_ITEM_ID, 7500 },
			{ "DashJr_kungfu", "Kung Fu Dash Jr", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "DashJr_future", "Future Dash Jr", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "AgentRiley", "Riley", GEMS_CURRENCY_ITEM_ID, 10000 },
			{ "AgentRiley_camo", "Camo Riley", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "AgentRiley_retro", "Retro Riley", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "AgentRiley_blocky", "Blocky Riley", TAPES_CURRENCY_ITEM_ID, 25 },
			{ "Bobajob", "Bobajob", GEMS_CURRENCY_ITEM_ID, 15000 },
			{ "Bobajob_Formal", "Formal Bobajob", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "JawBone", "JawBone", GEMS_CURRENCY_ITEM_ID, 20000 },
			{ "JawBone_Wrestler", "Wrestler JawBone", TAPES_CURRENCY_ITEM_ID, 15 },
			{ "DrQuantumFinger", "Dr Quantum Finger", GEMS_CURRENCY_ITEM_ID, 25000 },
			{ "ViscountVoodoo", "Viscount Voodoo", GEMS_CURRENCY_ITEM_ID, 30000 },
			{ "TheQueen", "The Queen", GEMS_CURRENCY_ITEM_ID, 40000 },
			{ "Santa", "Santa", GEMS_CURRENCY_ITEM_ID, 50000 },
		};

		private List<VirtualGood> m_Goods = new List<VirtualGood>();
		private List<VirtualCategory> m_Categories = new List<VirtualCategory>();

		/// <summary>
		/// Each gadget gets its own category, named after the gadget, which holds only its free
		/// base good. The five upgrades go straight into m_Goods and so belong to no category.
		/// </summary>
		public FatStore () {
			foreach (string gadget in m_Gadgets) {
				string baseId = "Upgrade_" + gadget;
				// The shown name swaps underscores for spaces, so "Multiplier_Gadget" becomes
				// "Multiplier Gadget". Its id is "Upgrade_Multiplier_Gadget".
				AddGood(gadget, new LifetimeVG(gadget.Replace('_', ' '), "Lasts longer with each upgrade.", baseId, Gems(0)));
				for (int n = 1; n <= m_UpgradePrices.Length; ++n) {
					// The arguments are base good, next upgrade and previous upgrade. For n = 1
					// next is "_2" and previous is null; for n = 5 next is null and previous is
					// "_4", which closes the chain at both ends.
					m_Goods.Add(new UpgradeVG(baseId, n < m_UpgradePrices.Length ? baseId + "_" + (n + 1) : null, n > 1 ? baseId + "_" + (n - 1) : null,
					                          gadget.Replace('_', ' ') + " Level " + n, "Upgrade to level " + n + ".", baseId + "_" + n, Gems(m_UpgradePrices[n - 1])));
				}
			}

			// Single-use goods are counted as a balance and can be bought again and again.
			AddGood("Boosts", new SingleUseVG("5X Multiplier", "Adds 5 to the score multiplier for a run.", "5X_Multiplier", Gems(1000)));
			AddGood("Boosts", new SingleUseVG("Airdrop", "Start a run from the air.", "Boost_AirDrop", Gems(750)));
			AddGood("Boosts", new SingleUseVG("Drone", "A drone that flies with you.", "Standard_Drone", Gems(500)));
			AddGood("Boosts", new SingleUseVG("Continue", "Carry on after a crash.", "Continue_Run", Gems(250)));

			AddGood("Goodies", new SingleUseVG("Mystery Box", "Holds a prize.", "Mystery_Box", Gems(1500)));
			// This yields four wallpaper goods, "Wallpaper_Jungle" through "Wallpaper_Base", at
			// 2000 gems each.
			foreach (string area in new string[] { "Jungle", "Town", "Snow", "Base" }) {
				AddGood("Goodies", new LifetimeVG(area + " Wallpaper", "A wallpaper for your phone.", "Wallpaper_" + area, Gems(2000)));
			}

			// Market goods carry their own item id as the store product id.
			AddGood("Special", new LifetimeVG("Gem Cloner", "Doubles every gem you collect.", "Gem_Cloner", new PurchaseWithMarket("Gem_Cloner", 2.99)));
			AddGood("Special", new LifetimeVG("Double Agent", "A special agent offer.", "Double_Agent", new PurchaseWithMarket("Double_Agent", 1.99)));

			// Table columns are id, shown name, currency id and price, and the casts expect
			// exactly those types. With the CATEGORY model all runners share "Characters", so
			// equipping one unequips the others.
			for (int i = 0; i < m_Characters.GetLength(0); ++i) {
				AddGood("Characters", new EquippableVG(EquippableVG.EquippingModel.CATEGORY, (string)m_Characters[i, 1], "A runner.", (string)m_Characters[i, 0],
				                                       new PurchaseWithVirtualItem((string)m_Characters[i, 2], (int)m_Characters[i, 3])));
			}

			// Starting areas are free to equip once unlocked; their "_Unlock" goods buy the unlock early.
			string[] areas = { "Jungle", "Town", "Snow" };
			// These are microfilm prices for the "_Unlock" goods: Jungle costs 0, Town 20 and Snow
			// 40.
			int[] unlockPrices = { 0, 20, 40 };
			for (int i = 0; i < areas.Length; ++i) {
				// Equipping is also per category here, so only one starting area is equipped at a
				// time.
				AddGood("Starting_Areas", new EquippableVG(EquippableVG.EquippingModel.CATEGORY, areas[i], "Start runs in the " + areas[i] + ".", "Starting_Area_" + areas[i], Gems(0)));
				AddGood("Area_Unlocks", new LifetimeVG(areas[i], "Unlock the " + areas[i] + " start now.", "Starting_Area_" + areas[i] + "_Unlock",
				                                       new PurchaseWithVirtualItem(TAPES_CURRENCY_ITEM_ID, unlockPrices[i])));
			}

			// Starter Pack is a lifetime good and is owned once. The three packs after it are
			// single-use and can be bought repeatedly.
			AddGood("Deals", new LifetimeVG("Starter Pack", "A one-off starter deal.", "Starter_Pack", new PurchaseWithMarket("Starter_Pack", 0.99)));
			AddGood("Deals", new SingleUseVG("Bargain Pack", "A bargain deal.", "Bargain_Pack", new PurchaseWithMarket("Bargain_Pack", 1.99)));
			AddGood("Deals", new SingleUseVG("Value Pack", "A value deal.", "Value_Pack", new PurchaseWithMarket("Value_Pack", 4.99)));
			AddGood("Deals", new SingleUseVG("Premium Pack", "A premium deal.", "Premium_Pack", new PurchaseWithMarket("Premium_Pack", 9.99)));
		}

		/// <summary>
		/// Besides gems and microfilms, four token currencies are listed, with ids of their own
		/// that no price in this class uses.
		/// </summary>
		public VirtualCurrency[] GetCurrencies () {
			return new VirtualCurrency[] {
				new VirtualCurrency("Gems", "Collected on runs.", GEMS_CURRENCY_ITEM_ID),
				new VirtualCurrency("Microfilms", "The rare currency.", TAPES_CURRENCY_ITEM_ID),
				new VirtualCurrency("Blocky Dash Tokens", "Won in mystery boxes.", "currency_blocky_dash"),
				new VirtualCurrency("Blocky Riley Tokens", "Won in mystery boxes.", "currency_blocky_riley"),
				new VirtualCurrency("Swimsuit Dash Tokens", "Won in mystery boxes.", "currency_swimsuit_dash"),
				new VirtualCurrency("Swimsuit Goodtug Tokens", "Won in mystery boxes.", "currency_swimsuit_goodtug"),
			};
		}

		// Real-money packs; each is listed on the store page named after its currency.
		public VirtualCurrencyPack[] GetCurrencyPacks () {
			// Through Pack, "Gems_Pack_Small" with 5000 becomes a pack shown as "5,000 Gems" with
			// the description "A pack of Gems.". The comma comes from the current culture's group
			// separator.
			return new VirtualCurrencyPack[] {
				Pack("Gems_Pack_Small", 5000, GEMS_CURRENCY_ITEM_ID, 0.99),
				Pack("Gems_Pack_Medium", 15000, GEMS_CURRENCY_ITEM_ID, 2.99),
				Pack("Gems_Pack_Large", 40000, GEMS_CURRENCY_ITEM_ID, 6.99),
				Pack("Gems_Pack_Huge", 100000, GEMS_CURRENCY_ITEM_ID, 14.99),
				Pack("Microfilms_Pack_Small", 5, TAPES_CURRENCY_ITEM_ID, 0.99),
				Pack("Microfilms_Pack_Medium", 15, TAPES_CURRENCY_ITEM_ID, 2.99),
				Pack("Microfilms_Pack_Large", 40, TAPES_CURRENCY_ITEM_ID, 6.99),
				Pack("Microfilms_Pack_Huge", 100, TAPES_CURRENCY_ITEM_ID, 14.99),
			};
		}

		/// <summary>
		/// ToArray hands out a new array, so a caller that changes it does not alter m_Goods.
		/// </summary>
		public VirtualGood[] GetGoods () {
			return m_Goods.ToArray();
		}

		public VirtualCategory[] GetCategories () {
			return m_Categories.ToArray();
		}

		/// <summary>
		/// The good is added to m_Goods first and then filed under its category by item id. A
		/// category is created the first time its name appears, so categories keep the order in
		/// which the constructor first uses them.
		/// </summary>
		private void AddGood (string categoryName, VirtualGood good) {
			m_Goods.Add(good);
			// Find is a linear search by name, which is enough for the handful of categories here.
			VirtualCategory category = m_Categories.Find(c => c.Name == categoryName);
			if (category == null) {
				category = new VirtualCategory(categoryName, new List<string>());
				m_Categories.Add(category);
			}
			category.GoodItemIds.Add(good.ItemId);
		}

		/// <summary>
		/// This is shorthand for a price in gems; Gems(0) marks a free good.
		/// </summary>
		private static PurchaseWithVirtualItem Gems (int amount) {
			return new PurchaseWithVirtualItem(GEMS_CURRENCY_ITEM_ID, amount);
		}

		/// <summary>
		/// The shown name and description use the text before the first underscore of the id, for
		/// example "Microfilms" from "Microfilms_Pack_Huge". The market product id is the item id
		/// itself.
		/// </summary>
		private static VirtualCurrencyPack Pack (string itemId, int amount, string currencyItemId, double price) {
			return new VirtualCurrencyPack(amount.ToString("#,##0") + " " + itemId.Split('_')[0], "A pack of " + itemId.Split('_')[0] + ".", itemId,
			                               amount, currencyItemId, new PurchaseWithMarket(itemId, price));
		}
	}
}
