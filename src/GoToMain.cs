using UnityEngine;

public class GoToMain : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Invoke finds Move by name, so renaming Move breaks the delay.
		Invoke ("Move", 5f);
	}

	void Move()
	{
		// Scene "menu" must be in build settings or loading fails.
		Application.LoadLevel ("menu");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
