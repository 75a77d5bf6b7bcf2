using UnityEngine;

/// <summary>
/// Base of a game's rate-me rules; cRateMeManager, on the same GameObject, asks them when to prompt.
/// </summary>
public abstract class cRateMeRules : MonoBehaviour
{
	public abstract void SetupRules();
	public abstract void OnVersionUpgraded();
	public abstract bool PassRulesForFirstRequest();
	public abstract bool PassRulesForNewVersionRequest();
	public abstract bool PassRulesForReRequest();
}
