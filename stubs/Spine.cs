// Stand-in for Spine's SkeletonAnimation: keeps the animation name and loop flag; draws nothing.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public string AnimationName;
	public bool loop;

	/// <summary>Rebuilds the skeleton: the current animation is cleared.</summary>
	public void Reset()
	{
		AnimationName = null;
	}
}
