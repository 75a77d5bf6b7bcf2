/*
 * Shows the equipped character on the results screen. OnEnable finds the c3DMenuCharacter, sets
 * its shadow scale to 2, moves it to z 900, loads the equipped character from save data and shows
 * the "Results3DObject" layer on the UI camera. OnDisable hides that layer again.
 */
using UnityEngine;

[RequireComponent(typeof(c3DMenuCharacter))]
public class cResults3DCharacterControl : MonoBehaviour
{
	//Private varaibles
	c3DMenuCharacter m_Character;

	// Use this for initialization
	void Start ()
	{
		m_Character = GetComponent<c3DMenuCharacter>();

		if(m_Character != null && m_Character.m_Shadow != null)
		{
			m_Character.m_Shadow.SetScale(2f);
		}
    }

	/// <summary>
	/// On first activation OnEnable runs before Start, so the lookup and the z offset happen here,
	/// and Start then sets the same shadow scale again.
	/// </summary>
	void OnEnable()
	{
		if(m_Character == null)
		{
			m_Character = GetComponent<c3DMenuCharacter>();

			if(m_Character != null)
			{
				if(m_Character.m_Shadow != null)
				{
					m_Character.m_Shadow.SetScale(2f);
				}

				//Make sure the res of the stuff is forward by the far glass pannel thinger. 
				Vector3 localPosition = m_Character.transform.localPosition;
				// The z offset is applied only when the character is first looked up, not on later
				// enables.
				localPosition.z = 900f;
				m_Character.transform.localPosition = localPosition;
			}
		}

		if(m_Character != null && cSaveDataComponent_Player.GetInstance() != null && cSaveDataComponent_Player.GetInstance().GetSaveData()!=null)
		{
			m_Character.ChangeCharacter(cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter());
		}

        if(cUIManager.GetInstance()!=null)
            cUIManager.GetInstance().UICameraShowLayer ("Results3DObject");
    }

    void OnDisable()
    {
        if (cUIManager.GetInstance())
            cUIManager.GetInstance().UICameraHideLayer("Results3DObject");
    }
}
