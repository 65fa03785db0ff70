using UnityEngine;

public class Constants : MonoBehaviour {
   

	// Use this for initialization
	void Start () {

	}
	/// <summary>
	/// Shared pause flag, read and written statically from anywhere.
	/// </summary>
	public static bool gamepause = false;

    // Update is called once per frame
    void Update()
    {
    }
}
