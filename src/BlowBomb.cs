/*
 * Spawns the chosen bone set, raises this object into view and, on click, blasts the bones free.
 * Bombs are bombholder's children and bones are the loaded prefab's children; afterwards the piece
 * count goes to GameManager and s_hasDetonated is raised, which BoneControls and BoneStats wait
 * for.
 */
using UnityEngine;
using System.Collections;

public class BlowBomb : MonoBehaviour {
	
	public static bool s_hasDetonated = false;
	
	public GameObject boomEffect;
	public Transform bombholder;
	public Transform boneHolder;
	
	private bool isBlowingUp = false;
	
	void LoadBones () {
		GameObject levelObj = Instantiate(Resources.Load ("prefabs/dinosaurs/" + GameManager.s_loadBones), Vector3.zero, Quaternion.identity) as GameObject;
		boneHolder = levelObj.transform;
	}
	
	IEnumerator GoUp () {
		yield return new WaitForSeconds (2.0f);

		SfxManager.instance.PlayDetonator ();

		Vector3 dest = new Vector3 (0, 0, -1);
		while (true) {
			yield return new WaitForFixedUpdate ();
			// Each step closes deltaTime*10 of the remaining gap, e.g. 20% at deltaTime 0.02, then
			// snaps once within 0.01.
			transform.position = Vector3.Lerp (transform.position, dest, Time.deltaTime * 10);
			if (Vector3.Distance (transform.position, dest) < 0.01f) {
				transform.position = dest;
				break;
			}		
		}
	}
	
	// Use this for initialization
	void Start () {
		LoadBones ();
		transform.Translate (new Vector3 (0, -10, 0));
		StartCoroutine (GoUp ());
	}
	
	IEnumerator BlowUpBombs () {
		yield return new WaitForSeconds (0.3f);
		foreach (Transform boneTrans in boneHolder) {
			boneTrans.GetComponent<Rigidbody2D>().isKinematic = false;
			boneTrans.GetComponent<Rigidbody2D>().gravityScale = 1f;
		}
		int boneLayer = 1 << LayerMask.NameToLayer ("bones");
		foreach (Transform bombTrans in bombholder) {
			Collider2D[] cols = Physics2D.OverlapCircleAll (bombTrans.position, 3.0f, boneLayer);
			foreach (Collider2D col in cols) {
				// The impulse runs from this object to the bone, with length equal to their
				// distance: this object at (0,0) and a bone at (2,1) give (2,1).
				col.attachedRigidbody.AddForce ((transform.position - col.transform.position) * -1, ForceMode2D.Impulse);
				col.attachedRigidbody.AddTorque (Random.Range (-100f, 100f));
			}
			SfxManager.instance.PlayBomb ();
			GameObject fabEffect = Instantiate (boomEffect, bombTrans.position, Quaternion.identity) as GameObject;
			Destroy (fabEffect, 1.0f);
			bombTrans.gameObject.SetActive (false);
		}

		yield return new WaitForSeconds (0.5f);

		// BoneStats.SetMe ends the game when s_curPieces reaches this count.
		GameManager.s_totalPieces = boneHolder.childCount;
		GameManager.s_curPieces = 0;
		s_hasDetonated = true;
	}
	
	void OnMouseUp () {
		// Only the first click detonates.
		if (isBlowingUp) {
			return;
		}
		isBlowingUp = true;
		
		transform.FindChild ("fusebox_0").GetComponent<Animation>().Stop ();
		StartCoroutine (BlowUpBombs ());
		GetComponent<Animation>().Play ();
	}
}
