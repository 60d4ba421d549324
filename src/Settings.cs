using UnityEngine;

/// <summary>
/// Exposes the configured calibration height statically; it stays 320 until Start has run.
/// </summary>
public class Settings : MonoBehaviour 
{
    public float kHeight = 320f; // device height to calibration

    private static float _height = 320f; // device height

    public static float height { get {return _height;} } // public getter

	// Use this for initialization
	void Start () 
    {
        // set height
        _height = kHeight;
	}
	
	// Update is called once per frame
	void Update () 
    {}
}
