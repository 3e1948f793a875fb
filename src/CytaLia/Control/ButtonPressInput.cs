using System.Collections.Generic;
using UnityEngine;

namespace CytaLia.Control
{

    /// <summary>
    /// A simple control scheme where one KeyCode is bound to fire one command.  If you press the button, it sends exactly one trigger pulse and then ignores the button until it is released and pressed again.  While held, the Controls.Held property is also set to true.
    /// </summary>
    public class ButtonPressInput : MonoBehaviour
    {

        /// <summary>
        /// Any key in this list can trigger. Held is true while any one of them is down.
        /// </summary>
        public List<KeyCode> Bindings;
        public ButtonPressControllable ToControl;

        void Update()
        {
            if( ToControl == null || Bindings == null ) return;

            // Held is reset every frame and set again below only while a bound key is down, so a
            // release shows up on the next frame.
            ToControl.Controls.Held = false;

            foreach( KeyCode b in Bindings ) {
                // True only on the press frame, so one press gives one trigger. The trigger stays
                // set until the controllable calls Clear.
                if( Input.GetKeyDown( b ) )
                    ToControl.Controls.Trigger();

                if( Input.GetKey( b ) )
                    ToControl.Controls.Held = true;
            }
        }

        void Start()
        {
            if( ToControl == null )
                Debug.LogError( "ERROR: ButtonPressInput on " + gameObject.name + " has not been assigned anything to Control" );

            if( Bindings == null || Bindings.Count == 0 )
                Debug.LogError( "ERROR: ButtonPressInput on " + gameObject.name + " has no bindings assigned" );
        }

    }

}
