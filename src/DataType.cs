//Tools.LoadDataObject 的资源类型, 决定 Resources 下的目录
public enum DataType
{
    Audio,
    Car,
    Scene,
    Effect,
    CarLight,
    MainGameUI,
    MainMenuUI,
    MainMapUI
}
