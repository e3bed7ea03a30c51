/*
 * On start, spawns 3 to 5 bomb copies as children at (0,-8,0) and animates each one in its own
 * coroutine. After a random wait of 0.5 to 1 s, the bomb gets a random spin and a sideways offset.
 * It then grows to a scale of 1.5, drops to y -4.5 while shrinking back toward 1, and finally
 * receives an impulse toward a random point plus a random torque.
 */
using UnityEngine;
using System.Collections;

public class ThrowBombs : MonoBehaviour
{
	public GameObject bomb;
	
	private IEnumerator GoThrow(GameObject p_bomb)
	{
		yield return new WaitForSeconds(Random.Range(0.5f, 1f));
		p_bomb.transform.Rotate(Vector3.forward * Random.Range(0, 360));
		// Translate uses local axes by default, so the offset runs along the x axis the bomb was
		// just rotated to.
		p_bomb.transform.Translate(new Vector3(Random.Range(-6f, 6f), 0f, 0f));
		Vector3 dest = new Vector3(1.5f, 1.5f, 1.5f);
		while (true)
		{	
			yield return new WaitForFixedUpdate();
			p_bomb.transform.localScale = Vector3.Lerp(p_bomb.transform.localScale, dest, Time.deltaTime * 10f);
			
			// Lerp only approaches its target, so the loop stops within 0.01 and snaps to the
			// exact value.
			if (Vector3.Distance(p_bomb.transform.localScale, dest) < 0.01f)
			{
				p_bomb.transform.localScale = dest;
				break;
			}
		}
		
		dest = new Vector3(p_bomb.transform.position.x, -4.5f, p_bomb.transform.position.z);
		while (true)
		{
			yield return new WaitForFixedUpdate();
			p_bomb.transform.position = Vector3.Lerp(p_bomb.transform.position, dest, Time.deltaTime * 10f);
			
			p_bomb.transform.localScale = Vector3.Lerp(p_bomb.transform.localScale, Vector3.one, Time.deltaTime * 5f);
			
			if (Vector3.Distance(p_bomb.transform.position, dest) < 0.01f)
			{
				p_bomb.transform.position = dest;
				break;
			}
		}
		
		dest = new Vector3(Random.Range(-4f, 4f), Random.Range(-2f, 4f), 0f);
		// The impulse grows with distance. For example, from (2,-4.5,0) to (0,0,0) it is
		// (-10,22.5,0).
		p_bomb.GetComponent<Rigidbody2D>().AddForce((dest - p_bomb.transform.position) * 5f, ForceMode2D.Impulse);
		p_bomb.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-100f, 100f));
	}
	
	// Use this for initialization
	void Start ()
	{
		int bombCount = Random.Range (3, 6);
		for (int i = 0; i < bombCount; i ++)
		{
			GameObject bombObj = Instantiate(bomb, new Vector3(0f, -8f, 0f), Quaternion.identity) as GameObject;
			bombObj.transform.parent = transform;
			StartCoroutine(GoThrow(bombObj));
		}
	}
}
