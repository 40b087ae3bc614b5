/*
 * Calls `RecoverCar` on any AI car whose tag contains "CarAI" when it enters this trigger.
 */
using UnityEngine;

public class CarTailTrigger : MonoBehaviour {
    void OnTriggerEnter(Collider other) {
        if (other.tag.Contains("CarAI")) {
            other.GetComponent<CarAICtrl>().RecoverCar();
        }
    }
}
