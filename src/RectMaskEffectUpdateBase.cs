/*
 * Base types for effects that animate a rectangular mask mesh. The base stores the start time,
 * duration and half extents, and the side-to-side type picks which set of vertex indices to move
 * from the elapsed time. Subclasses fill arrIndicesFirst and arrIndicesAfter and call the base
 * UpdateEffect before using arrIndices.
 */
using UnityEngine;

// 矩形遮罩效果的基类
public abstract class RectMaskEffectUpdate {
    protected float startTime;
    protected float totalTime;
    protected float halfHeight;
    protected float halfWidth;

    public RectMaskEffectUpdate(float startTime, float totalTime, float halfHeight, float halfWidth) {
        this.startTime = startTime;
        this.totalTime = totalTime;
        this.halfHeight = halfHeight;
        this.halfWidth = halfWidth;
    }

    public abstract void UpdateEffect(Mesh mesh);
}

// 对称效果: 前半段移动 arrIndicesFirst 的顶点, 后半段移动 arrIndicesAfter 的顶点
public abstract class RectMaskEffectUpdateSideToSide : RectMaskEffectUpdate {
    protected int[] arrIndicesFirst;
    protected int[] arrIndicesAfter;
    protected int[] arrIndices;
    protected float deltaTime;
    protected float halfTotalTime;

    public RectMaskEffectUpdateSideToSide(float startTime, float totalTime, float halfHeight, float halfWidth) : base(startTime, totalTime, halfHeight, halfWidth) {
        halfTotalTime = totalTime * 0.5f;
    }

    public override void UpdateEffect(Mesh mesh) {
        // Elapsed time is capped at totalTime. With totalTime 2, an elapsed 0.8 picks the first
        // set, and 1.5 or later picks the after set.
        deltaTime = Mathf.Min(Time.time - startTime, totalTime);
        arrIndices = deltaTime <= halfTotalTime ? arrIndicesFirst : arrIndicesAfter;
    }
}
