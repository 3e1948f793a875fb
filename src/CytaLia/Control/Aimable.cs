using UnityEngine;

namespace CytaLia.Control
{
    /// <summary>
    /// Holds the world point an object aims at. MouseAim on the same object sets it each frame.
    /// </summary>
    public class Aimable : MonoBehaviour
    {
        public Vector2 AimPoint;
    }

}
