/**
 * The LineManager is responsable for all the logic, happening during
 * the lines are beeing made.
 */

using UnityEngine;
using System.Collections;


/// <summary>
/// Disabled ignores all input, AwaitInput waits for a press on an Active dot, and DrawingLine means
/// a line is following the pointer.
/// </summary>
public enum LineManagerState {
    Disabled,
    AwaitInput,
    DrawingLine
}
public class LineManager : MonoBehaviour {
	public LineManagerState lineManagerState;
    public GameObject ShootLinePrefab;
    public GameObject LineIntersectionPrefab;

	
	/// <summary>
	/// Size of the shoot line pool. Once all twelve are in use, GetShootLineController returns null
	/// and CreateNewLine stops drawing.
	/// </summary>
	private int numShootLines = 12;
    /// <summary>
    /// These hold layer bitmasks (1 &lt;&lt; layer index) for the raycasts, not the layer indices.
    /// </summary>
    private int dotLayer;
    private int obstacleLayer;
	
	/// <summary>
	/// Lines committed in this round, which CheckForIntersections compares with each other.
	/// </summary>
	private ArrayList shootLineControllerArray;
	/// <summary>
	/// A line kept outside the pool that shows a rejected move without using a pool slot.
	/// </summary>
	private ShootLineController failShootLineController;
	private ShootLineController[] shootLineControllerPool;
	/// <summary>
	/// Index of the next free line in the pool. RemoveCurrentLine hands back a slot by decrementing
	/// it.
	/// </summary>
	private int curShootLineNum = 0;
	private ShootLineController curShootLineController;
	private DotController curDotController;
	
	private PuzzleManager puzzleManager;
	private StopPopupSignController stopPopupSignController;
    private RingOfFireManager ringOfFireManager;
    private BombManager bombManager;
    private SoundManager soundManager;
	
	// Variables for the raycasting
	private Ray mouseRay;
	private RaycastHit hit;
    private Vector3 LinePosition;
	
	public bool IsActive {
		get {
			return (lineManagerState == LineManagerState.Disabled) ? false : true;
		}
		set {
			// Setting true always goes to AwaitInput, which also ends any line being drawn.
			lineManagerState = (value) ? LineManagerState.AwaitInput : LineManagerState.Disabled;
		}
	}

    public bool IsMoving {
        get
        {
            return (lineManagerState == LineManagerState.DrawingLine);
        }
    }
	public void Reset() {
		foreach (ShootLineController s in shootLineControllerPool) {
			s.Reset();
			s.transform.localPosition = Vector3.zero;
		}
		curShootLineNum = 0;
		shootLineControllerArray.Clear();
		curShootLineController = null;
		curDotController = null;
		// Passing null clears the stop sign.
		stopPopupSignController.PlacePopUpSign(null);
		lineManagerState = LineManagerState.AwaitInput;
	}

    public bool IsStuck(DotController dotController)
    {
        // While a bomb is active, no dot counts as stuck.
        if (bombManager.IsBombActive)
        {
            return false;
        }

        ArrayList dotControllerArray = puzzleManager.DotControllerArray;
        foreach (DotController dc in dotControllerArray)
        {
            // Any open dot other than the given one is a candidate. A portal-to-portal pair always
            // counts as reachable, and any other pair needs a clear line. The method returns true
            // only when no candidate passes.
            if (dc.IsOpen && dotController != dc)
            {
                if ((dotController.GetDotType() == DotType.Portal && dc.GetDotType() == DotType.Portal) ||
                    (this.isLineValid(dotController.gameObject, dc.transform.position, dc.gameObject)))
                {
                    return false;
                }
            }
        }
        return true;
    }

	/// <summary>
	/// Takes a slot from the same pool as drawn lines and adds the line to the set checked for
	/// crossings.
	/// </summary>
	public void AddShootLineAnimation(Vector3 startPoint, Vector3 endPoint) {
		ShootLineController slc = GetShootLineController();
		slc.DrawLineAnimation(startPoint, endPoint);
		shootLineControllerArray.Add(slc);
	}
	
	// Private methods below...
	void Awake() {
        // Layer masks are built once here and used by both raycasts in this class.
        this.dotLayer = 1 << LayerMask.NameToLayer("Dot");
        this.obstacleLayer = 1 << LayerMask.NameToLayer("Obstacle");
        this.puzzleManager = (PuzzleManager)FindObjectOfType(typeof(PuzzleManager));
        this.stopPopupSignController = (StopPopupSignController)FindObjectOfType(typeof(StopPopupSignController));
        this.ringOfFireManager = (RingOfFireManager)FindObjectOfType(typeof(RingOfFireManager));
		this.bombManager = (BombManager)FindObjectOfType(typeof(BombManager));
        this.soundManager = (SoundManager)FindObjectOfType(typeof(SoundManager));
		
		this.shootLineControllerArray = new ArrayList();
		this.shootLineControllerPool = new ShootLineController[numShootLines];
		
		for (int i = 0; i < numShootLines; i ++) {
			GameObject lineGO = Instantiate(ShootLinePrefab) as GameObject;
			lineGO.transform.parent = this.transform;
			lineGO.transform.localPosition = Vector3.zero;
			this.shootLineControllerPool[i] = lineGO.GetComponent<ShootLineController>();
		}
		this.curShootLineNum = 0;

        GameObject failLineGO = Instantiate(ShootLinePrefab) as GameObject;
        failLineGO.transform.parent = this.transform;
        failLineGO.transform.localPosition = Vector3.zero;
        failShootLineController = failLineGO.GetComponent<ShootLineController>();
	}
	
