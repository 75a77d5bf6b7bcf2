using UnityEngine;

// The drone model's animator; cDrone fires its moves and cAnimationController leans it into turns.
public class cDroneAnimations : MonoBehaviour
{
	public Animator m_Animator;

	private static readonly int m_ID_fTurnDirection = Animator.StringToHash("fTurnDirection");

	public void SetTurnFloat(float fTurnDirection)
	{
		m_Animator.SetFloat(m_ID_fTurnDirection, fTurnDirection);
	}
}
