/*
 * Blends the scene's ambient light and this object's Light colour between per-environment presets
 * and a menu preset. SwitchLight and SwitchLightForMenu only set a target and reset one shared
 * timer. Update then advances that timer and lerps both colours each frame. Menu entry is checked
 * first, then menu exit, then a plain environment change. Start registers the component with the
 * sections manager. Low quality turns off only the Light, so the ambient colour is still blended.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class cLightAdjustment : MonoBehaviour
{
	/// <summary>
	/// Searched in order by environment, and the first matching entry wins. An environment with no
	/// entry makes the lookup fail, and no colours are applied that frame.
	/// </summary>
	public cLightForScene[] m_LightsPerScene = null;

	private Light m_DirectionalLight = null;

	/// <summary>
	/// A plain environment blend runs while this differs from m_TargetEnvironment. It is set equal
	/// to the target when the blend reaches 1.
	/// </summary>
	private cSectionsManager.eEnvironment m_CurrentEnvironment;
	private cSectionsManager.eEnvironment m_TargetEnvironment;

	/// <summary>
	/// Blend factor from 0 to 1, shared by all three kinds of transition. Each switch call resets
	/// it, so a new switch made mid-blend restarts from its source colours.
	/// </summary>
	private float m_SwitchTimer = 0.0f;
	private bool m_GoingInToMenu = false;
	private bool m_LeavingMenu = false;

	/// <summary>
	/// These four colours are refilled from the lookups every frame before lerping, so they hold no
	/// state between frames.
	/// </summary>
	private Color m_CurrentDirectionalLightColour = Color.white;
	private Color m_CurrentAmbientLightColour = Color.white;

	private Color m_TargetDirectionalLightColour = Color.white;
	private Color m_TargetAmbientLightColour = Color.white;

	public Color m_MenuAmbientLightColour;
	public Color m_MenuDirectionalLight;

	/// <summary>
	/// When true, the environment lookup returns the menu colours instead of the environment's
	/// preset.
	/// </summary>
	public bool m_bCurrentStartingArea = true;
	public bool m_bPreviousStartingArea = true;

	void Start()
	{
		m_DirectionalLight = GetComponent<Light>();
		cGameManager.GetInstance().GetSectionsManager().RegisterLightAdjustment(this);

		if (cGameManager.GetInstance().m_bLowQuality)
		{
			m_DirectionalLight.enabled = false;
		}
	}

	void Update()
	{
		if (m_GoingInToMenu)
		{
			// At 60 fps, deltaTime of about 0.0167 times 2 adds about 0.033 per frame, so a blend
			// takes about 30 frames (0.5 s). Mathf.Min clamps the sum to exactly 1.0, so the
			// equality test below can succeed.
			m_SwitchTimer = Mathf.Min(1.0f, m_SwitchTimer + Time.deltaTime * 2.0f);

			// Entering the menu blends from the current environment's colours, or from the menu
			// colours when it is a starting area.
			if (GetLightsForEnvironment(m_CurrentEnvironment, ref m_CurrentAmbientLightColour, ref m_CurrentDirectionalLightColour, m_bCurrentStartingArea) &&
				GetLightsForMenu(ref m_TargetAmbientLightColour, ref m_TargetDirectionalLightColour))
			{
				RenderSettings.ambientLight = Color.Lerp(m_CurrentAmbientLightColour, m_TargetAmbientLightColour, m_SwitchTimer);
				m_DirectionalLight.color = Color.Lerp(m_CurrentDirectionalLightColour, m_TargetDirectionalLightColour, m_SwitchTimer);
			}

			if (m_SwitchTimer == 1)
			{
				// Only the flag is cleared here. m_CurrentEnvironment is left unchanged.
				m_GoingInToMenu = false;
			}
		}
		else if (m_LeavingMenu)
		{
			// Uses the current starting-area flag for the target, so leaving the menu into a
			// starting area keeps the menu colours.
			m_SwitchTimer = Mathf.Min(1.0f, m_SwitchTimer + Time.deltaTime * 2.0f);

			if (GetLightsForMenu(ref m_CurrentAmbientLightColour, ref m_CurrentDirectionalLightColour) &&
				GetLightsForEnvironment(m_TargetEnvironment, ref m_TargetAmbientLightColour, ref m_TargetDirectionalLightColour, m_bCurrentStartingArea))
			{
				RenderSettings.ambientLight = Color.Lerp(m_CurrentAmbientLightColour, m_TargetAmbientLightColour, m_SwitchTimer);
				m_DirectionalLight.color = Color.Lerp(m_CurrentDirectionalLightColour, m_TargetDirectionalLightColour, m_SwitchTimer);
			}

			if (m_SwitchTimer == 1)
			{
				// The timer stays at 1. If the environment target changed while in the menu, the
				// next frame's environment branch lands straight on the target and then updates
				// m_CurrentEnvironment.
				m_LeavingMenu = false;
			}
		}
		else if (m_CurrentEnvironment != m_TargetEnvironment)
		{
			m_SwitchTimer = Mathf.Min(1.0f, m_SwitchTimer + Time.deltaTime * 2.0f);

			// The source uses the previous starting-area flag, so a blend out of a starting area
			// begins from the menu colours.
			if (GetLightsForEnvironment(m_CurrentEnvironment, ref m_CurrentAmbientLightColour, ref m_CurrentDirectionalLightColour, m_bPreviousStartingArea) &&
				GetLightsForEnvironment(m_TargetEnvironment, ref m_TargetAmbientLightColour, ref m_TargetDirectionalLightColour, m_bCurrentStartingArea))
			{
				RenderSettings.ambientLight = Color.Lerp(m_CurrentAmbientLightColour, m_TargetAmbientLightColour, m_SwitchTimer);
				m_DirectionalLight.color = Color.Lerp(m_CurrentDirectionalLightColour, m_TargetDirectionalLightColour, m_SwitchTimer);
			}

			if (m_SwitchTimer == 1)
			{
				// Ends the blend. After this, Update does nothing until a new target or menu
				// switch arrives.
				m_CurrentEnvironment = m_TargetEnvironment;
			}
		}
	}

	/// <summary>
	/// Shifts the current starting-area flag into the previous one before storing the new flag. A
	/// target equal to m_CurrentEnvironment starts no environment blend. bInstant sets the timer to
	/// 1, so the next Update applies the target fully and finishes at once.
	/// </summary>
	public void SwitchLight(cSectionsManager.eEnvironment newEnvironment, bool bStartingArea, bool bInstant = false)
	{
		m_TargetEnvironment = newEnvironment;

		m_bPreviousStartingArea = m_bCurrentStartingArea;
		m_bCurrentStartingArea = bStartingArea;

		if (bInstant)
		{
			m_SwitchTimer = 1.0f;
		}
		else
		{
			m_SwitchTimer = 0.0f;
		}
	}

	/// <summary>
	/// A repeat call in the same direction is ignored while that transition is running, so it does
	/// not restart the timer. The opposite flag is not cleared, and because entry is checked first
	/// in Update, an exit waits until the entry finishes.
	/// </summary>
	public void SwitchLightForMenu(bool bGoingInToMenu, bool bInstant = false)
	{
		if (bGoingInToMenu)
		{
			if (!m_GoingInToMenu)
			{
				m_GoingInToMenu = true;

				if (bInstant)
				{
					m_SwitchTimer = 1.0f;
				}
				else
				{
					m_SwitchTimer = 0.0f;
				}
			}
		}
		else
		{
			if (!m_LeavingMenu)
			{
				m_LeavingMenu = true;

				if (bInstant)
				{
					m_SwitchTimer = 1.0f;
				}
				else
				{
					m_SwitchTimer = 0.0f;
				}
			}
		}
	}

	/// <summary>
	/// Returns false only for a non-starting area with no matching entry, and in that case ambient
	/// and directional are left as they were. For a starting area it returns the menu colours
	/// whatever env is.
	/// </summary>
	private bool GetLightsForEnvironment(cSectionsManager.eEnvironment env, ref Color ambient, ref Color directional, bool bStartingArea)
	{
		bool bFound = false;

		if (!bStartingArea)
		{
			for (int i = 0; i < m_LightsPerScene.Length; i++)
			{
				if (m_LightsPerScene[i].m_Environment == env)
				{
					ambient = m_LightsPerScene[i].m_AmbientLightColour;
					directional = m_LightsPerScene[i].m_DirectionalLight;

					bFound = true;
					break;
				}
			}
		}
		else
		{
			GetLightsForMenu(ref ambient, ref directional);
			bFound = true;
		}

		return bFound;
	}

	/// <summary>
	/// Always returns true. The bool return lets it sit in the &amp;&amp; conditions alongside
	/// GetLightsForEnvironment.
	/// </summary>
	private bool GetLightsForMenu(ref Color ambient, ref Color directional)
	{
		ambient = m_MenuAmbientLightColour;
		directional = m_MenuDirectionalLight;
		return true;
	}
}

/// <summary>
/// Serializable so the preset array can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class cLightForScene
{
	public cSectionsManager.eEnvironment	m_Environment;
	public Color							m_AmbientLightColour;
	public Color							m_DirectionalLight;
}
