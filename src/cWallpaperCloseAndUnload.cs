/*
 * Forwards a close request to the wallpaper preview's UnloadAndClose.
 */
using UnityEngine;

public class cWallpaperCloseAndUnload : MonoBehaviour
{
	public void CloseAndUnload ()
	{
		cWallpaperPreview.GetInstance().UnloadAndClose();
	}
}
