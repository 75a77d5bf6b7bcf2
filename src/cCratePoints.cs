/*
 * Each time it is enabled, resets the crate score label: "+200", or "+400" when the perk manager
 * reports doubled crate score, moved back to its starting position and made transparent.
 */
using UnityEngine;
using TMPro;

public class cCratePoints : MonoBehaviour
{
	//public variable(s)
	public TextMeshPro					m_Text						= null;

	public Vector3						m_InitialLocalPosition		= Vector3.zero;
	
	
	//private variable(s)
	private static Color				COLOR_TRANSPARENT			= new Color(1.0f, 1.0f, 1.0f, 0.0f);
	
	
	//awake
	void Awake()
	{
		// Captured once, so every later enable can put the label back at this position.
		m_InitialLocalPosition		= transform.localPosition;
	}
	
	
	//on enable
	void OnEnable()
	{
		if(m_Text)
		{
			int iPoints					= 200;
			
			if(cCharacterPerkManager.GetInstance() && cCharacterPerkManager.GetInstance().ShouldCrateScoreBeDoubled())
			{
				iPoints					*= 2;
			}			
			
			m_Text.SetText("+{0}", iPoints);
			transform.localPosition		= m_InitialLocalPosition;	
			m_Text.color				= COLOR_TRANSPARENT;
			m_Text.hasChanged			= true;
		}
	}
}
