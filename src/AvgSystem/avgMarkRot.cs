using UnityEngine;

namespace AvgSystem
{
    public class avgMarkRot : MonoBehaviour
    {
        public float speed = 180;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // speed is in degrees per second. Scaling by deltaTime keeps the spin rate independent
            // of frame rate.
            this.transform.Rotate(0.0f, 0.0f, -speed * Time.deltaTime);
        }
    }
}
