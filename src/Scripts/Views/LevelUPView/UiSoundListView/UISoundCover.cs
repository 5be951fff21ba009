/*
 * Marks a collider-bearing UI object with the sound id that UISoundListener plays when it is
 * clicked, in place of the default id.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class UISoundCover : MonoBehaviour {
	public int soundId = 73020;	
}
