/*
 * Sizes the attached UI2DSprite background to a fixed width and a height chosen from the current
 * ScreenAdapt.screenRate, once at Start and again whenever Adapt is called.
 */
using UnityEngine;

public class BgAdapt : MonoBehaviour
{
    void Start()
    {
        Adapt();
    }

    public void Adapt()
    {
        UI2DSprite uiSprite = GetComponent<UI2DSprite>();
        uiSprite.width = 1282;
        uiSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;

        // Screen rates other than the three listed leave the height as it was.
        switch (ScreenAdapt.screenRate)
        {
            case ScreenAdapt.ScreenRate.three_two:
                uiSprite.height = 855;
                break;

            case ScreenAdapt.ScreenRate.four_three:
                uiSprite.height = 965;
                break;

            case ScreenAdapt.ScreenRate.sixteen_nine:
                uiSprite.height = 722;
                break;
        }
    }
}
