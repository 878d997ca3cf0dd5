/*
 * Swings the head sprite back and forth through rotationAngle and blinks it after each swing, but
 * only when Generic.IsNewDevice() returns true. Each BlinkRoutine run calls InitBlink again, so
 * the cycle repeats for as long as the object lives.
 */
using UnityEngine;
using System.Collections;

public class AnimalController : MonoBehaviour 
{
	public PackedSprite headSprite;
	public float rotationAngle;
	
	private Transform headeSpriteTransform;
	
	private float blinkDelay;
	private float blinkTime = 0.5f;
	
	private bool moveRight;
	
	private void Start () 
	{
		if (Generic.IsNewDevice())
			{
			headeSpriteTransform = headSprite.transform;
			// Starting at minus half the angle centres the swing on zero: with rotationAngle 20,
			// the head moves from -10 to +10.
			headeSpriteTransform.localRotation = Quaternion.Euler(0f, 0f, -rotationAngle * 0.5f);
			moveRight = true;
			InitBlink();
			
		}
	}
	
	private void InitBlink()
	{
		// A new random delay is drawn each cycle. It is both the swing duration and the wait
		// before the eyes close.
		blinkDelay = Random.Range(2f, 5f);
		
		StartCoroutine(BlinkRoutine());
	}
	
	private IEnumerator BlinkRoutine()
	{
		// The start angle is set again before each animation, so every swing begins from a known
		// angle and ends at the opposite half-angle.
		if (moveRight)
		{
			headeSpriteTransform.localRotation = Quaternion.Euler(0f, 0f, -rotationAngle * 0.5f);
			AnimateRotation.Do(headSprite.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0f,0f, rotationAngle), EZAnimation.linear, blinkDelay, 0f, null, null);
		}
		else
		{
			headeSpriteTransform.localRotation = Quaternion.Euler(0f, 0f, rotationAngle * 0.5f);
			AnimateRotation.Do(headSprite.gameObject, EZAnimation.ANIM_MODE.By, new Vector3(0f,0f, -rotationAngle), EZAnimation.linear, blinkDelay, 0f, null, null);
		}
		
		moveRight = !moveRight;
		
		yield return new WaitForSeconds(blinkDelay);
		
		headSprite.PlayAnim("closed");
		
		// The eyes stay closed for blinkTime (0.5 s) before opening, and then the next cycle
		// starts.
		yield return new WaitForSeconds(blinkTime);
		
		headSprite.PlayAnim("open");
		
		InitBlink();
		
	}
}
