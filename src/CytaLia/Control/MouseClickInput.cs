using UnityEngine;

namespace CytaLia.Control
{

    /// <summary>
    /// A control input that binds the left or right mouse button, firing only a trigger command for a single button-down
    /// </summary>
    public class MouseClickInput : MonoBehaviour
    {

        public ButtonPressControllable ToControl;
        public bool RightClick = false;

        void Update()
        {

            if( ToControl == null ) return;

            // Reset every frame so Held is true only while the button is down.
            ToControl.Controls.Held = false;

            // Unity's mouse button index: 0 is left, 1 is right.
            int buttonNumber = RightClick ? 1 : 0;

            // Fires on the press frame only. The trigger stays latched until the controllable
            // clears it.
            if( Input.GetMouseButtonDown( buttonNumber ) )
                ToControl.Controls.Trigger();

            if( Input.GetMouseButton( buttonNumber ) )
                ToControl.Controls.Held = true;

        }

        void Start()
        {
            if( ToControl == null )
                Debug.LogError( "ERROR: MouseClickInput on " + gameObject.name + " has not been assigned anything to Control" );

        }

    }

}
