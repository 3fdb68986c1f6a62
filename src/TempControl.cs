/*
 * Hides the spin, add-monster and remove-monster buttons when the scene starts.
 */
using UnityEngine;

public class TempControl : MonoBehaviour {
	public GameObject spinButton;
	public GameObject addMonsterButton;
	public GameObject removeMonsterButton;
	
	void Start ()
	{
		spinButton.SetActive(false);
		addMonsterButton.SetActive(false);
		removeMonsterButton.SetActive(false);
	}
}
