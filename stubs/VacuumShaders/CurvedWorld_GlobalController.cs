// Stand-in for the Curved World shader asset's global controller: it only holds the bend and fog values the scripts set.
using UnityEngine;

namespace VacuumShaders.CurvedWorld
{
	public class CurvedWorld_GlobalController
	{
		public static readonly CurvedWorld_GlobalController get = new CurvedWorld_GlobalController();

		public float _V_CW_X_Bend_Size_GLOBAL;
		public float _V_CW_Y_Bend_Size_GLOBAL;
		public float _V_CW_Fog_Start_GLOBAL;
		public float _V_CW_Fog_End_GLOBAL;
		public float _V_CW_Fog_Density_GLOBAL;
		public Color _V_CW_Fog_Color_GLOBAL;
	}
}