	void Update () {
		// Input is ignored while the manager is disabled or a bomb is moving.
		if(this.lineManagerState == LineManagerState.Disabled || this.bombManager.IsBombMoving) return;
		if(Input.GetMouseButton(0)) {
            mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            bool rayHit = Physics.Raycast(mouseRay, out hit, float.MaxValue, this.dotLayer);

            // A press on a dot starts a line from it. rayHit is cleared so the same hit is not
            // also taken as the line's target below in the same frame.
            if (rayHit && this.lineManagerState == LineManagerState.AwaitInput)
            {
                this.CreateNewLine(hit.collider.gameObject, false);
                rayHit = false;
            }
            if (this.lineManagerState == LineManagerState.DrawingLine)
            {
                this.LinePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // While drawing, the loose end follows the pointer. The z of y + 1 ties depth to
                // height.
                this.curShootLineController.SetEndPoint(new Vector3(LinePosition.x, LinePosition.y, LinePosition.y + 1));
            }
			// The dot the line started from is on the "Obstacle" layer after Connecting, so the
			// dot-only raycast can hit only another dot.
			if(rayHit && this.lineManagerState == LineManagerState.DrawingLine) {
				if(this.isLineValid(this.curDotController.gameObject, hit.collider.transform.position, hit.collider.gameObject)) {
					stopPopupSignController.PlacePopUpSign(null);
					this.curShootLineController.SetIsValid(true);
					// A valid target snaps the end to the dot's centre, commits the line and
					// starts the next line from the hit dot as a connecting line.
					this.curShootLineController.SetEndPoint(hit.collider.transform.position + Vector3.forward);
					this.shootLineControllerArray.Add(curShootLineController);
                    this.CreateNewLine(hit.collider.gameObject, true);
					CheckForIntersections();
				} else {
                    soundManager.PlaySoundNoGo();
					stopPopupSignController.PlacePopUpSign(hit.collider.gameObject);
					// An invalid target shows the fail line and stop sign and then drops the
					// current line, so the player must start again from the Active dot.
					failShootLineController.InitAsFailShootLine(curShootLineController.transform.position, hit.collider.transform.position);
					RemoveCurrentLine();
				}
			}
		} else if(this.lineManagerState == LineManagerState.DrawingLine) {
			// Releasing the button mid-line drops the unfinished line.
			stopPopupSignController.PlacePopUpSign(null);
			RemoveCurrentLine();
		}
	}
	
	/// <summary>
	/// Undoes CreateNewLine: the line's slot goes back to the pool and the dot returns to Active
	/// through CancelConnect.
	/// </summary>
	private void RemoveCurrentLine() {
		this.curShootLineController.Reset();
		this.curShootLineController = null;
		this.curShootLineNum--;
        this.curDotController.CancelConnect();
		this.curDotController = null;
        this.lineManagerState = LineManagerState.AwaitInput;
	}
	private ShootLineController GetShootLineController() {
		// Returns null when all twelve pooled lines are in use.
		if(curShootLineNum >= this.shootLineControllerPool.Length) {
			return null;
		}
		ShootLineController rShootLineController = this.shootLineControllerPool[this.curShootLineNum];
		this.curShootLineNum++;
		return rShootLineController;
	}
    
    /**
     * This method is responsible for the creation of and transition between
	 * the lines being drawn.
     */
    private void CreateNewLine(GameObject dot, bool isConnectingLine)
    {
        // The previous current dot is locked to the new one before the new one connects, so its
        // shot instruction is queued before the new dot's receive instruction.
        DotController lastDotController = this.curDotController;
        this.curDotController = dot.GetComponent<DotController>();
        if (lastDotController)
        {
            lastDotController.Lock(curDotController);
        }
        // A fresh press, not a connecting line, only starts a line from an Active dot. Presses on
        // other dots are ignored.
        if (!isConnectingLine && !this.curDotController.IsActive)
        {
            this.curDotController = null;
            this.lineManagerState = LineManagerState.AwaitInput;
            return;
        }
        this.lineManagerState = LineManagerState.DrawingLine;
        if (isConnectingLine)
        {
            this.curDotController.Connect(lastDotController);
        }
        // A portal reached from a non-portal locks itself to its partner inside Connect. Since it
        // has no connects left it is now Locked, not Active, so drawing stops here. The partner is
        // connected after a delay and a new line can be started from it.
        if (this.curDotController.GetDotType() == DotType.Portal && !this.curDotController.IsActive)
        {
            this.curDotController = null;
            this.lineManagerState = LineManagerState.AwaitInput;
            return;
        }
        // Moves the dot to the "Obstacle" layer for the length of the new line.
        this.curDotController.Connecting();
        this.curShootLineController = this.GetShootLineController();
        // With the pool used up, no line is drawn and the manager waits for input again.
        if (this.curShootLineController == null)
        {
            this.curDotController = null;
            this.lineManagerState = LineManagerState.AwaitInput;
            return;
        }
        // Start and end both sit one unit forward in z, so a new line starts with zero length.
        this.curShootLineController.SetStartPoint(dot.transform.position + Vector3.forward);
        this.curShootLineController.SetEndPoint(dot.transform.position + Vector3.forward);
    }
	
