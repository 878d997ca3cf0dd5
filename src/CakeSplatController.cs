using UnityEngine;

public class CakeSplatController : MonoBehaviour 
{
	public PackedSprite[] splatSprites;
	
	/// <summary>
	/// Each splat cancels its pending animation, shows, rotates randomly within ±90° and slides 3
	/// units along its rotated up direction in 0.3 s.
	/// </summary>
	public void DoSplat(string splatAnimName)
	{
		foreach(PackedSprite ps in splatSprites)
		{
			EZAnimator.instance.Cancel(ps.gameObject);
			
			ps.Hide(false);
			ps.PlayAnim(splatAnimName);
			
			float randomZangle = Random.Range(-90f, 90f);			
			Transform psTransform = ps.transform;
			psTransform.localEulerAngles = new Vector3(0f, 0f, randomZangle);
			Vector3 randomPosition = Quaternion.Euler(0f, 0f, randomZangle) * Vector3.up * 3f;

			AnimatePosition.Do(ps.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, randomPosition, EZAnimation.linear, 0.3f, 0f, null, AnimationEnded);
		}
	}
	
	/// <summary>
	/// Fires once per sprite, and the first finished animation hides all splats, since all share
	/// the same 0.3 s duration.
	/// </summary>
	private void AnimationEnded(EZAnimation ezAnimation)
	{
		HideSplats();
	}
	
	private void HideSplats()
	{
		foreach(PackedSprite ps in splatSprites)
		{
			ps.Hide(true);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		HideSplats();
	}	
}
