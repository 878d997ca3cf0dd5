/*
 * Manages one puzzle dot and the cannon mounted on it, and tracks how often the dot can still be
 * connected. Init picks the cannon prefab and the number of connects for the dot type. Reset then
 * puts the dot back into play. When a line reaches the dot, Connect counts the connect down,
 * registers the dot with PuzzleManager, queues the cannon's receive move and may start a portal
 * jump or flag a dead end. When the line leaves, Lock queues the shot to the next dot. The dot's
 * GameObject layer is switched between "Dot" and "Obstacle", so the dot is either a target for the
 * dot raycasts or an obstacle in them.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// As used here, Active marks the dot a new line may start from, Open a dot that can still be
/// connected, and Locked a dot with no connects left that has been shot from.
/// </summary>
public enum DotState {
    Active,
    Open,
    Locked,
    Obstructed
}

/// <summary>
/// Normal and Portal dots take one connect and MultipleHit takes two, as set in Init.
/// </summary>
public enum DotType {
    Normal,
    MultipleHit,
    Portal
}

public class DotController : MonoBehaviour {

	public GameObject CannonTimerPrefab;
	public GameObject StandardCannonPrefab;
	public GameObject DoubleCannonPrefab;
    public GameObject PortalCannonPrefab;
	
    /// <summary>
    /// Created by Init. Reset, Connect and Lock all call it, so Init must run before any of them.
    /// </summary>
    private CannonController cannonController;
	private CannonTimerController cannonTimerController;
    private PortalShootLineController portalShootLineController;
    private PuzzleManager puzzleManager;
    private ActivateRing activateRing;

    public DotState dotState;
    public short dotID;
    private bool isStartDot, isEndDot;
    private bool isDeadEnd;

    private bool hasPointElement;

    private DotType dotType;
    /// <summary>
    /// timesToConnect is the per-round total that Reset restores. connectsLeft counts down in
    /// Connect and decides between Active/Open in Connect and Locked/Open in Lock.
    /// </summary>
    private short timesToConnect = 1;
    private short connectsLeft;
	
	public CannonController GetCannonController {
		get {
			return cannonController;
		}
	}
	
	public bool IsActive {
		get {
            return (dotState == DotState.Active);
		}
	}
    /// <summary>
    /// True for Active as well as Open, so LineManager.IsStuck also counts the dot a line currently
    /// sits on as reachable.
    /// </summary>
    public bool IsOpen {
        get {
            return ((dotState == DotState.Open) || dotState == DotState.Active);
        }
    }
    public bool IsStartDot
    {
        get
        {
            return isStartDot;
        }
    }
    public bool IsEndDot
    {
        get
        {
            return isEndDot;
        }
    }
    public bool IsDeadEnd
    {
        get
        {
            return isDeadEnd;
        }
    }
    public bool HasPointElement {
        get {
            return hasPointElement;
        }
        set {
            hasPointElement = value;
        }
    }


	/// <summary>
	/// Looks up shared scene objects once. They are assumed to exist, since Connect calls them
	/// without a null check.
	/// </summary>
	void Awake () {
        puzzleManager = (PuzzleManager)FindObjectOfType(typeof(PuzzleManager));
        portalShootLineController = (PortalShootLineController)FindObjectOfType(typeof(PortalShootLineController));
        activateRing = (ActivateRing)FindObjectOfType(typeof(ActivateRing));
	}

	/// <summary>
	/// Keeps whatever start flag the dot already has.
	/// </summary>
	public void Reset() {
		Reset(isStartDot);
	}
	public void Reset(bool isStartDot) {
		this.isStartDot = isStartDot;
		hasPointElement = false;
        isDeadEnd = false;
        isEndDot = false;
		cannonController.Reset(isStartDot);
		
		// Puts the dot back on the "Dot" layer so the mouse raycast in LineManager can hit it
		// again.
		ActivateCollider();

        if (isStartDot)
        {
            // For a start dot, connectsLeft goes from 0 to -1 inside Connect, which is at most 0,
            // so the dot ends up Active. It is registered with PuzzleManager as the first
            // connected dot, and no receive instruction is queued for it.
            connectsLeft = 0;
            Connect(null);
        }
        else
        {
            dotState = DotState.Open;
            connectsLeft = timesToConnect;
        }
	}
	
	/// <summary>
	/// Must run once before Reset, since it creates the cannon that Reset uses. If the type has no
	/// case here, the method returns without creating a cannon.
	/// </summary>
	public void Init(DotType dotType) {
        this.dotType = dotType;
		GameObject cannonGameObject = null;
        switch (dotType) {
            case DotType.Normal :
                    cannonGameObject = StandardCannonPrefab;
                    this.SetTimesToConnect(1);
                    break;
            case DotType.MultipleHit :
                    cannonGameObject = DoubleCannonPrefab;
                    this.SetTimesToConnect(2);
                    break;
            case DotType.Portal :
                    cannonGameObject = PortalCannonPrefab;
                    this.SetTimesToConnect(1);
                    break;
        }

        if (cannonGameObject == null)
        {
            return;
        }

		GameObject cannonGO = Instantiate(cannonGameObject) as GameObject;
		cannonGO.transform.parent = this.transform;
		cannonGO.transform.localPosition = Vector3.zero;
        // The cannon sits at the dot's centre, tilted 40 degrees backwards around the x axis.
        cannonGO.transform.localRotation = Quaternion.AngleAxis(-40, Vector3.right);
		cannonController = cannonGO.GetComponent<CannonController>();
	}
    public DotType GetDotType()
    {
        return dotType;
    }
    /// <summary>
    /// Also refills connectsLeft, so calling this mid-round restarts the count.
    /// </summary>
    public void SetTimesToConnect(short timesToConnect) {
        this.timesToConnect = timesToConnect;
        this.connectsLeft = timesToConnect;
    }
    /// <summary>
    /// Moving the dot to the "Obstacle" layer takes it out of the dot-only mouse raycast while a
    /// line is drawn from it. isLineValid still skips it as the start dot.
    /// </summary>
    public void Connecting()
    {
        DeacivateCollider();
    }
    /// <summary>
    /// Undoes Connecting after a dropped line, making the dot the Active starting point again.
    /// </summary>
    public void CancelConnect()
    {
        this.ActivateCollider();
        this.dotState = DotState.Active;
    }
    public void Connect(DotController previousDotController)
    {
        // PuzzleManager decides whether this connect finishes the puzzle.
        this.isEndDot = this.puzzleManager.DotConnected(this);
        this.isDeadEnd = false;
        this.connectsLeft--;
        // Fallback start position passed to the cannon when no previous dot is given.
        Vector3 previousPosition = new Vector3(50, 50, 50);
        if (previousDotController != null)
        {
            previousPosition = previousDotController.transform.position;
        }
        // A MultipleHit dot starts with 2: the first connect leaves 1, so it becomes Open and can
        // be reached again; the second leaves 0 and makes it Active.
        if (connectsLeft <= 0)
        {
            ActivateCollider();
            dotState = DotState.Active;
        } else {
            ActivateCollider();
            dotState = DotState.Open;
        }
        // Only a portal reached from a non-portal dot, or with no previous dot, jumps. The partner
        // portal is connected with this portal as its previous dot, so it does not bounce back.
        // Each other portal in the scene is locked to and connected after a delay.
        if ((previousDotController == null || previousDotController.GetDotType() != DotType.Portal) && this.dotType == DotType.Portal)
        {
            DotController[] dotControllerArray = FindObjectsOfType(typeof(DotController)) as DotController[];
            foreach(DotController dotController in dotControllerArray) {
                if (dotController.GetDotType() == DotType.Portal && dotController != this)
                {
                    StartCoroutine(this.DelayPortalConnect(dotController));

                    this.Lock(dotController);
                    this.portalShootLineController.Move(this.transform.position, dotController.transform.position);
                }
            }
        }
        else if (!this.isEndDot && !this.isStartDot && this.IsStuck())
        {
            // Reached only when no portal jump happened. A dot from which no open dot can be
            // reached ends the run early through the cannon ball.
            this.isDeadEnd = true;
            CannonBallController cannonBallController = (CannonBallController)FindObjectOfType(typeof(CannonBallController));
            cannonBallController.FinishFast();
        }
        if (!isStartDot)
        {
            // Tells the cannon where the ball comes from. The flag marks a portal-to-portal
            // transfer.
            this.cannonController.AddRecieveInstruction(new RecieveInstruction(previousPosition, this.transform.position, isEndDot, previousDotController.GetDotType() == DotType.Portal && dotType == DotType.Portal, isDeadEnd));
        }
        if (!isEndDot && !isStartDot)
        {
            // The ring marks the dot a line continues from. For start and end dots it is placed at
            // a fixed position instead.
            activateRing.Init(this.transform.position);
        } else {
            activateRing.Init(new Vector3(40, 40, 0));
        }
    }
    public void Lock(DotController toDotController)
    {
        // Queues a shot from this dot toward the target. The flag marks a portal-to-portal
        // transfer.
        this.cannonController.AddShootInstruction(new ShootInstruction(toDotController.transform.position, this.transform.position, this.dotType == DotType.Portal && toDotController.GetDotType() == DotType.Portal));
        // With connects left, the dot stays Open on the "Dot" layer so a later line can reach it
        // again. Otherwise it becomes an obstacle for later lines.
        if (this.connectsLeft <= 0)
        {
            this.DeacivateCollider();
            dotState = DotState.Locked;
        } else {
            this.ActivateCollider();
            dotState = DotState.Open;
        }
    }
    public bool IsStuck()
    {
        
        LineManager lineManager = (LineManager)FindObjectOfType(typeof(LineManager));
        return lineManager.IsStuck(this);
    }

    private void ActivateCollider()
    {
        this.gameObject.layer = LayerMask.NameToLayer("Dot");
    }

    private void DeacivateCollider()
    {
        this.gameObject.layer = LayerMask.NameToLayer("Obstacle");
    }

	
	/// <summary>
	/// The 0.4 second wait delays the partner portal's connect after this portal's shot instruction
	/// is queued.
	/// </summary>
	private IEnumerator DelayPortalConnect(DotController dotController)
    {
        yield return new WaitForSeconds(0.4f);
        dotController.Connect(this);
    }
}
