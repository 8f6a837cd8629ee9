/*
 * Starts the boss Animator on "Move", then polls the AI manager each frame. On the first frame
 * CanAttack is true, it triggers "Attack", gives every child renderer AttackShader, starts
 * BlinkEffect.Attack and hides the shadow. The Attacking flag keeps this from happening more than
 * once.
 */
using UnityEngine;

public class BossAnimationController : MonoBehaviour {

	Animator animator;
	AIManager ai;
	public Shader AttackShader;
	public GameObject Shadow;

	// Use this for initialization
	void Start () {
		Attacking = false;
		ai = Singleton<AIManager>.Instance;
		animator = GetComponentInChildren<Animator>();
		animator.SetTrigger("Move");
		blinkEffect = FindObjectOfType<BlinkEffect>();
	}

	void SwitchShaders() {
		Debug.Log("SwitchShaders");
		Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer render in renders) {
			render.material.shader = AttackShader;
		}
	}
	BlinkEffect blinkEffect;
	bool Attacking;
	// Update is called once per frame
	void Update () {
		if (Attacking == false && ai.CanAttack) {
			Attacking = true;
			animator.SetTrigger("Attack");
			SwitchShaders();
			blinkEffect.Attack();
			Shadow.SetActive(false);
		
			return;
		}

		if (Attacking) {
			return;
		}
	}
}
