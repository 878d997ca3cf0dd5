/*
 * Holds what a cannon needs to receive a ball: a signed incoming angle and flags for final, portal
 * and dead-end cases.
 */
using UnityEngine;

public class RecieveInstruction {
	private float recieveAngle;
	private bool isFinal;
	private bool isRecieveFromPortal;
	private bool isDeadEnd;
	
	public RecieveInstruction ( Vector3 fromPosition, Vector3 toPosition, bool isFinal, bool isRecieveFromPortal, bool isDeadEnd ) {
		Vector3 diff = fromPosition - toPosition;
		// The unsigned angle from +x is negated when the source is above the target, giving -180
		// to 180; a source directly above gives -90.
		recieveAngle = Vector3.Angle(Vector3.right,diff);
		
		if ( diff.y > 0.0f ) {
			recieveAngle *= -1.0f;
		}
		
		this.isFinal = isFinal;
		this.isRecieveFromPortal = isRecieveFromPortal;
		this.isDeadEnd = isDeadEnd;
	}
	
	public float RecieveAngle { 
		get { 
				return recieveAngle; 
			} 
	}
	
	public bool IsFinal { 
		get { 
				return isFinal; 
			} 
	}
	
	public bool IsRecieveFromPortal { 
		get { 
				return isRecieveFromPortal; 
			}
	}
	
	public bool IsDeadEnd { 
		get { 
				return isDeadEnd;
			}
	}
}
