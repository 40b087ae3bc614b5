/*
 * Applies wall-contact effects to the player's car, and only while a race is running. On first
 * contact it takes durability (except on map id 1), refreshes the HP and energy display, shows the
 * wall tip, destroys the car at zero HP and starts a timer. While contact lasts, it starts
 * friction once and recovers a car that has stayed against the wall without moving forward.
 * Leaving the wall removes the effect and clears the timer.
 */
using UnityEngine;
using System.Linq;

public class WallColliderManager : MonoBehaviour
{

    //恢复计时的开始时间
    private float recoverStartTime = 0;
    //自动恢复计时时间
    private float autoRecoverTime = 0;

    /// <summary>
    /// Relative velocity in the car's local space, so its z component is speed along the car's
    /// forward axis.
    /// </summary>
    private Vector3 velocity;

    void OnCollisionEnter(Collision collision)
    {
        if (!GameManager.isGaming)
        {
            return;
        }

        if (collision.rigidbody.name.Contains("Car") && collision.rigidbody.name.Equals("Car"))
        {
            //如果不是无伤关卡减少耐久度
            if (GameManager.stMapInfo.id != 1)
            {
                //开始损失HP
                if (!GameManager.currentCar.isShield)
                {
                    // Damage is 5 scaled by the passive bonus and then truncated, so a bonus of
                    // 1.5 takes 7 HP.
                    GameManager.currentCar.curHp -= (int)(5 * GameManager.currentCar.damagePassiveBonus);
                }
                //如果hp <= 0
                GameManager.currentCar.curHp = GameManager.currentCar.curHp < 0 ? 0 : GameManager.currentCar.curHp;
                //ui hp 刷新
                GameManager.currentCar.OnHPChange();
                //ui hp条显示其掉血动画
                StartCoroutine(MainGameUICtrl.instance.ShowHpLosingAnim());
                //香烟hp刷新
                MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
                //香烟能量条刷新
                var val = (2.5f * GameManager.currentCar.energyPassiveBonus) / 60f;
                // The energy value is 2.5 times the energy bonus over 60, so a bonus of 1 gives
                // about 0.042.
                MainGameUICtrl.instance.ShowGameEnergybar(val);

                //在碰撞墙的时候出现Burst炸弹的图片

                DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject, MainGameUICtrl.TipsType.wall);

                //死亡寒酸
                if (GameManager.currentCar.curHp <= 0)
                {
                    StartCoroutine(GameManager.currentCar.CarDestroy());
                }
            }
            //计时本帧快要结束
            recoverStartTime = Time.time;
        }
    }

    void OnCollisionStay(Collision collision)
    {
        if (!GameManager.isGaming)
        {
            return;
        }

        if (collision.rigidbody.name.Contains("Car") && collision.rigidbody.name.Equals("Car"))
        {
            if (!GameManager.currentCar.isFrict)
            {
                GameManager.currentCar.Frict(collision.contacts[0].point);
            }

            if (GameManager.currentCar.tempSpeed <= 80)
                EffectManager.DestroyFrictionEffect();

            autoRecoverTime = Time.time - recoverStartTime;
            velocity = GameManager.currentCar.transform.InverseTransformDirection(collision.relativeVelocity);
            // Recovery needs at least two seconds since the last wall entry and a forward relative
            // speed of at most 1, which is a car pressed against the wall.
            if (autoRecoverTime >= 2 && velocity.z <= 1)
            {
                GameManager.currentCar.RecoverCar();
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (!GameManager.isGaming)
        {
            return;
        }

        if (collision.rigidbody.name.Contains("Car") && collision.rigidbody.name.Equals("Car"))
        {
            EffectManager.DestroyFrictionEffect();
            recoverStartTime = 0;
            autoRecoverTime = 0;
        }
    }
}
