/*
 * Exposes a public one-argument method that forwards a popup name to the popup manager.
 */
using UnityEngine;

public class cOpenPopup : MonoBehaviour
{
	public void OpenPopup(string popupName)
	{
		cPopupManager.GetInstance().OpenPopup(popupName);
	}
}
