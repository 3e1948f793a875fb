/*
 * Latches a button press: Trigger sets a flag that stays true until the consumer calls Clear,
 * while input code rewrites Held every frame.
 */
using UnityEngine;

namespace CytaLia.Control
{
    public class ControlsButtonPress
    {

        public bool Held { get; set; }

        private bool triggered;

        public ControlsButtonPress()
        {
            triggered = false;
        }

        public void Clear()
        {
            triggered = false;
        }

        public void Trigger()
        {
            triggered = true;
        }

        public bool isTriggered()
        {
            return triggered;
        }

    }

}
