/*
 * Plays screen-covering effects by tweening the "_Coverage" float of this renderer's materials: a
 * blink on material 1, and end-of-game sequences for death, victory, blood and the boss attack.
 * Attack and Blood disable the AI and schedule Die with Invoke. Die covers material 1, then
 * DeathComplete destroys the boss and calls the player controller's Die. Win covers material 0 and
 * loads the next scene half a second later. Start must run first, since it caches the boss
 * transform and main light these sequences use.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;

public class BlinkEffect : MonoBehaviour {

	public PlayerController playerController;
	public Texture DeathTexture;
	public Texture BloodTexture;
	public Texture WinTexture;
	public Renderer DeathRenderer;
	public bool Blinking;
	private SpiralParticleEffect spell;
	private ParticleEmitter rock;

	// Use this for initialization
	void Start () {
		spell = FindObjectOfType<SpiralParticleEffect>();
		rock = FindObjectOfType<ParticleEmitter>();
		boss = FindObjectOfType<BossAnimationController>().transform;
		// The scene needs a BossAnimationController and an object tagged MainLight, or these
		// lookups fail.
		mainLight = GameObject.FindGameObjectWithTag("MainLight").light;
	}
	
	public void SetParticle(ParticleEmitter coveringParticle) {
		rock = coveringParticle;
	}

	Transform boss;
	Light mainLight;

	/// <summary>
	/// The second tween waits one second, the length of the first, so coverage rises from 0 to 1
	/// and falls back over two seconds in all; Blinking stays true until the fall completes.
	/// </summary>
	public void Blink(){
		Blinking = true;

		LeanTween.value(gameObject,0f,1f,1.0f).setOnUpdate((float val)=>{
			renderer.materials[1].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad);
		

		LeanTween.value(gameObject,1f,0f,1.0f).setOnUpdate((float val)=>{
			renderer.materials[1].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad).setDelay(1.0f).setOnComplete(OnBlinkComplete);
	}
	void OnBlinkComplete() {
		Blinking = false;
	}
	


	public void Die(){
	   UnityAnalytics.CustomEvent("Dead", null);
		Singleton<SceneTransitionManager>.Instance.SetCurtainColour(Color.black);

		// Light rises from 0 to 0.5 while material 1 is covered, and DeathComplete fires when the
		// cover tween ends.
		LeanTween.value(gameObject,0f,0.5f,1.0f).setOnUpdate((float val)=>{
			mainLight.intensity = val;
		}).setEase(LeanTweenType.easeOutQuad);
		
		LeanTween.value(gameObject,0f,1f,1.0f).setOnUpdate((float val)=>{
			renderer.materials[1].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad).setOnComplete(DeathComplete);



		if (DeathRenderer != null) {
			DeathRenderer.material.mainTexture = DeathTexture;
		}
	}

	public void Win() {
	   UnityAnalytics.CustomEvent("Win", null);
		Singleton<SceneTransitionManager>.Instance.SetCurtainColour(Color.white);

		// The texture is swapped before the tween, so material 0 fades in showing the win image.
		renderer.materials[0].SetTexture("_DiffuseTex", WinTexture);

		LeanTween.value(gameObject,0f,1f,1.0f).setOnUpdate((float val)=>{
			renderer.materials[0].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad).setOnComplete(OnWinComplete);
	}

	void OnWinComplete(){
		Invoke("OnWinCompleteAction", 0.5f);
	}

	void OnWinCompleteAction(){
		if (Singleton<GameManager>.Instance.CardboardMode) {
			Singleton<GameManager>.Instance.GotoScene(4, 0.0f);
		} else {
			Singleton<GameManager>.Instance.GotoScene(TransitionController.CalculateExitScene(), 0.0f);
		}
	}

	public void Blood(){
		renderer.materials[0].SetTexture("_DiffuseTex", BloodTexture);

		LeanTween.value(gameObject,0f,1f,1.0f).setOnUpdate((float val)=>{
			renderer.materials[0].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad);

		RemoveObjects();


		// Die starts just as the one-second blood cover finishes.
		Invoke("Die", 1f);
	}

	void RemoveObjects(){
		FindObjectOfType<AIManager>().gameObject.SetActive(false);
		FindObjectOfType<AIPath>().enabled = false;
	}


	public void Attack(){					// boss attacks
		Singleton<UIMainGameManager>.Instance.Die();

		UnityAnalytics.CustomEvent("Attacked", null);

		// This starts 1.5 s in. Each update multiplies light intensity by 0.3 rather than setting
		// it, so after three updates it is 0.027 of its earlier value.
		LeanTween.value(gameObject,0f,0.5f,1.0f).setOnUpdate((float val)=>{
			mainLight.intensity *= 0.3f;
			renderer.materials[0].SetFloat("_Coverage", val);
		}).setEase(LeanTweenType.easeOutQuad).setDelay(1.5f);

		LeanTween.value(gameObject,RenderSettings.fogDensity, 1f,0.5f).setOnUpdate((float val)=>{
			RenderSettings.fogDensity = val;
		}).setEase(LeanTweenType.easeOutQuad).setOnComplete(HideGrid);

		RemoveObjects();

		DeathTarget target = FindObjectOfType<DeathTarget>();
		// The bob target is parented to the DeathTarget, and Bob and the CharacterController are
		// disabled. This lets the moveLocal to zero carry it onto that target, turned 180 degrees,
		// between 0.5 and 1.5 s.
		boss.GetComponent<Bob>().target.SetParent(target.transform);
		boss.GetComponent<CharacterController>().enabled= false;
		boss.GetComponent<Bob>().enabled = false;
		LeanTween.moveLocal(boss.GetComponent<Bob>().target.gameObject, Vector3.zero, 1.0f).setDelay(0.5f);
		LeanTween.rotateLocal(boss.GetComponent<Bob>().target.gameObject, new Vector3(0,180,0), 1.0f).setDelay(0.5f);


		Invoke("Die", 2.5f);
	}

	void HideGrid() {
		FindObjectOfType<EnvironmentGrid>().gameObject.SetActive(false);
	}


	void DeathComplete() {
		Destroy(boss.gameObject);
		playerController.Die();
	}
}
