/*
 * Holds a signed firing angle, computed the same way as the receive angle, plus whether the shot
 * is between portals.
 */
using UnityEngine;

public class ShootInstruction {
	private float shootAngle;
	private bool isBetweenPortals;
	
	public ShootInstruction ( Vector3 fromPosition, Vector3 toPosition, bool isBetweenPortals ) {
		Vector3 diff = fromPosition - toPosition;
		shootAngle = Vector3.Angle(Vector3.right,diff);
		
		if ( diff.y > 0.0f ) {
			shootAngle *= -1.0f;
		}
		
		this.isBetweenPortals = isBetweenPortals;
	}
	
	public float ShootAngle { 
		get { 
				return shootAngle; 
			} 
	}
	
	public bool IsBetweenPortals { 
		get { 
				return isBetweenPortals; 
			} 
	}
}
