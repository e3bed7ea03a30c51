/*
 * Holds each bone piece's home pose and drives its placement state. Start records the home
 * position, rotation and combined bounds, greys the sprites and adds enlarged helper colliders for
 * picking; FixedUpdate decides when a loose piece has landed so BoneControls may grab it; SetMe
 * snaps a correctly dropped piece home and ends the game once the count is reached.
 */
using UnityEngine;

public class BoneStats : MonoBehaviour {
	public Bounds origBounds;
	public Vector3 origPos;
	public Vector3 origEul;
	public bool hasLanded = false;
	public bool hasSet = false;

	/// <summary>
	/// Adds a 2x2 box on the helper layer at the centre of every descendant renderer, parented to
	/// this piece rather than to the child, so BoneControls' point pick maps a hit straight to this
	/// piece.
	/// </summary>
	private void AddSubColliderToChildren (Transform p_trans) {
		foreach (Transform child in p_trans) {
			AddSubColliderToChildren (child);

			if (child.GetComponent<Renderer>() != null) {
				GameObject gameObj = new GameObject ();
				gameObj.transform.parent = transform;
				BoxCollider2D col = gameObj.AddComponent<BoxCollider2D> ();
				col.size = Vector2.one * 2;
				gameObj.transform.position = child.GetComponent<Renderer>().bounds.center;
				gameObj.layer = LayerMask.NameToLayer ("extrabonecollider");
			}
		}
	}
	
	/// <summary>
	/// Builds the same union of renderer bounds that BoneControls computes while dragging, so the
	/// two boxes are comparable on release; helper children are skipped.
	/// </summary>
	private void AddChildrenToBounds ( Transform child ){
		foreach (Transform childOfChild in child) {
			if (childOfChild.gameObject.layer == LayerMask.NameToLayer ("extrabonecollider")) {
				continue;
			}
			if (childOfChild.GetComponent<Renderer> ()) {
				origBounds.Encapsulate (childOfChild.GetComponent<Renderer>().bounds.min);
				origBounds.Encapsulate (childOfChild.GetComponent<Renderer>().bounds.max);
			}
			AddChildrenToBounds (childOfChild);
		}
	}
	
	private void Start () {
		hasSet = false;
		hasLanded = false;
		origPos = transform.position;
		origEul = gameObject.transform.eulerAngles;
		origBounds = GetComponent<Renderer>().bounds;
		AddChildrenToBounds (transform);
		GetComponent<SpriteRenderer>().color = Color.grey;
		GetComponent<SpriteRenderer>().sortingOrder = 1;
		foreach (Transform child in transform) {
			if (child.gameObject.layer == LayerMask.NameToLayer ("extrabonecollider")) {
				continue;
			}
			if (child.GetComponent<SpriteRenderer>() != null) {
				child.GetComponent<SpriteRenderer>().color = Color.grey;
				child.GetComponent<SpriteRenderer>().sortingOrder = 1;
			}
		}
		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		if (GetComponent<Renderer>() != null) {
			GameObject gameObj = new GameObject ();
			gameObj.transform.parent = transform;
			BoxCollider2D col = gameObj.AddComponent<BoxCollider2D> ();
			col.size = Vector2.one * 2;
			gameObj.transform.position = GetComponent<Renderer>().bounds.center;
			gameObj.layer = LayerMask.NameToLayer ("extrabonecollider");
		}
		AddSubColliderToChildren (transform);
	}

	private void FixedUpdate () {
		if (hasSet == true) {
			return;
		}
		// A piece flung more than 20 units from the origin is put back at the origin.
		if (Vector3.Distance (transform.position, Vector3.zero) > 20) {
			transform.position = Vector3.zero;
		}
		if (hasLanded == false) {
			// A piece counts as landed when the bombs have gone off, the body is exactly still,
			// and a downward ray from its position hits more than one collider.
			if (BlowBomb.s_hasDetonated == true && GetComponent<Rigidbody2D>().velocity == Vector2.zero && Physics2D.RaycastAll (transform.position, -transform.up * 1f).Length > 1) {
				GetComponent<Rigidbody2D>().drag = 50;
				hasLanded = true;
				GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Discrete;
			}
		} else {
			// Any motion after landing clears the flag, so a piece can only be grabbed while at
			// rest.
			if (GetComponent<Rigidbody2D>().velocity != Vector2.zero) {
				GetComponent<Rigidbody2D>().drag = 0;
				hasLanded = false;
			}
		}
	}

	void ShowResults () {
		transform.parent.GetComponent<Animation>().Stop ();
		Instantiate (Resources.Load ("prefabs/results"), Vector3.zero, Quaternion.identity);
	}


	public void SetMe () {
		switch (Random.Range (0, 3)) {
			case 0:
				SfxManager.instance.PlayBone1 ();
				break;
			case 1:
				SfxManager.instance.PlayBone2 ();
				break;
			case 2:
				SfxManager.instance.PlayBone3 ();
				break;
		}

		hasSet = true;
		transform.position = origPos;
		transform.eulerAngles = origEul;
		// Kinematic with its own colliders off, the piece stays put; its helper colliders stay on,
		// but BoneControls has cleared hasLanded and FixedUpdate now returns early, so the piece
		// cannot be picked again.
		GetComponent<Rigidbody2D>().isKinematic = true;
		GetComponent<Collider2D>().enabled = false;
		GetComponent<SpriteRenderer>().color = Color.white;
		GetComponent<SpriteRenderer>().sortingOrder = 0;
		foreach (Transform child in transform) {
			if (child.gameObject.layer == LayerMask.NameToLayer ("extrabonecollider")) {
				continue;
			}
			child.GetComponent<Collider2D>().enabled = false;
			child.GetComponent<SpriteRenderer>().color = Color.white;
			child.GetComponent<SpriteRenderer>().sortingOrder = 0;
		}


		GameManager.s_curPieces++;
		// s_totalPieces comes from BlowBomb; with 8 pieces, the eighth placement ends the game.
		if (GameManager.s_curPieces >= GameManager.s_totalPieces) {
			GameObject.FindWithTag ("bmg").GetComponent<AudioSource> ().Stop ();
			SfxManager.instance.PlayWin ();
			transform.parent.GetComponent<Animation>().Play ();
			GameManager.s_isGameEnded = true;
			Camera.main.GetComponent<GameManager>().UpBackButton ();
			Invoke ("ShowResults", 2.0f);
		}
	}
}
