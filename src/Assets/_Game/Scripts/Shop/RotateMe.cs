/*
 * Spins its transform about its own up axis at RotateSpeed degrees per second, only after
 * EnableRotater(true). For example, the default of 40 makes a full turn in 9 seconds.
 */
using UnityEngine;

namespace DraraLix.Core.Shop
{
    public class RotateMe : MonoBehaviour
    {
        private bool rotate;

        [SerializeField] private float rotateSpeed = 40f;
        public float RotateSpeed
        {
            get
            {
                return rotateSpeed;
            }
            set
            {
                rotateSpeed = value;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (rotate)
            {
                transform.Rotate(Vector3.up * RotateSpeed * Time.deltaTime);
            }
        }

        public void EnableRotater(bool value)
        {
            rotate = value;
        }
    }
}
