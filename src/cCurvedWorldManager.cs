/*
 * Drives the CurvedWorld global bend and fog values. GenerateNewCurve or ResetForBase choose a
 * bend target and restart m_fTimer, and Update blends from the start bend to that target at a rate
 * scaled by runner speed. ChangeFogSettings chooses a target fog entry, and Update blends colour,
 * start, end and density into it using m_fFogChangeTimer. MoveFogBack shares that timer to ease
 * the fog end out to 500, and that back-out takes priority over the environment blend. Awake
 * builds a working copy of the fog table so that the source entries stay available as restore
 * values.
 */
using UnityEngine;
using System;
using VacuumShaders.CurvedWorld;

public class cCurvedWorldManager : MonoBehaviour
{
	/// <summary>
	/// One fog setup, found by its m_Environment in ChangeFogSettings.
	/// </summary>
	[Serializable]
	public class cFogForScene
	{
		public cSectionsManager.eEnvironment				m_Environment;
		public Color 										m_FogColour							= Color.white;
		public float										m_FogStart							= 50.0f;
		public float										m_FogEnd							= 150.0f;
		
		[Range( 0.0f, 1.0f)]
		public float										m_FogDensity						= 1.0f;
	}
	
	//public variable(s)
	public float										m_BendStartX						= 0.0f;
	public float										m_BendStartY						= 0.0f;
	
	public float										m_BendTargetX						= -4.0f;
	public float										m_BendTargetY						= -4.0f;
	
	/// <summary>
	/// Source values, changed only by Awake on a low section limit; used to restore fog end values.
	/// </summary>
	public cFogForScene[]								m_FogPerEnvironment;
	/// <summary>
	/// Working copy that UpdateFog reads; MoveFogBack raises its fog end to 500.
	/// </summary>
	public cFogForScene[]								m_FogPerEnvironmentInstance;
	
	/// <summary>
	/// Indexes into the fog arrays, not environment values; the two differ only while a blend is
	/// running.
	/// </summary>
	public int											m_CurrentFogEnvironment				= 0;
	public int											m_TargetFogEnvironment				= 0;
	
	/// <summary>
	/// Runs from 0 to 1 and is shared by the environment blend and the back-out.
	/// </summary>
	public float										m_fFogChangeTimer					= 0.0f;
	
	public bool											m_bBackOutFog						= false;
	
	
	//private variable(s)
	private float										m_fTimer							= 0;
	
