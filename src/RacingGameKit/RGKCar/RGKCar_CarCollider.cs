/*
 * Reports through IsInside whether this object's collider touched any trigger during the latest
 * physics step, and exposes that collider as Body.
 */
using UnityEngine;

namespace RacingGameKit.RGKCar
{
    public class RGKCar_CarCollider : MonoBehaviour {

        private Collider body;

        public Collider Body
        {
          get { return body; }
        }
        
        private bool isInside; 

        public bool IsInside
        {
          get { return isInside; }
        }



        private void Awake() {
            
            body = this.collider;

            isInside = false;
        }

        private void FixedUpdate () {

            // Cleared each physics step; OnTriggerStay sets it again while an overlap lasts.
            isInside = false;
        }
        
        private void OnTriggerStay( Collider other ) {

            new WaitForFixedUpdate();
            isInside = true;
        }
    }

}
