using UnityEngine;

/// <summary>
/// At a station: the train arriving tells CustomController, which stops it there once it has all
/// but stopped.
/// </summary>
public class DestinationCollider : MonoBehaviour {
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Trains") {
            CustomController.isDestination = true;
        }
    }
}
