/*
 * Empty component whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class DragTargetItemScript : MonoBehaviour {

	void Start () {

	}
	
	void Update () {

	}
}
