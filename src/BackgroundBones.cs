using UnityEngine;

/// <summary>
/// Detaches itself from its parent, marks the object static, then removes this script so it costs
/// nothing per frame.
/// </summary>
public class BackgroundBones : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		transform.parent = null;
		gameObject.isStatic = true;
		Destroy(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
