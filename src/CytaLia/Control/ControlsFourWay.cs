using UnityEngine;
using System.Collections.Generic;

namespace CytaLia.Control
{
    /// <summary>
    /// Class to define the set of direction commands for a true false valued control scheme for a controllable object.
    /// Also provides helper functions for converting those directions into 2D vectors in various ways.
    /// </summary>
    public class ControlsFourWay
    {

        public enum ControlDir
        {
            Up, Left, Down, Right
        }

        /// <summary>
        /// The constructor fills all four keys, so Get always finds its key.
        /// </summary>
        private Dictionary<ControlDir, bool> inputs;

        public ControlsFourWay()
        {
            inputs = new Dictionary<ControlDir, bool>();
            Clear();
        }

        /// <summary>
        /// Sets all directions back to false
        /// </summary>
        public void Clear()
        {
            inputs[ ControlDir.Up ] = inputs[ ControlDir.Left ] = inputs[ ControlDir.Down ] = inputs[ ControlDir.Right ] = false;
        }

        /// <summary>
        /// Set an individual control key to a specific value
        /// </summary>
        public void Set( ControlDir dir, bool value = true )
        {
            inputs[ dir ] = value;
        }

        public bool Get( ControlDir dir )
        {
            return inputs[ dir ];
        }

        public Vector2 GetAsVector()
        {
            Vector2 res = Vector2.zero;

            // Up beats Down and Right beats Left. Holding both opposites gives that axis the first
            // one, not zero.
            if( Get( ControlDir.Up ) ) res += new Vector2( 0f, 1f );
            else if( Get( ControlDir.Down ) ) res += new Vector2( 0f, -1f );

            if( Get( ControlDir.Right ) ) res += new Vector2( 1f, 0f );
            else if( Get( ControlDir.Left ) ) res += new Vector2( -1f, 0f );

            // Diagonals are scaled to unit length so they are no faster than one direction: (1,1)
            // becomes about (0.707,0.707). Zero is returned as is.
            if( res != Vector2.zero )
                res = res.normalized;

            return res;
        }

        /// <summary>
        /// Same Right-over-Left priority. The result is unit length or zero.
        /// </summary>
        public Vector2 GetHorizVector()
        {
            Vector2 res = Vector2.zero;

            if( Get( ControlDir.Right ) ) res = new Vector2( 1f, 0f );
            else if( Get( ControlDir.Left ) ) res = new Vector2( -1f, 0f );

            return res;
        }

        public Vector2 GetVertVector()
        {
            Vector2 res = Vector2.zero;

            if( Get( ControlDir.Up ) ) res = new Vector2( 0f, 1f );
            else if( Get( ControlDir.Down ) ) res = new Vector2( 0f, -1f );

            return res;
        }

    }

}
