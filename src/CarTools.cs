/// <summary>
/// 车辆计算工具.
/// </summary>
public static class CarTools
{
    //0~360 的欧拉角转为 -180~180 的有符号角
    public static float ConvertAngle(float angle)
    {
        // The remainder keeps the sign, so 270 becomes -90 and -200 becomes 160.
        angle = angle % 360f;
        if (angle > 180f)
            return angle - 360f;
        if (angle <= -180f)
            return angle + 360f;
        return angle;
    }

    //米/秒 转 英里/小时
    public static float ConvertMetersPerSecondToMilesPerHour(float metersPerSecond)
    {
        // 10 m/s gives about 22.37 mph.
        return metersPerSecond * 2.23693629f;
    }
}
