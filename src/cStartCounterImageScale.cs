using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One image of the 3-2-1-GO counter: FadeIn shrinks it from m_fStartScale to full size while
/// it fades in, and it switches itself off after m_fShowTime. Unscaled time, as the counter runs
/// while the game is paused.
/// </summary>
[RequireComponent(typeof(Image))]
public class cStartCounterImageScale : MonoBehaviour
{
	public float m_fStartScale = 2.0f;
	public float m_fFadeTime = 0.2f;
	public float m_fShowTime = 0.4f;

	private Image m_Image;
	private float m_fTimer;

	private void Awake()
	{
		m_Image = GetComponent<Image>();
	}

	public void FadeIn()
	{
		m_fTimer = 0.0f;
		Animate();
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}

	private void Update()
	{
		m_fTimer += Time.unscaledDeltaTime;
		Animate();
	}

	private void Animate()
	{
		float t = Mathf.Clamp01(m_fTimer / m_fFadeTime);
		float scale = Mathf.Lerp(m_fStartScale, 1.0f, t);
		transform.localScale = new Vector3(scale, scale, scale);

		Color colour = m_Image.color;
		colour.a = t;
		m_Image.color = colour;

		if (m_fTimer >= m_fShowTime)
		{
			Disable();
		}
	}
}
