/// <summary>
/// 车辆高模颜色配置 (sys_carhighmodelcolorsettings), 调用者用 Tools 的换色方法应用.
/// </summary>
public static class CarColorSettingManager
{
    public static SysCarHighModelColorSettings InitCarHighModelColorSetting(int carId)
    {
        return LocalDataDAO.GetObjectInfoById<SysCarHighModelColorSettings>(carId);
    }
}
