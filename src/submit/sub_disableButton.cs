/*
 * Empty component with no behaviour of its own.
 */
namespace submit
{
using UnityEngine;

public class sub_disableButton : MonoBehaviour {




}
}
