/*
 * Caches all child TextMesh components in Awake; SetText writes one string to each of them.
 */
using UnityEngine;

public class CarnevalTextController : MonoBehaviour 
{
	TextMesh[] textMeshes;
	
	public void SetText(string textString) {
		foreach(TextMesh textMesh in textMeshes){
			textMesh.text = textString;
		}
	}
	
	void Awake()
	{
		textMeshes = GetComponentsInChildren<TextMesh>();
	}
}
