using UnityEngine;
using UnityEngine.UI;

//! Class to handle wallpaper preview
public class cWallpaperPreview : MonoBehaviour
{
    //! Single reference to this instance of the manager
    static  private cWallpaperPreview m_Instance;

    //! Raw image component for displaying texture
    public  RawImage        m_RawImageObject;

    //! GameObject containing the cWallpaperPreview
    public  GameObject      m_PreviewObject;

    //! Awake is called when the script instance is being loaded.
    private void Awake() 
    {
        // The first instance becomes the singleton and survives scene loads; later copies destroy
        // themselves in Awake.
        if ( m_Instance == null )
        {
            m_Instance = this;
            // we want the manager to exist into all sequences
            DontDestroyOnLoad( gameObject );
        }
        else
        {
            // already exists, destroy this
            DestroyImmediate( gameObject );
        }
    }

    //! Start is called just before any of the Update methods are called the first time.
    private void Start() 
    {
	    SetupRawImage();
    }

    //! return a reference to this class instance
    static public cWallpaperPreview GetInstance()
    {
	    return m_Instance;
    }

    //! Set the active status of the preview object
    public void SetPreviewObjectActive(bool active)
    {
	    if ( m_PreviewObject != null )
	    {
		    m_PreviewObject.SetActive( active );
    	}
    }

    //! Find the reference to the raw image component
    private void SetupRawImage()
    {
	    if ( m_RawImageObject == null )
	    {
        	// The raw image lookup tries this object first, then its children, and keeps any
        	// reference assigned in the inspector.
        	m_RawImageObject = GetComponent<RawImage>();
	    }
        
        if ( m_RawImageObject == null )
        {
		    m_RawImageObject = GetComponentInChildren<RawImage>();
	    }
    }

    //! Load the image texture from the resources folder
    public void LoadAndDisplayImage( string path )
    {
	    // The lookup runs again here because UnloadAndClose clears the reference; without it the
	    // next load would hit a null component.
	    SetupRawImage();
	    m_RawImageObject.texture = Resources.Load<Texture2D>( path );
    }

    //! Unload the image texture from memory and deactivate the preview
    public void UnloadAndClose()
    {
        if ( m_RawImageObject.texture != null )
        {
            // Only a texture that was actually shown is unloaded, and the raw image reference is
            // cleared with it.
            Resources.UnloadAsset( m_RawImageObject.texture );
            m_RawImageObject.texture = null;
            // After a close, the reference is null until the next LoadAndDisplayImage finds it
            // again, so calling UnloadAndClose twice in a row would fail on the null.
            m_RawImageObject = null;
            Resources.UnloadUnusedAssets();
        }
 
        //close preview
        SetPreviewObjectActive( false );
    }
}
