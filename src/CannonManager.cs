/*
 * Empty component holding a cannon prefab reference.
 */
using UnityEngine;

public class CannonManager : MonoBehaviour {

	public GameObject standardCannonPrefab;

	void Start () {
	
	}

	void Update () {
	
	}
}
