/*
 * Empty MonoBehaviour; attaching it adds no behaviour.
 */
namespace submit{
using UnityEngine;

public class RevVer : MonoBehaviour {
}
}
