/*
 * Mutable 2D vector whose operations change this instance and return it, so calls chain, as in
 * v.Set(a).Sub(b). As a reference type it is shared when passed; the copy constructor gives an
 * independent copy. Implicit conversions to and from Unity's Vector3 set z to 0 or drop it.
 */
using UnityEngine;

public class Vector2D
{
    public float x;
    public float y;

    public Vector2D()
    {
        this.x = 0;
        this.y = 0;
    }

    public Vector2D(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2D(Vector2D vec)
    {
        this.x = vec.x;
        this.y = vec.y;
    }

    public Vector2D Set(float x, float y)
    {
        this.x = x;
        this.y = y;
        return this;
    }

    public Vector2D Set(Vector2D v)
    {
        this.x = v.x;
        this.y = v.y;
        return this;
    }

    public float[] ToArray()
    {
        return new float[2] { x, y };
    }

    public Vector2D Rotate(float radians)
    {
        float sin = Mathf.Sin(radians);
        float cos = Mathf.Cos(radians);
        // Keeps the old x because y needs it after x is overwritten; rotating (1,0) by π/2 gives
        // about (0,1).
        float oldX = x;
        x = x * cos - y * sin;
        y = oldX * sin + y * cos;
        return this;
    }

    public Vector2D Add(Vector2D other)
    {
        x += other.x;
        y += other.y;
        return this;
    }

    public Vector2D Add(float x, float y)
    {
        this.x += x;
        this.y += y;
        return this;
    }

    public Vector2D Sub(Vector2D other)
    {
        x -= other.x;
        y -= other.y;
        return this;
    }

    public Vector2D Sub(float x, float y)
    {
        this.x -= x;
        this.y -= y;
        return this;
    }

    public Vector2D Mult(float k)
    {
        x *= k;
        y *= k;
        return this;
    }

    public Vector2D Div(float k)
    {
        x /= k;
        y /= k;
        return this;
    }

    public float Scalar(Vector2D other)
    {
        return x * other.x + y * other.y;
    }

    public float Magnitude()
    {
        if (x == 0.0f && y == 0.0f)
        {
            return 0;
        }
        return Mathf.Sqrt(x * x + y * y);
    }

    public Vector2D Normalize()
    {
        float magnitude = Magnitude();
        // A zero vector is left as it is instead of being divided by zero into NaN.
        if (magnitude != 0)
        {
            Div(magnitude);
        }
        return this;
    }

    // Projection of this on the other
    // this is changed
    public Vector2D Projection(Vector2D other)
    {
        // Scales the unit direction of other by the dot product: (3,4) onto (2,0) gives (3,0). A
        // zero other yields (0,0).
        Vector2D normalized = new Vector2D(other).Normalize();
        normalized.Mult(Scalar(normalized));
        Set(normalized);
        return this;
    }

    // Projection of this on the other
    // this is changed
    public Vector2D Projection_MemoryOptimized(Vector2D other, Vector2D memAux)
    {
        // Same result as Projection without allocating; memAux ends up holding the result. It must
        // be distinct from this and from other, or the inputs are overwritten mid-calculation.
        memAux.Set(other).Normalize();
        memAux.Mult(Scalar(memAux));
        Set(memAux);
        return this;
    }

    public float Cross(Vector2D other)
    {
        // z component of the 3D cross product; it is positive when other points counterclockwise
        // from this.
        return x * other.y - y * other.x;
    }

    public bool IsEqual(Vector2D other)
    {
        // Exact float comparison with no tolerance.
        if (x == other.x && y == other.y)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static implicit operator Vector3(Vector2D v)
    {
        return new Vector3(v.x, v.y, 0.0f);
    }

    public static implicit operator Vector2D(Vector3 v)
    {
        return new Vector2D(v.x, v.y);
    }

}
