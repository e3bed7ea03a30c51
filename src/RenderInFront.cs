/*
 * At start, walks every descendant and sets each renderer's sorting order to 10000 plus
 * additional. Iterating a Transform visits only its children, so the root's own renderer is left
 * unchanged.
 */
using UnityEngine;

public class RenderInFront : MonoBehaviour
{
	public int additional;
	
	private void RenderMeInFront(Transform p_trans)
	{
		foreach (Transform t in p_trans)
		{
			Renderer sr = t.GetComponent<Renderer>();
			if (sr != null)
			{
				sr.sortingOrder = 10000 + additional;
			}
			RenderMeInFront(t);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		RenderMeInFront(transform);
	}
}
