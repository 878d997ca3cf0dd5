using UnityEngine;

// Holds the data for the acts
// A show has 4-8 acts
public class ActManager : MonoBehaviour {

	ActCreator actCreator;
	
	ActData[] actDataArray;
	short actNumber;
	
	// Use this for initialization
	void Awake ()
	{
		actCreator = new ActCreator();
	}
	
	public void CreateActs (ShowData showData)
	{	
		actDataArray = actCreator.CreateActs(showData);
		actNumber = 0;
	}
	
	/// <summary>
	/// Returns acts in order, and null once all have been taken. CreateActs must run first.
	/// </summary>
	public ActData GetNextAct ()
	{
		if (actDataArray.Length == 0 || actDataArray.Length - 1 < actNumber) {
			return null;
		}
		
		ActData actData = actDataArray[actNumber];
		actNumber++;
		
		return actData;
	}
	
	/// <summary>
	/// Counts acts already handed out, so it reads 1 during the first act.
	/// </summary>
	public short CurActNumber ()
	{
		return actNumber;
	}
	
	public short NumActs ()
	{
		return (short)actDataArray.Length;
	}
}
