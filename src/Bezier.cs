/*
 * Catmull-Rom spline helpers plus angle utilities. parameterizeCPs measures the curve with
 * curveLength, walks it through Interp to pick points spaced at equal arc length, then pads both
 * ends with controlPointGenerator so the result is itself a valid Interp input. The other methods
 * turn a direction vector into an XZ-plane angle in degrees, or rotate vectors by an angle in
 * degrees.
 */
using UnityEngine;

public class Bezier {
    public Bezier(){}
    public static Vector3[] parameterizeCPs(Vector3[] pts, int ctrlCount, float increment) {
        //在贝塞尔曲线上均摊控制点
        var t = 0.0f;
        var distSinceLast = 0.0f;
        // ctrlCount must be at least 2; for example, a length of 20 with ctrlCount 5 picks a point
        // about every 5 units of curve.
        var averageLength = curveLength(pts) / (ctrlCount - 1);
        // Interp at t = 0 returns pts[1], so the curve starts there rather than at pts[0].
        var lastPos = pts[1];
        var newPos = lastPos;
        var cps = new Vector3[ctrlCount];
        var cpCount = 0;
        cps[cpCount] = pts[1];
        cpCount++;
        for (t =0.0f; t <= 1; t += increment) {
            newPos = Interp(pts, t);
            distSinceLast += Vector3.Distance(newPos, lastPos);
            if (distSinceLast >= averageLength) {
                cps[cpCount] = newPos;
                distSinceLast = 0;
                cpCount++;
            }
            if (cpCount == cps.Length) {
                break;
            }
            lastPos = newPos;
        }
        // The last slot is forced to pts[Length-2], the curve's end at t = 1, even if the walk
        // stopped short of it.
        cps[ctrlCount - 1] = pts[pts.Length-2];
        cps = controlPointGenerator(cps);
        return cps;
    }

    public static Vector3[] controlPointGenerator(Vector3[] path){
		//在首位各添加一个控制点
        var newPath = new Vector3[path.Length + 2];
		System.Array.Copy(path, 0, newPath, 1, path.Length);
     
		// Mirrors the second point through the first: p0 = (0,0,0) and p1 = (1,0,0) give (-1,0,0);
		// the tail is padded the same way.
		newPath[0] = newPath[1] + (newPath[1] - newPath[2]);
		newPath[newPath.Length - 1] = newPath[newPath.Length - 2] + (newPath[newPath.Length - 2] - newPath[newPath.Length - 3]);
    
		return (newPath);
	}

    public static float curveLength(Vector3[] pathPoints) {
        //加上连上首位两点均匀摊的控制点总共贝塞尔曲线上的总点数
        var length = 0.0f;
        //开始测量路线长度
        Vector3 nLast = Interp(pathPoints, 0);
  
        // Uses 20 chords per input point, so 6 points give 120 samples; more chords come closer to
        // the true arc length.
        int chordCount = pathPoints.Length * 20;
        for (int c=1; c<=chordCount; c++) {
            float pct = c / (float)chordCount;
            Vector3 newCurve = Interp(pathPoints, pct);
      
            length += Vector3.Distance(nLast,newCurve);
            nLast = newCurve;
        }
        return length;
    }

    public static  Vector3 Interp(Vector3[] pts,  float t){
		    t = Mathf.Clamp (t, 0, 2);
		    // Needs at least 4 points, and each section runs from B to C. With 6 points and t =
		    // 0.5: currPt = 1 and u = 0.5, which lands halfway between pts[2] and pts[3]. Min
		    // keeps t = 1 on the last section with u = 1.
		    int numSections = pts.Length - 3;
		    int currPt = Mathf.Min(Mathf.FloorToInt (t * numSections), numSections-1);
		    float u = t * numSections - currPt;
		    Vector3 A = pts [currPt];
		    Vector3 B = pts [currPt + 1];
		    Vector3 C = pts [currPt + 2];
		    Vector3 D = pts [currPt + 3];
		    return .5f * (
			      (-A + 3f * B - 3f * C + D) * (u * u * u)
			      + (2f * A - 5f * B + 4f * C - D) * (u * u)
			      + (-A + C) * u
			      + 2f * B);
	}

    public static float PosAngleofVector(Vector3 InputVector) {//输入Vector3方向向量，输出XOZ平面上的方向角（【0，360】）
        // 57.3 approximates degrees per radian; atan2(z, x) turns (0,0,-1) into -90, which becomes
        // 270.
        var angletoReturn = 57.3f * Mathf.Atan2(InputVector.z, InputVector.x);//x轴正向为0方向
        if (angletoReturn < 0) angletoReturn += 360;//【0，360】
        return angletoReturn;
    }

    public static Vector2 rotateAlongZAxis(Vector2 inputVector, float angletoRotate) {//通过变换矩阵转换方向
        Vector2 newVector = Vector2.zero;
        angletoRotate = angletoRotate / 57.3f;
        // Counterclockwise rotation: (1,0) rotated by 90 gives about (0,1).
        newVector.x = Mathf.Cos(angletoRotate) * inputVector.x - Mathf.Sin(angletoRotate) * inputVector.y;
        newVector.y = Mathf.Sin(angletoRotate) * inputVector.x + Mathf.Cos(angletoRotate) * inputVector.y;
        return newVector;
    }
    public static Vector3 RotateY0Vector(Vector3 inputVector, float angletoRotate) {
        Vector3 newVector = Vector3.zero;
        angletoRotate = angletoRotate / 57.3f;
        // Same rotation in the XZ plane, with y left at 0; (1,0,0) rotated by 90 gives (0,0,1),
        // which PosAngleofVector reads as 90.
        newVector.x = Mathf.Cos(angletoRotate) * inputVector.x - Mathf.Sin(angletoRotate) * inputVector.z;
        newVector.z = Mathf.Sin(angletoRotate) * inputVector.x + Mathf.Cos(angletoRotate) * inputVector.z;
        return newVector;
    }
}
