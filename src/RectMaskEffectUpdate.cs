/*
 * Animates the vertices of a rectangular mask mesh over time to reveal what lies under it. Each
 * class takes a start time, a total time and the half-sizes of the rectangle. UpdateEffect reads
 * mesh.vertices, changes the vertices it selects using the time since start, and writes the array
 * back; it is meant to be called every frame. The circle variant splits the total time into eight
 * slices, and the side variants move their vertices across the rectangle after the base step runs.
 */
using UnityEngine;

// 圆周效果
public class RectMaskEffectUpdateCircle : RectMaskEffectUpdate {
    private float timePerTriangle;
    public RectMaskEffectUpdateCircle(float startTime, float totalTime, float halfHeight, float halfWidth) : base(startTime, totalTime, halfHeight, halfWidth) {
        // The sweep is split into eight equal slices, one for each triangle.
        timePerTriangle = totalTime * 0.125f;
    }

    public override void UpdateEffect(Mesh mesh) {
        float runTime = Time.time - this.startTime;
        Vector3[] arrVertex = mesh.vertices;

        // For example, with totalTime 2, each slice lasts 0.25 s. At runTime 0.6, deltaTime is 0.4
        // and curIndex is 3.
        float deltaTime = (runTime % timePerTriangle) / timePerTriangle; //  当前三角形生成的时间
        int curIndex = (int)(runTime / timePerTriangle) + 1;
        // Every vertex from 1 up to curIndex is set by the formula for the current slice. Once
        // curIndex passes 8, the default case leaves the vertices unchanged.
        for (int i = 1; i <= curIndex; i++) {
            switch (curIndex) {
                case 1:
                    arrVertex[i].x = halfWidth * deltaTime;
                    break;
                case 2:
                    arrVertex[i].y = halfHeight - halfHeight * deltaTime;
                    break;
                case 3:
                    arrVertex[i].y = -halfHeight * deltaTime;
                    break;
                case 4:
                    arrVertex[i].x = halfWidth * (1 - deltaTime);
                    break;
                case 5:
                    arrVertex[i].x = -halfWidth * deltaTime;
                    break;
                case 6:
                    arrVertex[i].y = -halfHeight * (1 - deltaTime);
                    break;
                case 7:
                    arrVertex[i].y = halfHeight * deltaTime;
                    break;
                case 8:
                    arrVertex[i].x = (-halfWidth) + halfWidth * deltaTime;
                    break;
                default:
                    break;
            }
        }
        mesh.vertices = arrVertex;
    }
}

public class RectMaskEffectUpdateBToT : RectMaskEffectUpdateSideToSide {
    public RectMaskEffectUpdateBToT(float startTime, float totalTime, float halfHeight, float halfWidth) : base(startTime, totalTime, halfHeight, halfWidth) {
        arrIndicesFirst = new int[] { 4, 5, 6 };
        arrIndicesAfter = new int[] { 0, 3, 4, 5, 6, 7 };
    }

    public override void UpdateEffect(Mesh mesh) {
        // The base step runs first and supplies the deltaTime, halfTotalTime and arrIndices used
        // below.
        base.UpdateEffect(mesh);
        Vector3[] arrVertex = mesh.vertices;
        foreach (var index in this.arrIndices) {
            // y goes from -halfHeight at deltaTime 0, through 0 at halfTotalTime. For example,
            // when deltaTime is halfTotalTime / 2, y is -halfHeight / 2.
            arrVertex[index].y = (deltaTime - halfTotalTime) / halfTotalTime * halfHeight;
        }
        mesh.vertices = arrVertex;
    }
}


//  左右对称效果(从左到右)
public class RectMaskEffectUpdateLToR : RectMaskEffectUpdateSideToSide {
    public RectMaskEffectUpdateLToR(float startTime, float totalTime, float halfHeight, float halfWidth) : base(startTime, totalTime, halfHeight, halfWidth) {
        arrIndicesFirst = new int[] { 6, 7, 8 };
        arrIndicesAfter = new int[] { 0, 1, 5, 6, 7, 8, 9 };
    }
    public override void UpdateEffect(Mesh mesh) {
        base.UpdateEffect(mesh);
        Vector3[] arrVertex = mesh.vertices;
        foreach (var index in this.arrIndices) {
            // x moves left to right, from -halfWidth at deltaTime 0 to 0 at halfTotalTime.
            arrVertex[index].x = (deltaTime - halfTotalTime) / halfTotalTime * halfWidth;
        }
        mesh.vertices = arrVertex;
    }
}

//  右到左
public class RectMaskEffectUpdateRToL : RectMaskEffectUpdateSideToSide {
    public RectMaskEffectUpdateRToL(float startTime, float totalTime, float halfHeight, float halfWidth) : base(startTime, totalTime, halfHeight, halfWidth) {
        arrIndicesFirst = new int[] { 2, 3, 4 };
        arrIndicesAfter = new int[] { 0, 1, 2, 3, 4, 5, 9 };
    }
    public override void UpdateEffect(Mesh mesh) {
        base.UpdateEffect(mesh);
        Vector3[] arrVertex = mesh.vertices;
        foreach (var index in this.arrIndices) {
            // This mirrors the left-to-right effect: x goes from +halfWidth at deltaTime 0 to 0 at
            // halfTotalTime.
            arrVertex[index].x = (halfTotalTime - deltaTime) / halfTotalTime * halfWidth;
        }
        mesh.vertices = arrVertex;
    }
}
