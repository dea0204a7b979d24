/*
 * Moves this object to follow the mouse and forwards pointer events to VRInputModule. Each frame
 * it scales the mouse position into a world position and publishes it. Trigger callbacks track the
 * collider under the cursor, and a left click submits to that collider.
 */
using UnityEngine;
namespace UnityEngine.UI.Extensions{

    [AddComponentMenu("UI/Extensions/VR Cursor")]
    public class VRCursor:MonoBehaviour{

        public float xSens,ySens;
        Collider currentCollider;

        void Update(){
            Vector3 targetpos;
            // Example: a mouse at (200, 100) with both sensitivities at 0.01 gives (2, 0), because
            // y is then shifted down by 1.
            targetpos.x = Input.mousePosition.x * xSens;
            targetpos.y = Input.mousePosition.y * ySens - 1f;
            targetpos.z = transform.position.z;

            transform.position = targetpos;   
            VRInputModule.cursorPosition = transform.position;

            if(Input.GetMouseButtonDown(0)){ 
                if(currentCollider){
                    VRInputModule.PointerSubmit(currentCollider.gameObject);
                }
            }
        }

        void OnTriggerEnter(Collider other){
            VRInputModule.PointerEnter(other.gameObject);
            currentCollider = other;
        }

        void OnTriggerExit(Collider other){
            VRInputModule.PointerExit(other.gameObject);
            // This is cleared on any exit, so only the most recently entered collider is ever
            // tracked.
            currentCollider = null;
        }

    }

}
