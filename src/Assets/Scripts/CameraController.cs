/*
 * Follows the player horizontally, aiming 3 units ahead of them on x and keeping its own y and z.
 * It moves there with SmoothDamp over about 0.15 s.
 */
using UnityEngine;

namespace Assets
{
    public class CameraController : MonoBehaviour
    {
        public GameObject Vamkirate;

        /// <summary>
        /// Carries SmoothDamp's current speed from one physics step to the next.
        /// </summary>
        Vector3 velocity;
        Vector3 _cameraTarget;

        // Use this for initialization
        void Start()
        {
            _cameraTarget = transform.position;
        }

        // Update is called once per frame
        void FixedUpdate()
        {
            _cameraTarget = new Vector3(Vamkirate.transform.position.x + 3, transform.position.y, transform.position.z);
            transform.position = Vector3.SmoothDamp(transform.position, _cameraTarget, ref velocity, .15f);
        }
    }
}
