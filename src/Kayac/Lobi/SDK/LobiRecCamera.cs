/*
 * Forwards each pre-render event of the camera this component is attached to on to LobiRec.
 */
using UnityEngine;

namespace Kayac.Lobi.SDK
{
    public class LobiRecCamera : MonoBehaviour
    {        
        void OnPreRender()
        {
            LobiRec.CameraPreRender();
        }
        
    }
}
