using UnityEngine;

/// <summary>
/// Runs in the editor as well, so the line follows this object outside play mode.
/// </summary>
[ExecuteInEditMode()]
public class FuseConnector : MonoBehaviour
{

	public LineRenderer lr;
	
	// Use this for initialization
	void Start ()
	{
		GetComponent<Renderer>().sortingOrder = 4;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (lr == null)
		{
			return;
		}
		// Point 0 tracks this object every frame; with no LineRenderer assigned, nothing happens.
		lr.SetPosition(0, transform.position);
	}
}
