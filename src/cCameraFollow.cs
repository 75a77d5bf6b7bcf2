using UnityEngine;

/// <summary>
/// On the camera rig: keeps it on the runner, turning with it, and times the end of an airdrop
/// landing, over which cGameManager.GetRunnerSpeed slows the runner down.
/// </summary>
public class cCameraFollow : MonoBehaviour
{
	private const float AIRDROP_END_TIME		= 2.0f;

	public float		m_fTurnSpeed			= 5.0f;
	public float		m_fAirDropEndTimer		= 0.0f;

	void LateUpdate()
	{
		cGameManager gameManager = cGameManager.GetInstance();

		if (gameManager.m_bEndAirDrop && !gameManager.IsGamePaused())
		{
			m_fAirDropEndTimer += Time.deltaTime;
			if (m_fAirDropEndTimer >= AIRDROP_END_TIME)
			{
				m_fAirDropEndTimer = 0.0f;
				gameManager.FinishAirDrop();
			}
		}

		Follow(Time.deltaTime * m_fTurnSpeed);
	}

	private void Follow(float fTurnBlend)
	{
		Transform runner = cGameManager.GetInstance().GetCharacterController().selfTransform;
		transform.position = runner.position;
		transform.rotation = Quaternion.Slerp(transform.rotation, runner.rotation, fTurnBlend);
	}

	public void UpdatePosition()
	{
		Follow(1.0f);
	}

	public void ResetGame()
	{
		m_fAirDropEndTimer = 0.0f;
		UpdatePosition();
	}
}
