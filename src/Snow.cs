/*
 * Links snow emission per distance to the current car's speed: a fixed multiplier of 60 up to
 * speed 100, then five times the speed, so 120 gives 600.
 */
using UnityEngine;

public class Snow : MonoBehaviour {
    private ParticleSystem snow;

    private void Start() {
        snow = GetComponent<ParticleSystem>();
    }

    private void Update() {
        UpdateSnowSpeed();
    }

    private void UpdateSnowSpeed() {
        if (GameManager.currentCar.tempSpeed <= 100) {
            var e = snow.emission;
            e.rateOverDistanceMultiplier = 60;
        }
        else {
            var e = snow.emission;
            e.rateOverDistanceMultiplier = GameManager.currentCar.tempSpeed * 5;
        }
    }
}
