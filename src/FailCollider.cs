using UnityEngine;

/// <summary>
/// Just past a station: the train reaching it has run past the stop, and the level is lost.
/// StopVehical hides it once the train has stopped at that station.
/// </summary>
public class FailCollider : MonoBehaviour {
    void OnTriggerEnter(Collider other) {
        if (other.tag == "Trains") {
            CustomController.isFail = true;
        }
    }
}
