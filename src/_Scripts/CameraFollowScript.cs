/*
 * Eases this object toward the target's x and y each frame, holding z at -10. Awake caches the
 * target's PlayerController and the main camera. Start snaps the main camera onto the target once.
 * LateUpdate then follows with SmoothDamp.
 */
using UnityEngine;
using Unity.Mathematics;
using UnityEngine.InputSystem; 
using UnityEngine.InputSystem.XR;
// ReSharper disable Unity.ForLoopCanBeConvertedToWhileLoop

namespace _Scripts
{
    public class CameraFollowScript : MonoBehaviour
    {
        //Variables
        private Vector3 _point;
        private Camera _camera;

        //Variables Mag
        [SerializeField] public Vector3 aimOffset;
        private Vector3 _destination;
        private PlayerController _mag;
        private InputAction _movement;
        private MInputSystem _actions; // New Input
        /// <summary>
        /// Roughly the seconds SmoothDamp takes to close the gap to the destination.
        /// </summary>
        public  float dampTime = 0.5f;
        // the closer the number to zero the faster move
        private float offsetSmoothTime = 0.15f;
        public Transform target;
        public Vector3 currentOffset;
        public Vector3 offsetIdle;
        public Vector3 offsetMoving;
        /// <summary>
        /// SmoothDamp's running velocity, carried between frames by ref and zeroed in Awake.
        /// </summary>
        public Vector3 velocity;
        public Vector3 offsetVelocity;
        
        private float dampTimeOff = 0.2f;
    
        /// <summary>
        /// Caps the follow speed at 50 units per second.
        /// </summary>
        private float offsetMaxSpeed = 50f;
        
        //Params
        private Vector3 _direction =new  Vector3(10, 20, -10);
        private float _lookAheadDistance = 2f;
        
        
        private void Awake()
        {
            // Dereferences target directly, so target must be assigned before Awake runs.
            _mag = target.gameObject.GetComponent<PlayerController>();
            _camera = Camera.main;
            velocity = Vector3.zero;

        }

        private void Start()
        {
            if (target != null )
            {
                // Places the camera on the target so the first frame doesn't ease in from its
                // placed position.
                _camera.transform.position = new Vector3(target.position.x,target.position.y,-10);

            }
        }

        /// <summary>
        /// Runs after all Update calls, so it follows the target's final position for the frame.
        /// </summary>
        private void LateUpdate()
        {
            _destination = target.position;
            // Only x and y are followed, and depth always stays -10.
            _destination.z = -10;
            transform.position = Vector3.SmoothDamp(transform.position, _destination, ref velocity, dampTime,offsetMaxSpeed,Time.deltaTime);
        }
    }
}
