/*
 * Drives left and right movement for a platformer from ControlsFourWay state. Each physics step it
 * either pushes along the ground slope taken from PlatformerCore and brakes when no direction is
 * held, or in AirControl mode pushes along the local horizontal axis. It then mirrors the object
 * to face the held direction.
 */
using UnityEngine;

using CytaLia.Control;

namespace CytaLia.Movement
{
    /// <summary>
    /// A component that provides acceleration, friction/drag, and speed limiting in two axes of movement.  Specifically for platformers.
    /// Requires a Rigidbody2D component and Animator component on the same object.
    /// </summary>
    [RequireComponent( typeof( PlatformerCore ) )]
    public class PlatformerHorizontalMovement : FourWayControllable
    {

        private PlatformerCore core;

        public bool AirControl = false;

        public float MoveAcceleration = 80;      //We eschew units
        public float MoveFriction = 50;
        public float SpeedLimit = 6;

        public void Start()
        {
            core = GetComponent<PlatformerCore>();
            // Captures the starting scale so facing flips mirror x without losing the original
            // size.
            normScale = transform.localScale;
            flipScale = new Vector3( -normScale.x, normScale.y, normScale.z );
        }

        Vector3 normScale;
        Vector3 flipScale;


        private Vector2 forceAccel = Vector2.zero;
        private Vector2 forceFriction = Vector2.zero;

        public void FixedUpdate()
        {

            // With AirControl off, forces apply only while grounded; with it on, they apply only
            // while airborne.
            if( core.IsTouchingGround() == ( !AirControl ) ) {
                ApplyAcceleration();
                ApplyFriction();
            }

            UpdateFacing();
        }


        private void ApplyAcceleration()
        {
            // Above SpeedLimit along local x, no push is added this step.
            if( Mathf.Abs( transform.InverseTransformDirection( core.rb2.velocity ).x ) > SpeedLimit ) {
                forceAccel = Vector2.zero;
            }
            else {
                Vector2 dirEq;

                if( AirControl )
                    dirEq = transform.TransformDirection( controls.GetHorizVector() );
                else
                    dirEq = GetParallelToGround();

                if( !AirControl ) {
                    // Run is on only when input yields a nonzero push along the ground.
                    core.anim.SetBool( "Run", ( dirEq != Vector2.zero ) );
                }

                Vector2 dirAccelEq = dirEq * MoveAcceleration;
                forceAccel = core.rb2.mass * dirAccelEq;

                core.rb2.AddForce( forceAccel );
            }
        }


        private Vector2 GetParallelToGround()
        {
            Vector2 gndNorm = core.GetAvgNormalToGround().normalized;
            Vector2 controlDir = controls.GetHorizVector();

            // Rotating the ground normal a quarter turn gives the surface direction: on flat
            // ground (0,1) becomes (1,0) for right and (-1,0) for left, so on a slope the push
            // follows the incline. If no probe hits, the normal is zero and so is the push.
            if( controlDir.x > 0 )
                return RotateRight( gndNorm );
            else if( controlDir.x < 0 )
                return RotateLeft( gndNorm );
            else
                return Vector2.zero;
        }

        //Rotations in vector space (not degrees!)
        private Vector2 RotateRight( Vector2 v )
        {
            return new Vector2( v.y, -v.x );
        }

        private Vector2 RotateLeft( Vector2 v )
        {
            return new Vector2( -v.y, v.x );
        }

        private void ApplyFriction()
        {
            // Brakes only when no horizontal direction is held.
            if( controls.GetHorizVector().magnitude != 0 ) return;


            Vector2 movement = transform.InverseTransformDirection( core.rb2.velocity );

            Vector2 horizMovement = new Vector2( movement.x, 0 );
            // Capping at speed divided by the step avoids overshoot: 0.5 units/s with a 0.02 s
            // step needs 25, below the default 50, so the object stops in one step instead of
            // reversing.
            Vector2 localFriction = -horizMovement.normalized * Mathf.Min( MoveFriction, horizMovement.magnitude / Time.deltaTime );

            Vector2 dirAccelEq = transform.TransformDirection( localFriction );

            forceFriction = core.rb2.mass * dirAccelEq;
            core.rb2.AddForce( forceFriction );
        }


        private void UpdateFacing()
        {
            // Right wins when both are held; with neither, facing stays as it was.
            if( controls.Get( ControlsFourWay.ControlDir.Right ) )
                transform.localScale = normScale;
            else if( controls.Get( ControlsFourWay.ControlDir.Left ) )
                transform.localScale = flipScale;
        }

    }

}
