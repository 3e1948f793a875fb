/*
 * Reads keyboard keys each frame into a FourWayControllable's ControlsFourWay: the controls are
 * cleared, then every binding's held keys set their direction. Several key sets, for example WASD
 * and arrows, can drive one object, and a direction is true if any binding holds it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CytaLia.Control
{

    /// <summary>
    /// A control input that binds a set of four keys as a directional binding, setting the corresponding command to true when key is held
    /// </summary>
    public class FourWayInput : MonoBehaviour
    {

        [Serializable]
        public struct InputBinding
        {
            public KeyCode Up;
            public KeyCode Left;
            public KeyCode Down;
            public KeyCode Right;
        }

        public List<InputBinding> Bindings;
        public FourWayControllable ToControl;

        void Update()
        {
            if( ToControl == null || Bindings == null ) return;

            // Clearing first makes the state reflect only keys held this frame; without it a
            // released key would stay true.
            ToControl.Controls.Clear();

            foreach( InputBinding b in Bindings ) {
                CheckBindingInput( b );
            }
        }

        private void CheckBindingInput( InputBinding b )
        {
            // Opposite keys can both be set; ControlsFourWay's vector helpers then pick Up over
            // Down and Right over Left.
            if( Input.GetKey( b.Up ) )    ToControl.Controls.Set( ControlsFourWay.ControlDir.Up, true );
            if( Input.GetKey( b.Left ) )  ToControl.Controls.Set( ControlsFourWay.ControlDir.Left, true );
            if( Input.GetKey( b.Down ) ) ToControl.Controls.Set( ControlsFourWay.ControlDir.Down, true );
            if( Input.GetKey( b.Right ) ) ToControl.Controls.Set( ControlsFourWay.ControlDir.Right, true );
        }

        void Start()
        {
            if( ToControl == null )
                Debug.LogError( "ERROR: FourWayInput on " + gameObject.name + " has not been assigned anything to Control" );

            if( Bindings == null || Bindings.Count == 0 )
                Debug.LogError( "ERROR: FourWayInput on " + gameObject.name + " has no bindings assigned" );
        }

    }

}
