using UnityEngine;

// The daily challenge letters on the track. Daily play is disabled (cDailyPlayManager.IsDisabled), so no letter is ever placed.
public class cDailyPlayLetters : MonoBehaviour
{
	public enum eLetter
	{
		NONE,
	}

	public eLetter CurrentLetter
	{
		get { return eLetter.NONE; }
	}

	// Returns the placement id, 0 when nothing was placed.
	public int TryPositionNewLetter(Vector3 localPosition, eLetter letter, Transform parent)
	{
		return 0;
	}

	public void DeactivatePlacedLetter(int placementId)
	{
	}
}
