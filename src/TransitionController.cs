/*
 * Shows a timed transition screen and then loads a scene chosen from whether the player just won
 * and whether play started from the editor.
 */
using UnityEngine;

public class TransitionController : MonoBehaviour
{

	public int SchemeID;

	public UILabel countdown;
	public UILabel title;

	public Color32[] TextCol;
	public Color32[] BackgroundCol;

	public Camera cam;
	public Camera cam2;
	// Use this for initialization
	void Start ()
	{
		//disable this if we are NOT in editor mode

		if (!GameManager.Instance.inEditorMode) {
			// Outside editor mode no countdown is shown, and the exit scene loads at once.
			Finish ();
			return;
						}

		title.text = "Remove Headset";
		
		countdown.text = "5";


		// Index 1 after a win and 0 otherwise, so both colour arrays need at least two entries.
		SchemeID = GameManager.Instance.hasJustWon ? 1 : 0;

		cam2.backgroundColor = BackgroundCol [SchemeID];
		cam.backgroundColor = BackgroundCol [SchemeID];
		
		countdown.color = TextCol [SchemeID];
		
		title.color = TextCol [SchemeID];

		InvokeRepeating ("Countdown", 1, 1);


	}

	

	/// <summary>
	/// Ticks once per second from 5: the label reads 4, 3, 2, 1 and 0 over the first five ticks,
	/// and the sixth tick finishes.
	/// </summary>
	void Countdown ()
	{
		int num = int.Parse (countdown.text);

		if (num == 0) {

			Finish ();
						return;
				}
		
		num-= 1;

		countdown.text = num.ToString ();
	}

	void Finish ()
	{
		CancelInvoke ();
		SceneTransitionManager.Instance.LoadScene (CalculateExitScene ());
	}

	public static int CalculateExitScene ()
	{
		// Editor play always returns 1. Outside the editor it returns 5 after a win or 3 after a
		// loss, and clears ShareScoreController.HasIntent in both cases.
		if (GameManager.Instance.hasJustWon == true && GameManager.Instance.inEditorMode == true) {
			return 1;
		}
		
		if (GameManager.Instance.hasJustWon == true && GameManager.Instance.inEditorMode == false) {
			ShareScoreController.HasIntent = false;
			return 5;
		}
		if (GameManager.Instance.hasJustWon == false && GameManager.Instance.inEditorMode == true) {
			return 1;
		}
		if (GameManager.Instance.hasJustWon == false && GameManager.Instance.inEditorMode == false) {
			ShareScoreController.HasIntent = false;
			return 3;
		}
		return 1;
}

}
