/*
 * Records the lightmap scale-offset of each child renderer, keyed by its GameObject, next to a
 * lightmap index and near and far textures, so the values can be read back per object.
 * BuildOffsets must run first; it clears and rebuilds the map.
 */
using UnityEngine;
using System.Collections.Generic;

public class cLightMapUpdater : MonoBehaviour 
{
	public int m_LightmapIndex = 0;
	public Texture2D m_LightmapFarTexture = null;
	public Texture2D m_LightmapNearTexture = null;

	public Dictionary<GameObject, Vector4> m_Offsets = new Dictionary<GameObject, Vector4>();

	public int LightmapIndex
	{
		get
		{
			return m_LightmapIndex;
		}
	}

	public Texture2D LightmapNearTexture
	{
		get
		{
			return m_LightmapNearTexture;
		}
	}

	public Texture2D LightmapFarTexture
	{
		get
		{
			return m_LightmapFarTexture;
		}
	}

	public void BuildOffsets()
	{
		m_Offsets.Clear();

		Renderer[] childRenderers = GetComponentsInChildren< Renderer >();

		foreach( Renderer renderer in childRenderers )
		{
			m_Offsets.Add( renderer.gameObject, renderer.lightmapScaleOffset );
		}
	}

	public bool HasOffsetData( GameObject rendererObject )
	{
		if( m_Offsets.ContainsKey( rendererObject ) )
		{
			return true;
		}

		return false;
	}

	public Vector4 GetOffset( GameObject rendererObject )
	{
		// Throws KeyNotFoundException for objects that were not recorded, so callers check
		// HasOffsetData first.
		return m_Offsets[rendererObject];
	}

	public int GetNumberOfOffsets()
	{
		return m_Offsets.Count;
	}

}
