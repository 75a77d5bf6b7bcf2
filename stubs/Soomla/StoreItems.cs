// Stand-in for the Soomla store plug-in's item model: virtual items, purchase types, market items, categories, exceptions.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Soomla.Store
{
	public abstract class VirtualItem
	{
		public string Name;
		public string Description;
		public string ItemId;

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		public virtual int Give(int amount)
		{
			return StoreStorage.Add(this, amount);
		}

		public virtual int Take(int amount)
		{
			return StoreStorage.Add(this, -amount);
		}

		public int GetBalance()
		{
			return StoreStorage.GetBalance(ItemId);
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType;

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
			purchaseType.AssociatedItem = this;
		}

		public void Buy(string payload)
		{
			if (CanBuy())
			{
				PurchaseType.Buy(payload);
			}
		}

		protected virtual bool CanBuy()
		{
			return true;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount;
		public string CurrencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			CurrencyItemId = currencyItemId;
		}

		public override int Give(int amount)
		{
			return StoreInfo.GetItemByItemId(CurrencyItemId).Give(amount * CurrencyAmount);
		}

		public override int Take(int amount)
		{
			return StoreInfo.GetItemByItemId(CurrencyItemId).Take(amount * CurrencyAmount);
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class SingleUsePackVG : VirtualGood
	{
		public string GoodItemId;
		public int GoodAmount;

		public SingleUsePackVG(string goodItemId, int amount, string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			GoodItemId = goodItemId;
			GoodAmount = amount;
		}

		public override int Give(int amount)
		{
			return StoreInfo.GetItemByItemId(GoodItemId).Give(amount * GoodAmount);
		}

		public override int Take(int amount)
		{
			return StoreInfo.GetItemByItemId(GoodItemId).Take(amount * GoodAmount);
		}
	}

	// Owned once: the balance is 0 or 1.
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }

		public override int Give(int amount)
		{
			return GetBalance() > 0 ? 1 : base.Give(Math.Min(amount, 1));
		}

		public override int Take(int amount)
		{
			return base.Take(Math.Min(amount, 1));
		}

		protected override bool CanBuy()
		{
			return GetBalance() < 1;
		}
	}

	public class EquippableVG : LifetimeVG
	{
		public enum EquippingModel { LOCAL, CATEGORY, GLOBAL }

		public EquippingModel Equipping;

		public EquippableVG(EquippingModel equippingModel, string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			Equipping = equippingModel;
		}

		// Refused (nothing changes) when the good is not owned.
		public void Equip()
		{
			if (GetBalance() < 1)
			{
				return;
			}
			VirtualCategory category = StoreInfo.GetCategoryForVirtualGood(ItemId);
			foreach (VirtualGood good in StoreInfo.Goods)
			{
				EquippableVG other = good as EquippableVG;
				bool bSameGroup = Equipping == EquippingModel.GLOBAL || (Equipping == EquippingModel.CATEGORY && category != null && category == StoreInfo.GetCategoryForVirtualGood(good.ItemId));
				if (other != null && other != this && bSameGroup)
				{
					other.Unequip();
				}
			}
			StoreStorage.SetEquipped(this, true);
		}

		public void Unequip()
		{
			StoreStorage.SetEquipped(this, false);
		}
	}

	// One level of a good's upgrade chain; giving it makes it the good's current upgrade.
	public class UpgradeVG : LifetimeVG
	{
		public string GoodItemId;
		public string NextItemId;
		public string PrevItemId;

		public UpgradeVG(string goodItemId, string nextItemId, string prevItemId, string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			GoodItemId = goodItemId;
			NextItemId = nextItemId;
			PrevItemId = prevItemId;
		}

		public override int Give(int amount)
		{
			StoreStorage.SetCurrentUpgrade(GoodItemId, this);
			return base.Give(amount);
		}

		public override int Take(int amount)
		{
			if (StoreInventory.GetGoodCurrentUpgrade(GoodItemId) == ItemId)
			{
				StoreStorage.SetCurrentUpgrade(GoodItemId, StoreInfo.GetItemByItemId(PrevItemId) as UpgradeVG);
			}
			return base.Take(amount);
		}

		protected override bool CanBuy()
		{
			return StoreInventory.GetGoodCurrentUpgrade(GoodItemId) == (PrevItemId ?? string.Empty) && base.CanBuy();
		}
	}

	public abstract class PurchaseType
	{
		public PurchasableVirtualItem AssociatedItem;

		public abstract void Buy(string payload);
	}

	public class PurchaseWithVirtualItem : PurchaseType
	{
		public string TargetItemId;
		public int Amount;

		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
			TargetItemId = targetItemId;
			Amount = amount;
		}

		// Takes the price and gives the item; a short balance is refused with InsufficientFundsException.
		public override void Buy(string payload)
		{
			StoreEvents.OnItemPurchaseStarted(AssociatedItem);
			VirtualItem target = StoreInfo.GetItemByItemId(TargetItemId);
			if (target == null || target.GetBalance() < Amount)
			{
				throw new InsufficientFundsException(TargetItemId);
			}
			target.Take(Amount);
			AssociatedItem.Give(1);
			StoreEvents.OnItemPurchased(AssociatedItem, payload);
		}
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}

		public override void Buy(string payload)
		{
			SoomlaStore.BuyMarketItem(MarketItem.ProductId, payload);
		}
	}

	public class MarketItem
	{
		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
			// The shown price comes only from the price here: a dollar sign and two decimals, so
			// 0.99 gives "$0.99" in any locale. Soomla fills this field from the market's
			// localized product details instead.
			MarketPriceAndCurrency = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}

	public class VirtualCategory
	{
		public string Name;
		public List<string> GoodItemIds;

		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}
	}

	public class InsufficientFundsException : Exception
	{
		public InsufficientFundsException(string itemId) : base("Not enough " + itemId + " to buy with") { }
	}

	public class VirtualItemNotFoundException : Exception
	{
	}
}
