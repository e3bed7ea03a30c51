/*
 * Lets the player drag bone pieces once the bombs have gone off, and judges each drop. A press
 * picks a landed piece under the pointer, holding pulls it with forces, and a release restores its
 * physics and either snaps it home via BoneStats.SetMe, when its bounds overlap the original ones,
 * or counts a mistake.
 */
using UnityEngine;

public class BoneControls : MonoBehaviour {
	public static int s_mistakes = 0;

	private int boneLayer;
	private GameObject selectedObject;
	private Bounds currBounds;

	/// <summary>
	/// Grows currBounds by every descendant renderer, so a piece with sub-sprites is judged by its
	/// whole outline; the helper collider objects have no renderer and add nothing.
	/// </summary>
	private void AddChildrenToBounds ( Transform child ){
		foreach (Transform childOfChild in child) {
			if (childOfChild.GetComponent<Renderer> ()) {
				currBounds.Encapsulate (childOfChild.GetComponent<Renderer>().bounds.min);
				currBounds.Encapsulate (childOfChild.GetComponent<Renderer>().bounds.max);
			}
			AddChildrenToBounds (childOfChild);
		}
	}

	private void Start () {
		s_mistakes = 0;
		boneLayer = 1 << LayerMask.NameToLayer ("bones") | 1 << LayerMask.NameToLayer ("extrabonecollider");
	}

	private void Update () {
		if (BlowBomb.s_hasDetonated == false) {
			return;
		}
		
		if (GameManager.s_isGameEnded == true) {
			return;
		}

		if ( Input.GetMouseButtonDown ( 0 ) ) {
			Vector2 touchPositionClick = new Vector2 ( Camera.main.ScreenToWorldPoint ( Input.mousePosition ).x, Camera.main.ScreenToWorldPoint ( Input.mousePosition ).y );
			// A zero direction and distance make this a point test: it returns a collider under
			// the pointer on the bones or helper-collider layers.
			RaycastHit2D hit = Physics2D.Raycast ( touchPositionClick, Vector2.zero, 0f, boneLayer );
			if (hit.collider != null) {
				selectedObject = hit.collider.gameObject;

				//if selected object was part of a bone, take the bone
				if ( selectedObject.transform.parent.gameObject.layer == LayerMask.NameToLayer ("bones") ) {
					selectedObject = selectedObject.transform.parent.gameObject;
				}

				if ( selectedObject.GetComponent<BoneStats>().hasLanded == false ) {
					selectedObject = null;
					return;
				}
				// The new layer takes the piece out of boneLayer while it is held; with no gravity
				// and heavy drag, the pull below steers it.
				selectedObject.layer = LayerMask.NameToLayer ("selectedbone");
				selectedObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
				selectedObject.GetComponent<Rigidbody2D>().drag = 50.0f;
				selectedObject.GetComponent<Rigidbody2D>().gravityScale = 0;
				currBounds = selectedObject.GetComponent<Renderer>().bounds;
				AddChildrenToBounds (selectedObject.transform);
			}
		}

		if ( Input.GetMouseButton ( 0 ) && selectedObject != null ) {
			selectedObject.GetComponent<Rigidbody2D>().drag = 50.0f;
			Vector2 mouseDest = new Vector2 (Camera.main.ScreenToWorldPoint (Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
			// Force grows with distance: 1 unit away at deltaTime 0.016 gives about 472, and drag
			// 50 damps it.
			selectedObject.GetComponent<Rigidbody2D>().AddForce ((mouseDest - new Vector2 (selectedObject.transform.position.x, selectedObject.transform.position.y)) * Time.deltaTime * 29500);
			currBounds = selectedObject.GetComponent<Renderer>().bounds;
			AddChildrenToBounds (selectedObject.transform);
		}

		if ( Input.GetMouseButtonUp ( 0 ) && selectedObject != null ) {
			selectedObject.layer = LayerMask.NameToLayer ("bones");
			selectedObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
			selectedObject.GetComponent<Rigidbody2D>().gravityScale = 1;
			selectedObject.GetComponent<Rigidbody2D>().drag = 0;
			selectedObject.GetComponent<Rigidbody2D>().AddTorque (Random.Range(-10f, 10f));
			selectedObject.GetComponent<BoneStats>().hasLanded = false;
			// Any overlap of the axis-aligned boxes counts as correct, so a drop only needs to be
			// near the home spot.
			if (selectedObject.GetComponent<BoneStats>().origBounds.Intersects (currBounds)) {
				selectedObject.GetComponent<BoneStats>().SetMe ();
			} else {
				SfxManager.instance.PlayError();
				s_mistakes++;
			}
			selectedObject = null;
		}
	}
}
