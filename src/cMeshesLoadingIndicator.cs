/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using VacuumShaders;

public class cMeshesLoadingIndicator : MonoBehaviour 
{
}
