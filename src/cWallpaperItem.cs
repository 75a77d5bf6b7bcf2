using UnityEngine;

//! Wallpaper store items
public class cWallpaperItem : cStoreItem
{
    // Store each wallpaper asset in resources folder

    //! Path to the image asset
    public string       m_PathToWallPaperAsset;
    //! bool to handle cleanup request
    private bool        m_bQueuedForCleanup = false;

    //! Cache image used to save to camera roll
    private Texture2D   m_Wallpaper;

    //! Start is called just before any of the Update methods is called the first time.
    private void Start()
    {
        // turn off all preview objects
        if ( cWallpaperPreview.GetInstance() != null )
        {
            // A new item hides the shared preview on its own start, so a preview left open by
            // another item is closed.
            cWallpaperPreview.GetInstance().SetPreviewObjectActive( false );
        }
    }

    //! Update is called once per frame.
    private void Update() 
    {
        // clean up image if queued
        if ( m_bQueuedForCleanup )
        {
            if ( m_Wallpaper != null )
            {
                // Cleanup waits for a frame after the save call and only runs when a texture is
                // cached; the flag stays set while the texture is null.
                m_bQueuedForCleanup = false;
                Resources.UnloadAsset( m_Wallpaper );
                m_Wallpaper = null;
                // UnloadUnusedAssets is asynchronous and frees anything no longer referenced, not
                // only this wallpaper.
                Resources.UnloadUnusedAssets();
            }
        }
    }

    //! Method called when the preview button is pressed
    public void ShowPreview()
    {
        // load image and display in preview object
        if ( cWallpaperPreview.GetInstance() != null )
        {
            // An empty path skips the preview, but the button sound still plays below.
            if ( m_PathToWallPaperAsset.Length > 0 )
            {
                cWallpaperPreview.GetInstance().SetPreviewObjectActive( true );
                cWallpaperPreview.GetInstance().LoadAndDisplayImage( m_PathToWallPaperAsset );
            }
        }
        cAudioManager.instance.TryPlaySound( cAudioManager.eSound.UI_BUTTON_PRESS, null, true );
    }

    //! Purchase the item in the store, wallpapers just save the image to the camera roll
    public override void PurchaseItem() 
    {
	    // A lifetime purchase saves again without charging; otherwise the base purchase runs and
	    // the save happens in OnPurchaseSuccess.
	    if(m_AlreadyOwnLifetimePurchase) 
	    {
            SaveTextureToCameraRoll();
    	}
        else
        {
            base.PurchaseItem();
        }
    }

    //Save Texture to Camera Roll
    private void SaveTextureToCameraRoll()
    {
        // The path is relative to a Resources folder with no extension; a missing asset returns
        // null and nothing is saved or queued.
        m_Wallpaper = Resources.Load<Texture2D>( m_PathToWallPaperAsset );
        if ( m_Wallpaper != null )
        {
            // Save to camera roll
            ElneRex.FatApp.GetInstance().SaveTextureToCameraRoll( m_Wallpaper );
            // Unloading is deferred to Update rather than done here, so the texture stays loaded
            // while the save call uses it.
            m_bQueuedForCleanup = true;
        }
    }


    //! Handle success of store transaction
    public override void OnPurchaseSuccess()
    {
        // call base method
        base.OnPurchaseSuccess();
      
        // The save runs after the base success handling and before the stats and missions are
        // counted.
        SaveTextureToCameraRoll();


        // Increment all periods, inc purchase counter
        // (Daily, Weekly, Monthly, Alltime, Session)
        cSaveDataComponent_Stats.GetInstance().IncrementStatAllPeriods( cStatsEnum.eIntStats.INTSTAT_PURCHASE_GOODIE, 1 );

        // increment the stat count in mission manager
        cMissionManager.GetInstance().CheckMissionsWithStat(cMissionTypes.eMissionEventTypes.MISSION_EVENT_PURCHASE_GOODIE, cStatsEnum.eIntStats.INTSTAT_PURCHASE_GOODIE);
    }
}
