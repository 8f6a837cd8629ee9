/*
 * On the first mouse click, fades the tooltip texture and then its background, and destroys the
 * object afterwards.
 */
using UnityEngine;

public class TooltipController : MonoBehaviour {

	public UITexture tex;
	public UISprite bg;
	private bool faded = false;

	void Update()
	{
		// Set before the tweens start, so later clicks don't start them again.
		if (faded) return;
		if (Input.GetMouseButtonDown(0))
		{
			faded = true;
			LeanTween.value(gameObject, 1.0f, 0.0f, 0.25f)
                .setOnUpdate((value) => {tex.alpha = value;})
                .setEase(LeanTweenType.easeOutQuad);
			// The half-second delay lets the texture's quarter-second fade finish first.
			LeanTween.value(gameObject, 1.0f, 0.0f, 0.25f).setOnUpdate(
                (float value) => {bg.alpha = value;})
                .setEase(LeanTweenType.easeOutQuad)
                .setDelay(0.5f)
                .setOnComplete(Kill);
		}
	}

	void Kill()
	{
		Destroy(gameObject);
	}

}
