/*
 * Pre-builds a fixed number of dots of each type at Awake and hands them out in order. Each type
 * has its own list and cursor. GetDot advances the cursor for the requested type. Reset rewinds
 * all three cursors, returns every dot to a non-start state and parks it at the pool position, so
 * the same dots are reused each round.
 */
using UnityEngine;
using System.Collections;

public class DotPoolController : MonoBehaviour {
	public GameObject dotPrefab;
	public int numStandardDots;
    public int numDoubleDots;
    public int numPortalDots;
	
	private ArrayList standardDots;
    private ArrayList doubleDots;
    private ArrayList portalDots;
	
	/// <summary>
	/// Each cursor is the index of the next dot of that type to hand out. It only grows until
	/// Reset.
	/// </summary>
	private short curStandardDot;
    private short curDoubleDot;
    private short curPortalDot;
	
    /// <summary>
    /// Every dot is created here and moved back here on Reset.
    /// </summary>
    Vector3 poolPosition = new Vector3 (-40, -40, 0);

	/// <summary>
	/// Returns null for an unknown type or when that type's pool has no dots left.
	/// </summary>
	public DotController GetDot(DotType dotType) {
        DotController dot;
        switch (dotType)
        {
            case DotType.Normal :
                    dot = this.GetDotController(ref this.curStandardDot, this.standardDots);
                break;
            case DotType.MultipleHit :
                    dot = this.GetDotController(ref this.curDoubleDot, this.doubleDots);
                break;
            case DotType.Portal :
                    dot = this.GetDotController(ref this.curPortalDot, this.portalDots);
                break;
            default :
                    dot = null;
                break;
        }

        return dot;
	}
	
	public void Reset() {
		// Rewinding first and then resetting every dot means each dot handed out in the new round
		// has been reset, including any start dot from the last round.
		curStandardDot = curDoubleDot = curPortalDot = 0;
		ResetDotControllers(standardDots);
        ResetDotControllers(doubleDots);
		ResetDotControllers(portalDots);
	}

    private void Awake()
    {
        this.standardDots = CreateDotArray(numStandardDots, DotType.Normal);
        this.doubleDots = CreateDotArray(numDoubleDots, DotType.MultipleHit);
        this.portalDots = CreateDotArray(numPortalDots, DotType.Portal);
    }

	private ArrayList CreateDotArray(int numOfDots, DotType dotType)
	{
		ArrayList dots = new ArrayList();
		for(int i = 0; i < numOfDots; i++)
		{
			GameObject newDotGO = Instantiate(dotPrefab, poolPosition, Quaternion.identity) as GameObject;
			newDotGO.transform.parent = this.transform;
			DotController newDotController = newDotGO.GetComponent<DotController>();
            // Init gives each dot its cannon before any Reset call reaches it.
            newDotController.Init(dotType);
			dots.Add(newDotController);
		}
        return dots;
	}

    /// <summary>
    /// The cursor is passed by ref so the field for the requested type is advanced. For example,
    /// with numDoubleDots = 2, the third MultipleHit request logs an error and returns null.
    /// </summary>
    private DotController GetDotController(ref short dotNumber, ArrayList dotArray)
	{
		if(dotNumber >= dotArray.Count) {
			Debug.LogError("Could not return dot. Array out of...");
			return null;
		}
		DotController rDotController = dotArray[dotNumber] as DotController;
		dotNumber++;
		return rDotController;
	}
	
	private void ResetDotControllers(ArrayList dotControllerArray)
	{
		foreach(DotController dotController in dotControllerArray)
		{
			// Passes false so no dot stays a start dot or connects itself.
			dotController.Reset(false);
			dotController.transform.position = poolPosition;
		}
	}
}
