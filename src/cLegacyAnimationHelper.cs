/*
 * Pushes m_NewColor onto the image every frame, so anything animating that field tints it. Each
 * enable starts it fully transparent.
 */
using UnityEngine.UI;
using UnityEngine;

public class cLegacyAnimationHelper : MonoBehaviour 
{
	public Image m_Image;
	public Color m_NewColor = Color.white;

	void OnEnable () 
	{
		if(m_Image != null)
		{
			m_NewColor.a = 0;
			m_Image.color = m_NewColor;
		}
	}
	
	void Update () 
	{
		if(m_Image != null)
		{
			m_Image.color = m_NewColor;
		}
	}


	public void PlaySwipeSound()
	{
		cAudioManager.instance.TryPlaySound(cAudioManager.eSound.UI_MENU_SWIPE);
	}
} 
