/*
 * Each frame during gameplay, ties the radial blur's SampleStrength on this camera to the current
 * car's speed.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour
{

    private ImageEffect_RadialBlur imageEffect;

    void Start()
    {
        imageEffect = GetComponent<ImageEffect_RadialBlur>();
    }

    void Update()
    {
        UpdateImageEffectBySpeed();
    }

    private void UpdateImageEffectBySpeed()
    {
        if (GameManager.isGaming)
        {
            // At rest the strength is 1. It rises with tempSpeed relative to maxSpeed, scaled by
            // maxSpeed over 300. Outside gameplay the last value is kept.
            imageEffect.SampleStrength = 1 + (GameManager.currentCar.maxSpeed / 300f) * (GameManager.currentCar.tempSpeed / GameManager.currentCar.maxSpeed);
        }
    }
}
