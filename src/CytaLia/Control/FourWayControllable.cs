using UnityEngine;

namespace CytaLia.Control
{
    /// <summary>
    /// Abstract class for an object that can be controlled with directional input
    /// (one that needs to know what direction the user is holding) and (optionally)
    /// aiming information. 
    /// </summary>
    public abstract class FourWayControllable : MonoBehaviour
    {
        /// <summary>
        /// Each component owns its control state. FourWayInput clears and refills it every frame.
        /// </summary>
        protected ControlsFourWay controls = new ControlsFourWay();
        public ControlsFourWay Controls { get { return controls; } }
    }

}
