/*
 * Holds a fixed table that maps a material name to a pair of timer values: x is the time
 * multiplier and y is the maximum time. The constructor fills the table. GetTimers looks a name up
 * and writes both values through out parameters, falling back to 1 and 20 for any name not in the
 * table, so callers always get values.
 */
using System.Collections.Generic;
using UnityEngine;

public class cTimePerMaterialValue : MonoBehaviour 
{
	Dictionary<string, Vector2> m_Values;
	/// <summary>
	/// Scratch slot for the dictionary lookup, overwritten on every GetTimers call.
	/// </summary>
	Vector2 m_TempValue;

	public cTimePerMaterialValue()
	{
		m_Values = new Dictionary<string, Vector2>()
		 { 
		 	{ "jungle_water_surface",    new Vector2(1.0f, 20.0f) },
		 	{ "jungle_water_foam",  new Vector2(1.0f, 20.0f) }, 
			{ "jungle_water_sparkles",      new Vector2(1.0f, 20.0f) }, 
			{ "jungle\u00AD_waterfall_solid",    new Vector2(1.0f, 20.0f) }, 
			{ "jungle_waterfall_alpha",    new Vector2(1.0f, 20.0f) }, 
			{ "base_water",    new Vector2(1.0f, 20.0f) }, 
			{ "base_pipes",    new Vector2(1.0f, 5.0f) }, 
			{ "base_lights",    new Vector2(1.0f, 20.0f) }, 
			{ "base_lavaflow_door",    new Vector2(1.0f, 20.0f) }, 
			{ "base_lavaflow",    new Vector2(1.0f, 20.0f) }, 
			{ "base_lavafloor_d",    new Vector2(1.0f, 20.0f) }, 
			{ "base_lava_edge",    new Vector2(1.0f, 20.0f) }, 
			{ "base_lava",    new Vector2(1.0f, 20.0f) }, 
			{ "base_acid",    new Vector2(1.0f, 20.0f) }, 
			{ "base_33_add",    new Vector2(1.0f, 20.0f) }, 
			{ "snow_bridge_lighteffect",    new Vector2(1.0f, 20.0f) } 
		 };
		 m_TempValue = Vector2.zero;
	}

	public void GetTimers(string name, out float multiplier, out float maxTime)
	{
		// For example, "base_pipes" gives 1 and 5, while an unknown name gives the defaults of 1
		// and 20.
		if(m_Values.TryGetValue(name, out m_TempValue))
		{
			multiplier = m_TempValue.x;
			maxTime = m_TempValue.y;
		}
		else
		{
			multiplier = 1.0f;
			maxTime = 20.0f;
		}
	}
}
