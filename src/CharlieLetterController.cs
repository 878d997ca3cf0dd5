using UnityEngine;

/// <summary>
/// One letter of CHARLIE on the board, shown by the TextMesh on the same object. The performer's
/// hit hands it to the CharlieLetterManager.
/// </summary>
public class CharlieLetterController : MonoBehaviour {
	private CharlieLetterManager charlieLetterManager;
	
	public void HitPointElement() {
		charlieLetterManager.CollectLetter(this);
	}
	
	void Awake () {
		charlieLetterManager = FindObjectOfType(typeof(CharlieLetterManager)) as CharlieLetterManager;
	}
}
