using UnityEngine;

using CytaLia.Control;

namespace CytaLia.Movement
{
    /// <summary>
    /// A force component that allows an object to 'charge', or be slightly accelerated in a parallel-to-motion stream.
    /// Requires a Rigidbody2D component on the same object
    /// </summary>
    public class MovementCharge : ButtonPressControllable
    {

        public float SpeedBoost = 12;
        public float SustainAccel = 40;
        Rigidbody2D rb2;

        void FixedUpdate()
        {

            // The trigger is latched, so a press between physics steps is not lost. It takes
            // precedence over Held and is consumed here.
            if( Controls.isTriggered() ) {
                Controls.Clear();

                Charge();

            }
            else if( Controls.Held ) {
                Sustain();
            }

        }

        void Charge()
        {
            // The boost follows the current velocity. A body at rest gets nothing, and the trigger
            // is still consumed.
            Vector2 dir = rb2.velocity.normalized;
            if( dir == Vector2.zero ) return;

            Vector2 accelEq = dir * SpeedBoost;
            // A mass-scaled impulse is a pure velocity change: SpeedBoost 12 adds 12 units/s
            // whatever the mass.
            Vector2 forceEq = rb2.mass * accelEq;
            rb2.AddForce( forceEq, ForceMode2D.Impulse );
        }

        void Sustain()
        {
            Vector2 dir = rb2.velocity.normalized;
            if( dir == Vector2.zero ) return;

            // A continuous force scaled by mass, so the acceleration is SustainAccel for any mass.
            Vector2 accelEq = dir * SustainAccel;
            Vector2 forceEq = rb2.mass * accelEq;
            rb2.AddForce( forceEq );
        }

        public void Start()
        {
            rb2 = GetComponent<Rigidbody2D>();
        }

    }

}
