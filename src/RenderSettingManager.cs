/*
 * Loads the render-settings record for a scene through LocalDataDAO and applies it in one pass.
 * Fog is switched on whatever the record holds and takes the record's colour and density. The
 * ambient light is set next. The main camera then gets the far clip plane, local position and
 * local Euler rotation. Colour strings are read as RGBA floats, and the camera strings as three
 * floats each.
 */
using UnityEngine;

/// <summary>
/// 按场景读取 sys_rendersettings 并应用雾、环境光与主相机.
/// </summary>
public static class RenderSettingManager
{
    public static void InitRenderSetting(int sceneId)
    {
        SysRenderSettings settings = LocalDataDAO.GetObjectInfoById<SysRenderSettings>(sceneId);
        // Colour fields must parse to at least four numbers, and position or rotation fields to at
        // least three, because the indexes below are read directly.
        float[] fog = Tools.ParseStringToColorRGBA(settings.fogColor);
        RenderSettings.fog = true;
        RenderSettings.fogColor = new Color(fog[0], fog[1], fog[2], fog[3]);
        RenderSettings.fogDensity = settings.fogDensity;
        float[] ambient = Tools.ParseStringToColorRGBA(settings.ambientLight);
        RenderSettings.ambientLight = new Color(ambient[0], ambient[1], ambient[2], ambient[3]);
        // Camera.main needs a camera tagged MainCamera in the loaded scene.
        Camera camera = Camera.main;
        camera.farClipPlane = settings.cameraFarClip;
        float[] pos = Tools.ParseStringToVector3(settings.cameraPos);
        float[] rot = Tools.ParseStringToVector3(settings.cameraRot);
        camera.transform.localPosition = new Vector3(pos[0], pos[1], pos[2]);
        camera.transform.localEulerAngles = new Vector3(rot[0], rot[1], rot[2]);
    }
}
