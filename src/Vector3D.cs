/*
 * Mutable 3D vector with in-place add, subtract, scale, divide and set, each returning this so
 * calls can be chained; constructors and ToArray copy the components.
 */
using UnityEngine;

public class Vector3D
{
    public float x;
    public float y;
    public float z;

    public Vector3D()
    {
        x = 0;
        y = 0;
        z = 0;
    }

    public Vector3D(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Vector3D(Vector3D other)
    {
        this.x = other.x;
        this.y = other.y;
        this.z = other.z;
    }

    public float[] ToArray()
    {
        return new float[3] { x, y, z };
    }


    /// <summary>
    /// Modifies this vector rather than returning a new one: a.Add(b) changes a.
    /// </summary>
    public Vector3D Add(Vector3D other)
    {
        this.x += other.x;
        this.y += other.y;
        this.z += other.z;
        return this;
    }

    public Vector3D Sub(Vector3D other)
    {
        this.x -= other.x;
        this.y -= other.y;
        this.z -= other.z;
        return this;
    }

    public Vector3D Mult(float k)
    {
        this.x *= k;
        this.y *= k;
        this.z *= k;
        return this;
    }

    public Vector3D Div(float k)
    {
        // Dividing by zero gives infinities or NaN by float rules.
        this.x /= k;
        this.y /= k;
        this.z /= k;
        return this;
    }

    public Vector3D Set(Vector3D other)
    {
        this.x = other.x;
        this.y = other.y;
        this.z = other.z;
        return this;
    }

    public Vector3D Set(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        return this;
    }
}
