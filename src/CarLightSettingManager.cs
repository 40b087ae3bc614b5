/*
 * Loads the light row for a scene id and copies its type, intensity, range, colour, culling mask
 * and local pose onto the given light.
 */
using System;
using UnityEngine;

/// <summary>
/// 按场景读取 sys_carlightsettings 并应用到车灯.
/// </summary>
public static class CarLightSettingManager
{
    public static void InitCarLightSetting(int sceneId, Light light)
    {
        SysCarLightSettings settings = LocalDataDAO.GetObjectInfoById<SysCarLightSettings>(sceneId);
        // The stored type must name a LightType member, or Enum.Parse throws.
        light.type = (LightType)Enum.Parse(typeof(LightType), settings.type);
        light.intensity = settings.intensity;
        light.range = settings.range;
        float[] color = Tools.ParseStringToColorRGB(settings.color);
        light.color = new Color(color[0], color[1], color[2]);
        // The mask is a comma-separated list of layer names, combined into one mask.
        light.cullingMask = LayerMask.GetMask(settings.mask.Split(','));
        float[] pos = Tools.ParseStringToVector3(settings.position);
        float[] rot = Tools.ParseStringToVector3(settings.rotation);
        light.transform.localPosition = new Vector3(pos[0], pos[1], pos[2]);
        light.transform.localEulerAngles = new Vector3(rot[0], rot[1], rot[2]);
    }
}
