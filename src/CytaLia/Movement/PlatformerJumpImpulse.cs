using UnityEngine;

using CytaLia.Control;

namespace CytaLia.Movement
{
    /// <summary>
    /// A component that uses the ButtonPressInput to apply a force relative to the 'up' vector of the object that causes jumping.  Requires a Rigidbody2D component on the same object.
    /// </summary>
    [RequireComponent( typeof( PlatformerCore ) )]
    public class PlatformerJumpImpulse : ButtonPressControllable
    {
        private PlatformerCore core;

        public float JumpSpeed = 24;
        public float RiseDecayWhenReleased = 150;

        public void Start()
        {
            core = GetComponent<PlatformerCore>();
        }

        void FixedUpdate()
        {

            // The trigger is consumed even if Jump finds the character airborne, so a mid-air
            // press is dropped, not buffered.
            if( Controls.isTriggered() ) {
                Controls.Clear();

                Jump();

            }
            else if( !Controls.Held ) {

                // Releasing early cuts the rise short, which gives variable jump height.
                Decay();
            }

        }

        void Jump()
        {
            if( !core.IsTouchingGround() ) return;

            Vector2 dir = transform.TransformDirection( new Vector2( 0, 1 ) );
            Vector2 accelEq = dir * JumpSpeed;
            // The mass-scaled impulse adds JumpSpeed to the velocity along local up, on top of the
            // current velocity.
            Vector2 forceEq = core.rb2.mass * accelEq;

            core.rb2.AddForce( forceEq, ForceMode2D.Impulse );
        }

        void Decay()
        {
            // Applies only while airborne and rising.
            if( core.IsTouchingGround() ) return;

            float v = transform.InverseTransformDirection( core.rb2.velocity ).y;

            if( v <= 0 ) return;  //Do not apply extra gravity while descending already.

            Vector2 dir = transform.TransformDirection( new Vector2( 0, -1 ) );
            // Extra downward acceleration on top of gravity.
            Vector2 accelEq = dir * RiseDecayWhenReleased;
            Vector2 forceEq = core.rb2.mass * accelEq;

            core.rb2.AddForce( forceEq );
        }

    }
}
