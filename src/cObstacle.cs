/*
 * Marks an obstacle object with a type set in the Inspector. The types are grouped by the move
 * needed (jump, slide or pass) and by environment.
 */
using UnityEngine;

public class cObstacle : MonoBehaviour 
{	
	public enum eObstacleType
	{
		/// <summary>
		/// The first value, so a component with no type assigned reads NOT_SET.
		/// </summary>
		NOT_SET,
		
		JUMP_JUNGLE_BARREL,
		JUMP_JUNGLE_WOODEN_BARRIER,

		JUMP_BASE_LASER,
		JUMP_BASE_DANGER_BARRIER,

		JUMP_TOWN_ROADBLOCK,
		JUMP_TOWN_METAL_BARRIER,

		JUMP_SNOW_FENCE,
		JUMP_SNOW_DANGER_BARRIER,

		SLIDE_JUNGLE_TREE,
		SLIDE_JUNGLE_WOODEN_BARRIER,

		SLIDE_BASE_DOOR,
		SLIDE_BASE_DANGER_BARRIER,

		SLIDE_TOWN_TRUCK,
		SLIDE_TOWN_METAL_BARRIER,

		SLIDE_SNOW_CABLECAR,
		SLIDE_SNOW_DANGER_BARRIER,

		PASS_LAVA,
		PASS_BOULDERS
	}
	
	public eObstacleType m_Type;
}
