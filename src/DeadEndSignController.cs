/*
 * Shared dead-end sign: CannonController parents it to a dead-end cannon, Hit plays the clown
 * animation when the ball lands, and Reset hides it and returns it to the start position captured
 * in Awake.
 */
using UnityEngine;

public class DeadEndSignController : MonoBehaviour {

	private Vector3 offScreenPosition;
	private Transform transformParent;
	
	private PackedSprite sprite;

	public void Reset() {
		renderer.enabled = false;
		transform.parent = transformParent;
		transform.position = offScreenPosition;
		sprite.PlayAnim("none");
	}

	public void Hit() {
		if (StaticGameInfo.challengeType == ShowDataChallengeType.Bobo) {
			sprite.PlayAnim("bobo");
		} else {
			sprite.PlayAnim("charlie");
		}
	}
	
	public void ToggleRenderer(bool rendererBool)
	{
		this.renderer.enabled = rendererBool;
	}
	
	void Awake() {
		offScreenPosition = transform.position;
		transformParent = transform.parent;
		
		sprite = GetComponent<PackedSprite>();
	}
}
