// Stand-in for the phone's tracking-permission prompt set up beside FatApp: a desktop has no such prompt, so there is nothing to set up.
using UnityEngine;

namespace ElneRex
{
	public class cATSSetup : MonoBehaviour
	{
	}
}
