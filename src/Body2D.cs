/*
 * A point mass in 2D stepped with explicit Euler: forces become accelerations through mass,
 * accelerations change velocity, and Update moves the position and turns the angle. Forces should
 * be applied before Update, since Update uses whatever velocity is current.
 */
using UnityEngine;

public class Body2D
{
    public string name = string.Empty;

    public Vector2D position = new Vector2D();
    public Vector2D velocity = new Vector2D();
    private Vector2D auxAccel = new Vector2D();
    private Vector2D auxForce = new Vector2D();
    private Vector2D auxVel = new Vector2D();

    public float mass = 0;

    public float rotationAngle = 0;
    public float rotationalVelocity = 0;

    public Body2D(Vector2D position, Vector2D velocity, float mass, float rotationAngle, float rotationalVelocity)
    {
        this.position.Set(position);
        this.velocity.Set(velocity);
        this.mass = mass;
        this.rotationAngle = rotationAngle;
        this.rotationalVelocity = rotationalVelocity;
    }

    public void ApplyAcceleration(Vector2D acceleration, float dt)
    {
        this.auxAccel.Set(acceleration).Mult(dt);
        this.velocity.Add(this.auxAccel);
    }

    public void ApplyForce(Vector2D force, float dt)
    {
        // a = F / m, so a force of 10 on mass 2 gives 5 before the dt scaling in
        // ApplyAcceleration.
        this.auxForce.Set(force).Div(this.mass);
        this.ApplyAcceleration(this.auxForce, dt);
    }

    public void Update(float dt)
    {
        this.auxVel.Set(this.velocity).Mult(dt);
        this.position.Add(this.auxVel);

        this.rotationAngle += this.rotationalVelocity * dt;
        // The C# remainder keeps the sign, so 350 + 20·1 becomes 370 and then 10, while -370
        // becomes -10 rather than 350.
        this.rotationAngle %= 360;
    }
}
