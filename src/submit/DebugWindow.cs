/*
 * An empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;
using c04cmn;
#pragma warning disable 0649

namespace submit
{
	public class DebugWindow : MonoBehaviour
	{
	}
}
