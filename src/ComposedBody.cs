/*
 * Treats a set of Body2D parts as one body and recomputes its center of mass, inertia and angular
 * momentum about that center from the parts on demand. Rotate_calculateDeltaAlpha gives the spin
 * change needed to move angular momentum toward a target, and Rotate_useDeltaAlpha applies it
 * using the part offsets cached by the last recompute.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComposedBody
{
    protected Vector2D auxVector = new Vector2D();
    protected List<Body2D> bodyParts = new List<Body2D>();
    /// <summary>
    /// Offset of each part from the center of mass, rewritten in place by CalculateCenterOfMass.
    /// </summary>
    protected Dictionary<Body2D, Vector2D> cmParts = new Dictionary<Body2D, Vector2D>();
    protected Vector2D cmPos = new Vector2D();
    protected Vector2D cmVel = new Vector2D();
    protected float cmInertia = 0;
    protected float deltaAngularMomentum = 0;

    public ComposedBody() { }

    public void AddBodyPart(Body2D b)
    {
        this.bodyParts.Add(b);
        // Dictionary.Add throws if the same part is added twice.
        this.cmParts.Add(b, new Vector2D());
    }

    public void RemoveBodyPart(Body2D b)
    {
        this.bodyParts.Remove(b);
        this.cmParts.Remove(b);
    }

    public void CalculateCenterOfMass()
    {
        this.cmPos.Set(0, 0);
        this.cmVel.Set(0, 0);
        int i;
        Body2D b;

        float totalMass = 0;
        int len = this.bodyParts.Count;
        for (i = 0; i < len; i++)
        {
            b = bodyParts[i];
            this.auxVector.Set(b.position).Mult(b.mass);
            this.cmPos.Add(this.auxVector);

            this.auxVector.Set(b.velocity).Mult(b.mass);
            this.cmVel.Add(this.auxVector);

            totalMass += b.mass;
        }
        // Mass-weighted means: masses 1 and 3 at x 0 and 4 give a center at x 3.
        this.cmPos.Div(totalMass);
        this.cmVel.Div(totalMass);

        this.cmInertia = 0;
        this.deltaAngularMomentum = 0;

        for (i = 0; i < len; i++)
        {
            b = bodyParts[i];
            Vector2D cmBody = cmParts[b];
            cmBody.Set(b.position).Sub(this.cmPos);
            this.cmInertia += cmBody.Scalar(cmBody) * b.mass;

            this.deltaAngularMomentum += b.position.Cross(b.velocity) * b.mass;
        }

        // Removing the whole-mass term turns angular momentum about the origin into angular
        // momentum about the center of mass.
        this.deltaAngularMomentum -= this.cmPos.Cross(cmVel) * totalMass;
    }

    public float Rotate_calculateDeltaAlpha(float targetAngularMomentum, float kFilter, float dt)
    {
        this.CalculateCenterOfMass();

        // Example: target 10, current 4, kFilter 0.5, dt 0.02 and inertia 3 give 6·0.5·0.02/3 =
        // 0.02.
        return (targetAngularMomentum - this.deltaAngularMomentum) * kFilter * dt / this.cmInertia;
    }

    public void Rotate_useDeltaAlpha(float dAlpha)
    {
        int len = bodyParts.Count;
        for (int i = 0; i < len; i++)
        {
            Body2D b = bodyParts[i];
            this.auxVector.Set(this.cmParts[b]);
            // The offset turned by PI/2 and scaled by dAlpha is the velocity a part gains by
            // spinning about the center.
            this.auxVector.Rotate(Mathf.PI / 2).Mult(dAlpha);

            b.velocity.Add(this.auxVector);
        }
    }

    public void Update(float dt)
    {
        int len = bodyParts.Count;
        for (int i = 0; i < len; i++)
        {
            bodyParts[i].Update(dt);
        }
        this.CalculateCenterOfMass();
    }

    public void ApplyAcceleration(Vector2D acceleration, float dt)
    {
        int len = bodyParts.Count;
        for (int i = 0; i < len; i++)
        {
            bodyParts[i].ApplyAcceleration(acceleration, dt);
        }
    }

    public Vector2D GetCenterOfMassPosition()
    {
        this.CalculateCenterOfMass();
        // Returns the internal vector itself, which the next recompute overwrites.
        return this.cmPos;
    }

    public Vector2D GetCenterOfMassVelocity()
    {
        this.CalculateCenterOfMass();
        return this.cmVel;
    }
}
