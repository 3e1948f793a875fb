/*
 * Shared ground sensing for platformer components. It caches the Rigidbody2D, Collider2D and
 * Animator, then casts three rays along the object's own down axis from the collider's left side,
 * centre and right side. From these it reports grounded state and an averaged ground normal. Each
 * FixedUpdate it sets the Animator's Jump bool from that state, and sibling movement and jump
 * components call the same queries during their own physics steps.
 */
using UnityEngine;

using CytaLia.Control;

namespace CytaLia.Movement
{
    public class PlatformerCore : MonoBehaviour
    {
        public Rigidbody2D rb2 { get; private set; }

        public Collider2D c2 { get; private set; }

        public Animator anim { get; private set; }

        /// <summary>
        /// ~0 sets every bit, so by default rays hit colliders on all layers.
        /// </summary>
        public LayerMask WalkOnLayers = ~(0);

        //The smallest horizontal movement speed that causes the character to switch to the Running animation
        public float SpeedMinToChangeAnimation = 1f;

        public float GroundCheckProbeLength = 0.8f;

        /// <summary>
        /// Set in Start to 98% of the collider's world-space half-width (extents), e.g. 0.49 for a
        /// collider 1 unit wide; the side probes start this far left and right of centre.
        /// </summary>
        private float colliderWidth;

        public string DEBUG;

        public void Start()
        {
            rb2 = GetComponent<Rigidbody2D>();

            c2 = gameObject.GetComponent<Collider2D>();
            anim = gameObject.GetComponent<Animator>();

            //check collider width for when we need to raycast left/right
            colliderWidth = ( c2.bounds.extents.x * 0.98f );
        }


        void FixedUpdate()
        {
            UpdateAnimations();
        }

        void UpdateAnimations()
        {

            if( IsTouchingGround() ) {
                anim.SetBool( "Jump", false );
            }
            else {
                anim.SetBool( "Jump", true );
                // Leaving the ground also clears Run, which PlatformerHorizontalMovement sets only
                // while grounded.
                anim.SetBool( "Run", false );
            }
        }


        public bool IsTouchingGround()
        {

            Vector2 center = c2.bounds.center;
            // Going through local space offsets the side probes along the object's own x axis, so
            // they follow its rotation.
            Vector2 centerLocal = transform.InverseTransformPoint( center );
            Vector2 left = transform.TransformPoint( new Vector2( centerLocal.x - colliderWidth, centerLocal.y ) );
            Vector2 right = transform.TransformPoint( new Vector2( centerLocal.x + colliderWidth, centerLocal.y ) );

            RaycastHit2D groundLeft = Physics2D.Raycast( left, -transform.up, GroundCheckProbeLength, WalkOnLayers );
            RaycastHit2D groundCenter = Physics2D.Raycast( center, -transform.up, GroundCheckProbeLength, WalkOnLayers );
            RaycastHit2D groundRight = Physics2D.Raycast( right, -transform.up, GroundCheckProbeLength, WalkOnLayers );

            Debug.DrawLine( left, (Vector3) left - transform.up * GroundCheckProbeLength );
            Debug.DrawLine( center, (Vector3) center - transform.up * GroundCheckProbeLength );
            Debug.DrawLine( right, (Vector3) right - transform.up * GroundCheckProbeLength );

            DEBUG = "" + rb2.velocity.magnitude;
            
            // True when any of the three probes hits a collider.
            return !( groundLeft.collider == null && groundCenter.collider == null ) || ( groundRight.collider != null );
        }




        public Vector2 GetAvgNormalToGround()
        {
            Vector2 center = c2.bounds.center;
            Vector2 centerLocal = transform.InverseTransformPoint( center );
            Vector2 left = transform.TransformPoint( new Vector2( centerLocal.x - colliderWidth, centerLocal.y ) );
            Vector2 right = transform.TransformPoint( new Vector2( centerLocal.x + colliderWidth, centerLocal.y ) );

            // These probes reach 1.5 times further than those in IsTouchingGround, so ground
            // slightly beyond the grounded range still contributes a normal.
            RaycastHit2D groundLeft = Physics2D.Raycast( left, -transform.up, 1.5f*GroundCheckProbeLength, WalkOnLayers );
            RaycastHit2D groundCenter = Physics2D.Raycast( center, -transform.up, 1.5f * GroundCheckProbeLength, WalkOnLayers );
            RaycastHit2D groundRight = Physics2D.Raycast( right, -transform.up, 1.5f * GroundCheckProbeLength, WalkOnLayers );

            Vector2 sum = Vector2.zero;
            int count = 0;

            if( groundLeft.collider != null ) {
                sum += groundLeft.normal;
                count++;
            }
            if( groundCenter.collider != null ) {
                sum += groundCenter.normal;
                count++;
            }
            if( groundRight.collider != null ) {
                sum += groundRight.normal;
                count++;
            }

            // With no hits the result is zero; otherwise it is the plain mean of the hit normals,
            // not normalized, e.g. (0,1) and (0.6,0.8) give (0.3,0.9).
            if( count == 0 ) return Vector2.zero;
            else return sum / count;
        }

    }
}
