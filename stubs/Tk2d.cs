// Stand-in for tk2d's tk2dSpriteFromTexture: the texture and the collection's pixels per meter.
using UnityEngine;

public class tk2dSpriteFromTexture : MonoBehaviour
{
	public Texture texture;
	public tk2dSpriteCollectionSize spriteCollectionSize = new tk2dSpriteCollectionSize();
}

public class tk2dSpriteCollectionSize
{
	public float pixelsPerMeter = 100f;
}
