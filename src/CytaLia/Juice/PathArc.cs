using UnityEngine;

namespace CytaLia.Juice
{

    /// <summary>
    /// PathArc is an internal class of JuiceSplatter; it defines the arc-shaped flight path of each splatter particle.
    /// </summary>
    public class PathArc : MonoBehaviour
    {

        //These are set by the parent JuiceSplatter
        public float PeakHeight;
        public float Floor;
        public float XVel;

        public float UpTime = 0.5f;
        
        private float startTime;
        private Vector3 startPos;

        void Start()
        {
            // Captured in Start, after the spawner has set the position.
            startPos = transform.position;
            startTime = Time.time;
        }

        void Update()
        {
            float delta = Time.time - startTime;
            // UpTime must be nonzero.
            float pct = delta / UpTime;           
            
            // A parabola over pct: 0 at pct 0, PeakHeight at pct 0.5, 0 at pct 1, then negative.
            // With PeakHeight 1, pct 1.5 gives -3.
            Vector3 heightEq = new Vector3( 0, PeakHeight * ( -Mathf.Pow( 2*pct-1, 2 ) + 1 ), 0 );
            // Height is 0 on the first frame, so a Floor of zero or above destroys the particle at
            // once.
            if( heightEq.y < Floor ) {
                Destroy( gameObject ); //The particle has fallen down
            }
            else {
                Vector3 xEq = new Vector3( XVel*delta, 0, 0 );
                transform.position = startPos + heightEq + xEq;
            }

        } 

    }

}
