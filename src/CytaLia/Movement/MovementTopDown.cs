using UnityEngine;

using CytaLia.Control;

namespace CytaLia.Movement
{
    /// <summary>
    /// A component that provides acceleration, friction/drag, and speed limiting in four axes of movement.  Specifically for top-down games.
    /// Requires a Rigidbody2D component on the same object.
    /// </summary>
    public class MovementTopDown : FourWayControllable
    {

        public float MoveAcceleration = 80; //We eschew units
        public float MoveFriction = 40;
        public float SpeedLimit = 6;

        Rigidbody2D rb2;

        private Vector2 forceAccel = Vector2.zero;
        private Vector2 forceFriction = Vector2.zero;

        public void FixedUpdate()
        {
            ApplyAcceleration();

            ApplyFriction();
        }

        private void ApplyAcceleration()
        {
            // Above the limit no input force is added, but speed is not clamped. Friction alone
            // brings it back down.
            if( rb2.velocity.magnitude > SpeedLimit ) {
                forceAccel = Vector2.zero;
            }
            else {
                Vector2 moveDir = controls.GetAsVector();
                Vector2 dirAccelEq = moveDir * MoveAcceleration;
                forceAccel = rb2.mass * dirAccelEq;

                rb2.AddForce( forceAccel );
            }
        }

        private void ApplyFriction()
        {
            Vector2 movement = rb2.velocity;

            // Opposes velocity, capped at what would just stop the body this step, so it never
            // reverses motion. Speed 0.5 at dt 0.02 gives 25, below 40. It also acts while input
            // is held, so net drive is 80 - 40 = 40.
            Vector2 dirAccelEq = -movement.normalized * Mathf.Min( MoveFriction, movement.magnitude / Time.deltaTime );

            forceFriction = rb2.mass * dirAccelEq;
            rb2.AddForce( forceFriction );
        }

        public void Start()
        {
            rb2 = GetComponent<Rigidbody2D>();
        }

    }

}
