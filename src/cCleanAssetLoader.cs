/*
 * Loads the sprite named by m_SpriteAsset from Resources under "2D/Loading Screen/" into this
 * object's Image on Awake. It unloads that texture and clears the sprite on destroy; an empty name
 * skips both steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class cCleanAssetLoader : MonoBehaviour
{
	public string						m_SpriteAsset;
	
	private Image						m_Image						= null;
	
	
	//awake
	void Awake()
	{
		if(m_SpriteAsset.Length > 0)
		{
			m_Image						= GetComponent<Image>();
			
			if(m_Image != null)
			{
				m_Image.sprite				= Resources.Load<Sprite>("2D/Loading Screen/" + m_SpriteAsset);
			}
		}
	}
	
	
	//on destory
	void OnDestroy()
	{
		if(m_SpriteAsset.Length > 0 && m_Image != null && m_Image.sprite != null)
		{
			Resources.UnloadAsset(GetComponent<Image>().sprite.texture);
			
			GetComponent<Image>().sprite		= null;
		}
	}
}
