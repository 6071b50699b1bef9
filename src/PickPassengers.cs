using UnityEngine;

public class PickPassengers : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    /// <summary>
    /// Destroyed so each passenger counts once toward the shared total.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Passengers") {
            CustomController.PickPassengers ++;
            Destroy(other.gameObject);
        }
    }
}