	//one entry per environment:
	// x = furthest negative y bend
	// y = furthest positive y bend
	// z = furthest x bend, either way
	private Vector3[]									m_BendPerEnvironment = new Vector3[]	{	new Vector3( -2.5f, 3.0f, 4.0f),
																							new Vector3( -2.0f, 2.0f, 3.0f),
																							new Vector3( -3.0f, 2.0f, 2.0f),
																							new Vector3( -0.5f, 0.5f, 2.0f)
																						};
																						
																						
	/// <summary>
	/// Set when the scene allows fewer than five sections; it makes MoveFogBack do nothing.
	/// </summary>
	private bool										m_bCrapQuality						= false;
																						
	
	//awake
	void Awake()
	{
		//if hardware crap, reduce fog distance
		if(cGameManager.GetInstance().MAX_NUMBER_OF_SECTIONS_ON_SCENE < 5)
		{
			// Every source entry gets start 25, end 50 and density 1 before the copy below, so the
			// working copy starts from these values too.
			m_bCrapQuality				= true;
			
			for(int i = 0; i < m_FogPerEnvironment.Length; i++)
			{
				m_FogPerEnvironment[i].m_FogStart			= 25.0f;
				m_FogPerEnvironment[i].m_FogEnd				= 50.0f;
				m_FogPerEnvironment[i].m_FogDensity			= 1.0f;
			}
		}
		
		
		//generate the environment fog copy for editing ... dont want the source changed
		m_FogPerEnvironmentInstance			= new cFogForScene[m_FogPerEnvironment.Length];
		
		// cFogForScene is a class, so each entry is built anew; copying the references would let
		// edits to the working copy change the source.
		for(int i = 0; i < m_FogPerEnvironment.Length; i++)
		{
			m_FogPerEnvironmentInstance[i]			= new cFogForScene();
			m_FogPerEnvironmentInstance[i].m_Environment		= m_FogPerEnvironment[i].m_Environment;
			m_FogPerEnvironmentInstance[i].m_FogColour		= m_FogPerEnvironment[i].m_FogColour;
			m_FogPerEnvironmentInstance[i].m_FogDensity		= m_FogPerEnvironment[i].m_FogDensity;
			m_FogPerEnvironmentInstance[i].m_FogEnd			= m_FogPerEnvironment[i].m_FogEnd;
			m_FogPerEnvironmentInstance[i].m_FogStart		= m_FogPerEnvironment[i].m_FogStart;
		}
	}
	
	
	//Update is called once per frame
	void Update ()
	{
		// m_fTimer is capped at exactly 1.0 by Mathf.Min, so the curve stops updating once the
		// blend is done.
		if(m_fTimer != 1.0f)
		{
			// At full speed the timer gains 2 per second and finishes in 0.5 s; at half speed it
			// takes 1 s, and at speed 0 it does not move.
			m_fTimer				= Mathf.Min(1.0f, m_fTimer + Time.deltaTime * 2.0f * (cGameManager.GetInstance().m_fCurrentRunnerSpeed / cTweakables.GetMaximumSpeed()));
		
			UpdateCurve();
		}
		
		// The back-out moves only the fog end, from the source value to the working value of 500,
		// over one second; the environment blend waits until it ends.
		if(m_bBackOutFog == true)
		{
			m_fFogChangeTimer		= Mathf.Min(1.0f, m_fFogChangeTimer + Time.deltaTime);
			
			CurvedWorld_GlobalController.get._V_CW_Fog_End_GLOBAL			= Mathf.Lerp(m_FogPerEnvironment[m_CurrentFogEnvironment].m_FogEnd, m_FogPerEnvironmentInstance[m_CurrentFogEnvironment].m_FogEnd, m_fFogChangeTimer);
			
			
			if(m_fFogChangeTimer == 1.0f)
				m_bBackOutFog		= false;
		}
		else if(m_CurrentFogEnvironment != m_TargetFogEnvironment)
		{
			// A rate of 0.4 per second makes the environment blend last 2.5 seconds.
			m_fFogChangeTimer		= Mathf.Min(1.0f, m_fFogChangeTimer + Time.deltaTime * 0.4f);

			UpdateFog();
			
			if(m_fFogChangeTimer == 1.0f)
			{
				// Puts the old entry's fog end back to its source value, so a 500 left by
				// MoveFogBack does not carry over to its next use.
				m_FogPerEnvironmentInstance[m_CurrentFogEnvironment].m_FogEnd			= m_FogPerEnvironment[m_CurrentFogEnvironment].m_FogEnd;
				m_FogPerEnvironmentInstance[m_CurrentFogEnvironment].m_FogEnd			= m_FogPerEnvironment[m_CurrentFogEnvironment].m_FogEnd;
				
				m_CurrentFogEnvironment			= m_TargetFogEnvironment;
			}
		}
	}
	
	
	//update curve
	void UpdateCurve()
	{
		// Blends from the start values captured in GenerateNewCurve toward the target.
		CurvedWorld_GlobalController.get._V_CW_X_Bend_Size_GLOBAL			= Mathf.Lerp(m_BendStartX, m_BendTargetX, m_fTimer);
		CurvedWorld_GlobalController.get._V_CW_Y_Bend_Size_GLOBAL			= Mathf.Lerp(m_BendStartY, m_BendTargetY, m_fTimer);
	}
	
	
	//update fog
	void UpdateFog()
	{
		// Blends between two working entries; at a timer of 1 the result equals the target entry.
		CurvedWorld_GlobalController.get._V_CW_Fog_Color_GLOBAL			= Color.Lerp(m_FogPerEnvironmentInstance[m_CurrentFogEnvironment].m_FogColour, m_FogPerEnvironmentInstance[m_TargetFogEnvironment].m_FogColour, m_fFogChangeTimer);
		
		CurvedWorld_GlobalController.get._V_CW_Fog_Start_GLOBAL			= Mathf.Lerp(m_FogPerEnvironmentInstance[m_CurrentFogEnvironment].m_FogStart, m_FogPerEnvironmentInstance[m_TargetFogEnvironment].m_FogStart, m_fFogChangeTimer);
		CurvedWorld_GlobalController.get._V_CW_Fog_End_GLOBAL				= Mathf.Lerp(m_FogPerEnvironmentInstance[m_CurrentFogEnvironment].m_FogEnd, m_FogPerEnvironmentInstance[m_TargetFogEnvironment].m_FogEnd, m_fFogChangeTimer);
		CurvedWorld_GlobalController.get._V_CW_Fog_Density_GLOBAL			= Mathf.Lerp(m_FogPerEnvironmentInstance[m_CurrentFogEnvironment].m_FogDensity, m_FogPerEnvironmentInstance[m_TargetFogEnvironment].m_FogDensity, m_fFogChangeTimer);
	}
	
	
	//generate new curve
	public void GenerateNewCurve(cSection.eSectionDirection type, bool bInstant = false)
	{
		//no main section, just reset the fog end
		if(cGameManager.GetInstance().GetSectionsManager().m_MainSection == null)
		{
			// With no main section, only the fog end values are restored and the bend is left
			// unchanged.
			for(int i = 0; i < m_FogPerEnvironment.Length; i++)
			{
				m_FogPerEnvironmentInstance[i].m_FogEnd			= m_FogPerEnvironment[i].m_FogEnd;
			}
			return;
		}
		
		// Starting from the bend currently applied keeps the new blend from jumping.
		m_BendStartX			= CurvedWorld_GlobalController.get._V_CW_X_Bend_Size_GLOBAL;
		m_BendStartY			= CurvedWorld_GlobalController.get._V_CW_Y_Bend_Size_GLOBAL;
		
		
		// The integer Range excludes its upper bound, so this gives 0 or 1.
		int iSide				= UnityEngine.Random.Range(0, 2);
	
		// The environment's enum value indexes m_BendPerEnvironment, which has four entries; for
		// index 1, X lands in 0.2..3.0 or -0.2..-3.0.
		int iEnvironment			= (int)cGameManager.GetInstance().GetSectionsManager().m_MainSection.m_EnvironmentType;
	
		if(iSide == 0)
			m_BendTargetX		= UnityEngine.Random.Range(0.2f, m_BendPerEnvironment[iEnvironment].z);
		else
			m_BendTargetX		= UnityEngine.Random.Range(-0.2f, -m_BendPerEnvironment[iEnvironment].z);
		
		// Section direction forces the Y side: right gives 0.2..y and left gives -0.2..x; for
		// example, index 0 left gives -0.2..-2.5.
		switch(type)
		{
			case cSection.eSectionDirection.DIRECTION_RIGHT : iSide			= 0; break;
			case cSection.eSectionDirection.DIRECTION_LEFT : iSide			= 1; break;
			default :	iSide			= UnityEngine.Random.Range(0, 2); break;
		}
		
		if(iSide == 0)
			m_BendTargetY		= UnityEngine.Random.Range(0.2f, m_BendPerEnvironment[iEnvironment].y);
		else
			m_BendTargetY		= UnityEngine.Random.Range(-0.2f, m_BendPerEnvironment[iEnvironment].x);
			
		
		//no bend during the tutorial
		if(cGameManager.GetInstance().m_TutorialManager.m_bTutorialEnabled)
		{
			// Both targets are forced to zero during the tutorial, whatever was drawn above.
			m_BendTargetX	= 0.0f;
			m_BendTargetY	= 0.0f;
		}
		
		
		// Restarting the timer makes Update animate toward the new target.
		m_fTimer				= 0.0f;
		
		//instant first section
		if(bInstant == true)
		{
			// Setting the timer to 1 applies the target at once, and Update then skips the curve.
			m_fTimer			= 1.0f;
			
			UpdateCurve();
		}
	}

	
	//change fog settings
	public void ChangeFogSettings(cSectionsManager.eEnvironment env, bool bInstant = false)
	{
		// Cancels any back-out so that the environment blend can run.
		m_bBackOutFog	= false;
		
		//mark changes
		for(int i = 0; i < m_FogPerEnvironmentInstance.Length; i++)
		{
			// The first matching entry wins; if none matches, the targets stay unchanged.
			if(m_FogPerEnvironmentInstance[i].m_Environment == env)
			{
				m_TargetFogEnvironment					= i;
				
				//if new, do not fade the fog
				if(bInstant == true)
				{
					// A timer of 1 makes UpdateFog apply the target fully, and marking it current
					// stops Update from blending.
					m_fFogChangeTimer						= 1.0f;
					UpdateFog();
					
					m_CurrentFogEnvironment					= m_TargetFogEnvironment;
				}
				else
				{
					// Update then advances the blend at 0.4 per second.
					m_fFogChangeTimer						= 0.0f;
				}
					
				break;
			}
		}
	}
	
	
	//reset for base
	public void ResetForBase(bool bInstant = false)
	{
		//mark changes
		m_BendTargetX	= 0.0f;
		// Aims for a flat world; Update blends toward it unless it is applied instantly.
		m_BendTargetY	= 0.0f;
		
		m_fTimer		= 0.0f;
		
		//instant first section
		if(bInstant == true)
		{
			m_fTimer		= 1.0f;
			
			UpdateCurve();
		}
	}

	
	//move fog back
	public void MoveFogBack()
	{
		// Does nothing on the low section setup.
		if(m_bCrapQuality == true)
			return;
		
		m_bBackOutFog						= true;
		m_fFogChangeTimer					= 0.0f;
		// Stays at 500 until the next environment blend or GenerateNewCurve without a main section
		// restores it.
		m_FogPerEnvironmentInstance[m_CurrentFogEnvironment].m_FogEnd		= 500.0f;
	}
}
