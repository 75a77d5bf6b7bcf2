// Stands in for the Unity engine: Social, a local game platform that signs the player in and keeps the scores and achievement progress it is told.
namespace UnityEngine.SocialPlatforms
{
	// A namespace without a type is not in the built assembly, and the game has `using UnityEngine.SocialPlatforms;`.
	internal interface ILocalUser { }
}
