/*
 * Follows the beacon and destroys whatever enters its trigger.
 */
using UnityEngine;

public class destroyerScript : MonoBehaviour {
	public Transform beacon;
	void Update () {
		transform.position = beacon.position;	
	}
	void OnTriggerEnter(Collider other){
		Destroy (other.gameObject);
	}
}
