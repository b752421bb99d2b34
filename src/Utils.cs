/*
 * 2D geometry helpers on Vector2D: a signed triangle area, a segment crossing test and the closest
 * point on a segment, plus a depth-first child search by name. Static scratch vectors avoid
 * allocations, so ProjectionPointOnLine returns the same shared instance each call; copy it before
 * the next call.
 */
using UnityEngine;

public class Utils
{
    static Vector2D auxProjectionCalc = new Vector2D();
    static Vector2D auxProjectionResult = new Vector2D();
    static Vector2D auxProjectionVector1 = new Vector2D();
    static Vector2D auxProjectionVector2 = new Vector2D();

    static Vector2D auxTriangleAreaVector1 = new Vector2D();
    static Vector2D auxTriangleAreaVector2 = new Vector2D();

    public static float CalculateTriangleOrientedArea(Vector2D v1, Vector2D v2, Vector2D v3)
    {
        // Returns the cross product of (v2-v1) and (v3-v2), twice the signed area:
        // (0,0),(1,0),(0,1) gives 1, positive for counterclockwise order.
        auxTriangleAreaVector1.Set(v2).Sub(v1);
        auxTriangleAreaVector2.Set(v3).Sub(v2);
        return auxTriangleAreaVector1.Cross(auxTriangleAreaVector2);
    }

    public static bool CheckLinesCrossing(Vector2D l1a, Vector2D l1b, Vector2D l2a, Vector2D l2b)
    {
        // Reports no crossing only when both ends of one segment lie strictly on the same side of
        // the other; touching or collinear ends give area 0 and count as crossing.
        if (CalculateTriangleOrientedArea(l1a, l1b, l2a) * CalculateTriangleOrientedArea(l1a, l1b, l2b) > 0 ||
            CalculateTriangleOrientedArea(l2a, l2b, l1a) * CalculateTriangleOrientedArea(l2a, l2b, l1b) > 0)
        {
            return false;
        }
        return true;
    }

    public static Vector2D ProjectionPointOnLine(Vector2D point, Vector2D line1, Vector2D line2)
    {
        auxProjectionVector1.Set(line2).Sub(line1);
        auxProjectionVector2.Set(point).Sub(line2);
        // Compares dot products from both ends. For segment (0,0)-(2,0): point (1,1) gives -2 and
        // 2, opposite signs, so the result is (1,0). Point (3,1) gives 2 and 6, so it clamps to
        // (2,0).
        float val = auxProjectionVector1.Scalar(auxProjectionVector2);

        auxProjectionVector2.Set(point).Sub(line1);

        if (auxProjectionVector1.Scalar(auxProjectionVector2) * val < 0)
        {
            // A point exactly level with an end makes the product 0 and takes the endpoint branch
            // instead.
            auxProjectionResult.Set(auxProjectionVector2.Projection_MemoryOptimized(auxProjectionVector1, auxProjectionCalc)).Add(line1);
        }
        else
        {
            if (val > 0)
            {
                auxProjectionResult.Set(line2);
            }
            else
            {
                auxProjectionResult.Set(line1);
            }            
        }
        return auxProjectionResult;
    }    

    public static Transform FindChild(Transform parent, string name)
    {
        // The parent itself is not checked. Each child is tested before its own descendants, and
        // the first match wins; null if none.
        int count = parent.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform c = parent.GetChild(i);
            if (c.name == name)
            {
                return c;
            }
            Transform t = Utils.FindChild(c, name);
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }

}
