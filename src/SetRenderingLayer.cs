/*
 * Copies the inspector sorting layer name and order onto this object's Renderer at Start, in edit
 * mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetRenderingLayer : MonoBehaviour
{
    public string sortingLayer;
    public int sortingOrder;

	// Use this for initialization
	void Start ()
    {
        GetComponent<Renderer>().sortingLayerName = sortingLayer;
        GetComponent<Renderer>().sortingOrder = sortingOrder;
	}
}
