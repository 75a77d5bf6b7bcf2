using Soomla.Store;
using ElneRex.Store;

// A store category whose goods are upgraded one after another, with a level progress bar (one dot per good).
public class cStoreCategorySequentialUpgrades : cStoreCategory
{
	public cUpgradeLevelProgress m_UpgradeLevelProgress;

	private int m_CurrentlyShowingIndex;

	void OnEnable()
	{
		StoreEvents.OnGoodUpgrade += onGoodUpgrade;
	}

	void OnDisable()
	{
		StoreEvents.OnGoodUpgrade -= onGoodUpgrade;
	}

	public override void MakeStoreItem(VirtualGood good)
	{
		base.MakeStoreItem(good);
		m_UpgradeLevelProgress.AddLevelItem(good);
	}

	// The bar is set up once its dots exist, and moves to the good last shown.
	public override void PositionStoreItems()
	{
		base.PositionStoreItems();
		m_UpgradeLevelProgress.SetupSlider(this);
		m_UpgradeLevelProgress.PositionItems();
		m_UpgradeLevelProgress.Refresh();
		m_UpgradeLevelProgress.MoveToScreen(m_CurrentlyShowingIndex);
	}

	public void SetCurrentlyShowingIndex(int index)
	{
		m_CurrentlyShowingIndex = index;
	}

	private void onGoodUpgrade(VirtualGood good, UpgradeVG upgrade)
	{
		m_UpgradeLevelProgress.Refresh();
	}
}
