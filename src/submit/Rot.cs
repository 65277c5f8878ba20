/*
 * Spins its object -3 degrees about z each frame, which is 180 degrees per second at 60 fps.
 */
namespace submit
{
using UnityEngine;

public class Rot : MonoBehaviour {

	void Update () {
		transform.Rotate (Vector3.forward * -3);
	}
}
}
