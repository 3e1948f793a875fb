using UnityEngine;

namespace CytaLia.Control
{
    /// <summary>
    /// A MouseAim component tells a gameObject which has an assigned 'Aimable' component to aim at wherever the mouse is pointing.
    /// This class is assumed to be on the same object as the 'Aimable' object.  
    /// </summary>
    
    public class MouseAim : MonoBehaviour
    {

        Aimable aim;

        void Start()
        {
            // Looked up once. An Aimable added later is not found, and Update then does nothing.
            aim = GetComponent<Aimable>();
        }
        void Update()
        {
            if( aim == null ) return;

            // Needs a camera tagged MainCamera. The z of the converted point is dropped.
            Vector2 mousePos = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            aim.AimPoint = mousePos;
        }

    }

}
