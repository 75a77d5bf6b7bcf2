using System.Text;
using UnityEngine;

/// <summary>
/// Replaces the scene lightmaps with textures loaded from Resources, in the order of the path list.
/// </summary>
public class cLightmapManager : MonoBehaviour 
{
	private LightmapData[]	m_LightmapData;
	
	//List of textures used for lightmaps in the game.
	private string[]		m_LightmapPath = 
	{
		"env_jungle_section00_lightmap",
		"env_jungle_lightmap",
		"env_town_lightmap",
		"env_snow_lightmap",
		"env_base_lightmap"
	};
	
	void Awake()
	{
		m_LightmapData = new LightmapData[m_LightmapPath.Length];

		for(int i = 0; i < m_LightmapPath.Length; i++)
		{
			m_LightmapData[i] = new LightmapData();
		}

		InitialiseLightmaps();
	}
		
	void InitialiseLightmaps()
	{
		Texture2D	tex = null;
		StringBuilder str = new StringBuilder();

		//Sifts through path array and initialises each of the lightmaps in the lightmap data
		for(int i = 0; i < m_LightmapPath.Length; i++)
		{
			// Clearing and reusing one builder avoids allocating a new string builder per path.
			str.Remove(0, str.Length);
			str.AppendFormat("Lightmaps/").Append(m_LightmapPath[i]);

			tex = (Texture2D)Resources.Load(str.ToString(), typeof(Texture2D));
			m_LightmapData[i].lightmapFar = tex;
		}

		LightmapSettings.lightmaps = m_LightmapData;
	}
}
