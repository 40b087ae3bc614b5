/*
 * Spawns a floating label under a parent to show a damage amount: the static opener stores the
 * value on the new component before calling Init, which writes it into the damage widget.
 */
using UnityEngine;

public class HpLoseLabel : GameCtrlBase
{

    private int damage;
    public static GameObject OpenHpLoseLabel(GameObject parent, int _damage)
    {
        var go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/HpLoseLabel"));
        go.name = "HpLoseLabel";
        var mgr = go.GetComponent<HpLoseLabel>();
        mgr.damage = _damage;
        mgr.Init();
        return go;
    }

    protected override void Init()
    {
        this["damage"].Set(damage);
        base.Init();
    }
}
