using UnityEngine;

/// <summary>
/// Prompt with no dynamic content; everything it shows comes from the prefab.
/// </summary>
public class cPopupRateMePrompt : cPopupBase
{
	/// <summary>
	/// Called when the popup is set up, this function forces any popups to have a setup function no matter what.
	/// </summary>
	/// <returns>Whether the popup is ready to be used - false should never be returned</returns>
	public override bool SetupPopup()
	{
        UpdateContents();
        return true;
	}

	/// <summary>
	/// Updates the contents of the popup to match what's in the save file
	/// </summary>
	protected override void UpdateContents()
	{
	}
}
