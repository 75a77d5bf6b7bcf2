using UnityEngine;

/// <summary>
/// Drives the animator of the character shown in the menus: idle on start and two fidgets.
/// </summary>
public class CharacterSelectAnimationController : MonoBehaviour
{
	private Animator m_CharacterAnimator = null;

	private int m_ID_TriggerFidget1 = 0;
	private int m_ID_TriggerFidget2 = 0;

	public void AssignAnimationController(Animator animator)
	{
		m_CharacterAnimator = animator;
		m_ID_TriggerFidget1 = Animator.StringToHash("TriggerFidget1");
		m_ID_TriggerFidget2 = Animator.StringToHash("TriggerFidget2");
	}

	public void StartCharacter()
	{
		m_CharacterAnimator.Play("Idle", 0, 0.0f);
	}

	public bool IsUnloadRunner()
	{
		if (m_CharacterAnimator == null)
			return false;
		return m_CharacterAnimator.GetCurrentAnimatorStateInfo(0).IsName("Unload Runner");
	}

	public void Fidget(bool firstVariant)
	{
		if (m_CharacterAnimator != null)
			m_CharacterAnimator.SetTrigger(firstVariant ? m_ID_TriggerFidget1 : m_ID_TriggerFidget2);
	}
}
