/*
 * Holds a share texture, caption and message; Awake and Start are empty.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class Share : MonoBehaviour
{
	public Texture2D shareTexture;
	public string caption = "";
	public string message = "";

	void Awake()
	{
	}

	void Start()
	{
	}
}
