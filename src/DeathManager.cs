/*
 * Handles the player's deaths by trap and the win. Each death does nothing once the player is
 * dead, and otherwise shows the blood effect.
 */
using UnityEngine;

public class DeathManager : Singleton<DeathManager>
{
	[SerializeField] private PlayerController m_playerController;
	private bool HasWon;



	public void DeathBySpikes()
	{
		if (m_playerController.IsDead)
			return;

		FindObjectOfType<BlinkEffect>().Blood();
	}

    public void DeathByFireball()
    {
        if (m_playerController.IsDead)
            return;

        FindObjectOfType<BlinkEffect>().Blood();

        SFX.I.Play2DFrom(SFX.I.FireballHit, 1f);
    }

    public void DeathByTrapDoor(Transform target)
    {
        if (m_playerController.IsDead)
            return;

        LeanTween.move(m_playerController.gameObject, target.position, 1.0f).setEase(LeanTweenType.easeOutBounce);
        FindObjectOfType<BlinkEffect>().Blood();
    }
    

	public void DeathByPendulum()
	{
		if (m_playerController.IsDead)
			return;

		FindObjectOfType<BlinkEffect>().Blood();
	}

	public void Win(Transform target)
	{
		if (m_playerController.IsDead)
			return;
		// HasWon makes the win run only once.
		if (HasWon)
			return;
        GameManager.Instance.hasJustWon = true;
		HasWon = true;
		LeanTween.move(m_playerController.gameObject, target.position, 1.0f).setEase(LeanTweenType.easeInOutQuad);

		// The one-second delay matches the length of the move tween.
		Invoke("WinSound", 1f);

		FindObjectOfType<BlinkEffect>().Win();
	}

	private void WinSound()
	{
		GameManager.Instance.gameObject.audio.Play();
	}
}
