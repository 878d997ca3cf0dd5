/*
 * Animates a wipe between value 0 (closed) and value 1 (open). UpdateTransition scales the circle
 * plane to the value, pushes the four side planes outward, and moves this object between a point
 * above a dot and its resting spot. OpenCircle and CloseCircle either apply the end value at once
 * or start a transition. Update advances that transition by 1.3 per second, so it takes about 0.77
 * seconds. When the object is fully open, TransitionComplete parks it at its Awake position.
 */
using UnityEngine;

public class CircleTransitionController : MonoBehaviour 
{
	public StandardPlaneController[] sidePlanes;
	public StandardPlaneController circlePlane;

	private float planeSize;
	private Vector3 offScreenPosition;
	private Vector3 zoomPosition;
	
	private const float animationSpeed = 1.3f;
	private float transitionValue;
	private float transitionStart;
	private float transitionGoal;
	private bool isTransitionRunning;
	
	public void OpenCircle (bool instant) 
	{
		// Show transition animation
		zoomPosition = GetTransitionPosition(false);

		if (!instant) {
			CreateTransition(0.8f, 1f);
		} else {
			// Instant
			UpdateTransition(1f);
		}
	}
	
	public void CloseCircle (bool instant) 
	{
		// Hide transition animation
		Debug.Log("Close circle");
		zoomPosition = GetTransitionPosition(true);
		
		if (!instant) {
			CreateTransition(0.8f, 0f);
		} else {
			// Instant
			UpdateTransition(0f);
		}
	}
	
	private void CreateTransition (float time, float value) 
	{
		transitionGoal = value;
		// The animation always starts from the end opposite the goal, not from the current state.
		transitionStart = value == 0 ? 1 : 0;
		isTransitionRunning = true;
		
		transitionValue = 0f;
	}
	
	private void UpdateTransition (float value)
	{		
		// At value 1 the zoom offset vanishes; at 0 the object sits over zoomPosition, whose z of
		// 0 keeps the resting depth.
		transform.position = new Vector3(0f, 0f, offScreenPosition.z) + zoomPosition * (1f - value);
		circlePlane.transform.localScale = new Vector3(value, value, 1f);
		// Side planes sit planeSize from the centre when closed and twice that distance when open.
		sidePlanes[0].transform.localPosition = Vector3.up * (planeSize + planeSize * value);
		sidePlanes[1].transform.localPosition = Vector3.right * (planeSize + planeSize * value);
		sidePlanes[2].transform.localPosition = Vector3.down * (planeSize + planeSize * value);
		sidePlanes[3].transform.localPosition = Vector3.left * (planeSize + planeSize * value);
	 }
	
	private void TransitionComplete () 
	{
		if (circlePlane.transform.localScale.x == 1f) {
			transform.position = offScreenPosition;
		}
	}
	
	private Vector3 GetTransitionPosition (bool isEndDot) 
	{
		// Get position on the first enabled dot 
		DotController[] dots = FindObjectsOfType(typeof(DotController)) as DotController[];
		foreach (DotController dot in dots) {
			// Opening looks for a start dot, and closing looks for an end or dead-end dot. The
			// first match found wins, and the target point is 2.5 units above it, or the origin if
			// no dot matches.
			if ((dot.IsStartDot && !isEndDot) || (isEndDot && (dot.IsEndDot || dot.IsDeadEnd))) {
				return new Vector3(dot.transform.position.x, dot.transform.position.y, 0f) +
						Vector3.up * 2.5f;
			}
		}
		return new Vector3(0f, 0f, 0f);
	}
	
	private void Awake () 
	{		
		offScreenPosition = transform.position;
		zoomPosition = new Vector3(0f, 0f, offScreenPosition.z);
		// orthographicSize*aspect is half the view width, so planeSize is the full view width.
		planeSize = Camera.mainCamera.orthographicSize * Camera.mainCamera.aspect * 2f;
		circlePlane.CreatePlane(new Rect(-planeSize, -planeSize, planeSize, planeSize));
		foreach (StandardPlaneController sidePlane in sidePlanes) {
			sidePlane.CreatePlane(new Rect(-planeSize, -planeSize, planeSize, planeSize));
		}
		UpdateTransition(1f);
		TransitionComplete();
		isTransitionRunning = false;
	}
	
	private void Update () 
	{
		if (isTransitionRunning) {
			transitionValue += Time.deltaTime * animationSpeed;
			
			if (transitionValue >= 1f) {
				isTransitionRunning = false;
				UpdateTransition(transitionGoal);
				TransitionComplete();
			} else {
				UpdateTransition(
					Mathf.Lerp(transitionStart, transitionGoal, transitionValue));
			}
		}
	}
}
