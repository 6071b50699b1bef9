// Stand-in for the Curvy spline asset's controller, not the asset: its track is a straight line
// along +x, on which it moves its transform at Speed units a second of game time.
using UnityEngine;

namespace FluffyUnderware.Curvy.Controllers {
    public class SplineController : MonoBehaviour {
        public float Speed;

        void Update() {
            transform.position += new Vector3(Speed * Time.deltaTime, 0, 0);
        }
    }
}