	/**
	 * This method checks if a line moving to the given position would be valid.
	 */
	private bool isLineValid(GameObject startDot, Vector3 endPos) {
		// With no goal dot, any dot or obstacle between start and end makes the line invalid.
		return this.isLineValid(startDot, endPos, null);
	}
	private bool isLineValid(GameObject startDot, Vector3 endPos, GameObject goalDot) {
		// A pair of dots that is already connected can never be joined again.
		if(this.puzzleManager.AreDotPairAlreadyConnected(startDot, goalDot)) {
			return false;
		}
        Vector3 startPos = startDot.transform.position;
        // The ray runs only the distance between the two points and hits both dots and obstacles.
        // Only the start dot and the goal dot may be hit.
        RaycastHit[] hits = Physics.RaycastAll(startPos, endPos - startPos, Vector3.Distance(startPos, endPos), this.dotLayer | this.obstacleLayer);
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider.gameObject != startDot && goalDot != hit.collider.gameObject)
            {
                return false;
            }
        }
		return true;
	}
    private void CheckForIntersections()
    {
        // Crossing checks apply only to the Mini, Ring and OneLife challenge types. They are also
        // skipped when seasonNumber is below 2 and showNumber is below 3 together.
        if ((StaticGameInfo.challengeType != ShowDataChallengeType.Mini && StaticGameInfo.challengeType != ShowDataChallengeType.Ring && StaticGameInfo.challengeType != ShowDataChallengeType.OneLife) || (StaticGameInfo.seasonNumber < 2 && StaticGameInfo.showNumber < 3)) {
            return;
        }
        foreach (ShootLineController slc in shootLineControllerArray)
        {
            // Every ordered pair is compared, so each crossing pair is tested twice, once in each
            // order. All committed lines are compared again after every new line.
            foreach (ShootLineController slcIntersect in shootLineControllerArray)
            {
                if (slc != slcIntersect)
                {
                    Vector2 slc1Start = new Vector2(slc.StartPoint.x, slc.StartPoint.y);
                    Vector2 slc1End = new Vector2(slc.EndPoint.x, slc.EndPoint.y);
                    Vector2 slc2Start = new Vector2(slcIntersect.StartPoint.x, slcIntersect.StartPoint.y);
                    Vector2 slc2End = new Vector2(slcIntersect.EndPoint.x, slcIntersect.EndPoint.y);
                    Vector2? intersectionPoint = this.CalcIntersectionPoint(slc1Start, slc1End, slc2Start, slc2End);
                    if (intersectionPoint.HasValue)
                    {
                        // Only x and y are used for the test. The ring's z is set to its y,
                        // matching the depth rule used for the lines.
                        this.ringOfFireManager.PlaceRingOfFire(new Vector3(((Vector2)intersectionPoint).x, ((Vector2)intersectionPoint).y, ((Vector2)intersectionPoint).y));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Solves A + r·b = C + s·a for the two segments AB and CD. Example: A(0,0), B(2,2), C(0,2),
    /// D(2,0) gives a = -4 / -8 = 0.5 and b = 4 / 8 = 0.5, so the result is C + s·0.5 = (1,1).
    /// </summary>
    private Vector2? CalcIntersectionPoint(Vector2 A, Vector2 B, Vector2 C, Vector2 D)
    {
        Vector2 r = B - A;
        Vector2 s = D - C;
        Vector2 rVert = new Vector2(-r.y, r.x);
        Vector2 sVert = new Vector2(-s.y, s.x);

        float a = Vector2.Dot((A - C), rVert) / Vector2.Dot(s, rVert);
        float b = Vector2.Dot((C - A), sVert) / Vector2.Dot(r, sVert);

        // The strict bounds exclude endpoints, so lines that only share a dot do not count. For
        // parallel segments the zero divisor yields an infinite or NaN value, which fails these
        // tests and returns null.
        if (a > 0 && a < 1 && b > 0 && b < 1)
        {
            return C + s * a;
        }
        return null;
    }
}
