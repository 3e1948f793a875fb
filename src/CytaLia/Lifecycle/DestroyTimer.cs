using UnityEngine;

namespace CytaLia.Lifecycle
{
    /// <summary>
    /// A class that destroys an object it is attached to after it has survived a certain amount of lifetime
    /// </summary>
    public class DestroyTimer : MonoBehaviour
    {

        public float Lifetime;

        private float startTime;

        void Start()
        {
            startTime = Time.time;
        }

        void Update()
        {
            // Counts from Start. A Lifetime of zero or less destroys the object on the first
            // Update.
            if( Time.time - startTime >= Lifetime )
                Destroy( gameObject );
        }

    }

}
