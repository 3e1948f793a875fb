using UnityEngine;

namespace CytaLia.Control
{

    /// <summary>
    /// Abstract class for an object that can be controlled with a few buttons
    /// (one that only needs to fire one KeyDown event). It defines a Controls 
    /// property that can be checked in a child class that IS a behavior.
    /// </summary>
    public abstract class ButtonPressControllable : MonoBehaviour
    {
        /// <summary>
        /// Each component owns one instance. Input components write into it, and the subclass reads
        /// and clears it.
        /// </summary>
        protected ControlsButtonPress controls = new ControlsButtonPress();
        public ControlsButtonPress Controls { get { return controls; } }
    }

}
