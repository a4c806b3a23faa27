/*
 * Acts at most once. A Player entering the trigger has a half chance, and the body is flung only
 * when a linecast from Target to one unit above the player hits a Player collider first.
 */
using UnityEngine;

public class ScareElement : MonoBehaviour
{
	public Rigidbody Target;
	private bool Enable;
	
	void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player") && !Enable && Random.value > 0.5f) {
			RaycastHit hit;
			if (Physics.Linecast(Target.position, GameUtility.GetPlayer ().transform.position + Vector3.up, out hit) && hit.collider.CompareTag ("Player")) {
				Target.AddForce (RandomVector3 (500f, 800f));
				Target.AddTorque (RandomVector3 (500f, 800f));
				AudioController.Play ("SeeSlender");
				GameUtility.CameraBomb (0.1f);
				Enable = true;
			}
		}
	}

	/// <summary>
	/// Each axis gets a size between min and max and a random sign.
	/// </summary>
	private Vector3 RandomVector3(float min, float max)
	{
		float x = Random.Range (min, max);
		float y = Random.Range (min, max);
		float z = Random.Range (min, max);
		if (Random.value > 0.5f) {
			x = -x;
		}
		if (Random.value > 0.5f) {
			y = -y;
		}
		if (Random.value > 0.5f) {
			z = -z;
		}
		return new Vector3(x, y, z);
	}
}
