/*
 * Models a damped spring between two Body2D objects with stiffness k, damping c and rest length d.
 * CalculateForce builds the force on the second body from stretch beyond the rest length plus
 * damping from relative velocity. The two-body Apply pushes both bodies equally and oppositely,
 * while the fixed-body Apply moves only the dynamic body.
 */
using UnityEngine;

public class SpringShockAbsorber
{
    private float c, k, distEquilibrium;

    private Vector2D auxDeltaPos = new Vector2D(),
        auxDeltaPos_DiffEq = new Vector2D(),
        auxDeltaPos_Eq = new Vector2D(),
        auxDeltaVel = new Vector2D(),
        auxForce = new Vector2D(),
        auxForceC = new Vector2D(),
        auxForceK = new Vector2D(),
        auxProjection = new Vector2D();

    public SpringShockAbsorber(float k, float c, float d)
    {
        this.k = k;
        this.c = c;
        this.distEquilibrium = d;
    }

    private Vector2D CalculateForce(Body2D b1, Body2D b2)
    {
        this.auxDeltaPos.Set(b2.position).Sub(b1.position);
        this.auxDeltaPos_Eq.Set(this.auxDeltaPos).Mult(this.distEquilibrium / this.auxDeltaPos.Magnitude());
        this.auxDeltaPos_DiffEq.Set(this.auxDeltaPos).Sub(this.auxDeltaPos_Eq);
        // Example: bodies 3 apart along x with d 2 and k 10 give a stretch of (1,0) and a force of
        // (-10,0), which pulls b2 back.
        this.auxForceK.Set(this.auxDeltaPos_DiffEq).Mult(-this.k);

        this.auxDeltaVel.Set(b2.velocity).Sub(b1.velocity).Projection_MemoryOptimized(auxDeltaPos, auxProjection);
        this.auxForceC.Set(this.auxDeltaVel.Projection_MemoryOptimized(auxDeltaPos, auxProjection)).Mult(-this.c);

        this.auxForce.Set(this.auxForceK).Add(this.auxForceC);
        return this.auxForce;
    }

    public float Apply(Body2D b1, Body2D b2, float dt)
    {
        this.auxForce.Set(this.CalculateForce(b1, b2));

        b2.ApplyForce(this.auxForce, dt);
        this.auxForce.Mult(-1);
        b1.ApplyForce(this.auxForce, dt);
        // Returns the force magnitude, which is the same for both bodies.
        return this.auxForce.Magnitude();
    }

    public float Apply(Body2D dynamicBody, Body2D fixedBody, Vector2D fixedBodyNormal, float dt)
    {
        this.auxForce.Set(this.CalculateForce(dynamicBody, fixedBody));

        float F = this.auxForce.Magnitude();
        // Only the component taken against fixedBodyNormal is applied, negated so it acts on the
        // dynamic body; F keeps the full magnitude.
        this.auxForce.Projection_MemoryOptimized(fixedBodyNormal, this.auxProjection).Mult(-1);
        dynamicBody.ApplyForce(this.auxForce, dt);
        return F;
    }
}
