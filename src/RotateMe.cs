using UnityEngine;
using System.Collections;

[ExecuteInEditMode()]
public class RotateMe : MonoBehaviour
{
	private IEnumerator RotateMeNow()
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			
			// About 100 degrees per second around z, advanced once per physics step.
			transform.Rotate(Vector3.forward * Time.deltaTime * 100f);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(RotateMeNow());
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
