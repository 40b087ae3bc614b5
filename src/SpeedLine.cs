/*
 * Sets speed-line emission per second to twice the current car's speed every frame during a race;
 * outside a race the last rate is kept.
 */
using UnityEngine;

public class SpeedLine : MonoBehaviour {

    private ParticleSystem speedline;

    private void Start() {
        speedline = GetComponent<ParticleSystem>();
    }

    private void Update() {
        UpdateSpeedLineSpeed();
    }

    private void UpdateSpeedLineSpeed() {
        if (GameManager.isGaming) {
            var e = speedline.emission;
            e.rateOverTimeMultiplier = GameManager.currentCar.tempSpeed * 2;
        }
    }
}
