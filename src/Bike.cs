/*
 * Simulates a bike as three point bodies: the chassis, the back wheel and the front wheel. They
 * are grouped in a ComposedBody and held together by spring-shock absorbers, with a further
 * absorber that pushes bodies off track segments (Board). ApplyGravity, IterateSprings, the
 * Collide methods, Rotate and Update each handle one part of a step. State, set through SetState,
 * decides whether a touching wheel drives, brakes or only rolls. Scratch vectors are shared by all
 * methods to avoid allocation, so methods overwrite each other's temporaries.
 */
using UnityEngine;

/// <summary>
/// ACCELERATING makes the back wheel drive, BRAKING adds friction on both wheels, and CRASHED turns
/// off the springs, rotation and fatal checks.
/// </summary>
public enum BikeState{
	ACCELERATING,
	BRAKING,
	IDLE,
	CRASHED
}

public class Bike{

	protected const float FILTER_ROTATION_K = 15.0f;
	protected const float REGULAR_BIKE_MAX_ACCELERATION = 32.0f;
	protected const float REGULAR_BIKE_MAX_BRAKING = 48.0f;
	protected const float REGULAR_BIKE_MAX_POWER = 176.0f;
	protected const float REGULAR_BIKE_MAX_WHEEL_ROTATION = 2000.0f;
	protected const float SPRING_SHOCK_ABSORBER_EXTERNAL_C = 112.0f;
	protected const float SPRING_SHOCK_ABSORBER_EXTERNAL_K = 4900.0f;
	protected const float SPRING_SHOCK_ABSORBER_EXTERNAL_KSI = 0.8f;
	protected const float SPRING_SHOCK_ABSORBER_EXTERNAL_W0 = 70.0f;
	protected const float SPRING_SHOCK_ABSORBER_INTERNAL_KSI = 0.5f;
	protected const float SPRING_SHOCK_ABSORBER_INTERNAL_C = 40.0f;
	protected const float SPRING_SHOCK_ABSORBER_INTERNAL_K = 4600.0f;
	protected const float SPRING_SHOCK_ABSORBER_INTERNAL_W0 = 40.0f;
	protected const float SUPER_BIKE_MAX_ACCELERATION = 32.0f;
	protected const float SUPER_BIKE_MAX_BRAKING = 12.0f;
	protected const float SUPER_BIKE_MAX_POWER = 132.0f;
	protected const float SUPER_BIKE_MAX_WHEEL_ROTATION = 2000.0f;
	/// <summary>
	/// Chassis-relative wheel offsets; they feed the equilibrium distances below, and
	/// SetPositionAndVelocities uses the X values.
	/// </summary>
	protected const float WHEEL_BACK_DISPLACEMENT_X_TO_CHASSIS = -0.534f;
	protected const float WHEEL_BACK_DISPLACEMENT_Y_TO_CHASSIS = -0.6f;
	protected const float WHEEL_FRONT_DISPLACEMENT_X_TO_CHASSIS = 0.598f;
	protected const float WHEEL_FRONT_DISPLACEMENT_Y_TO_CHASSIS = -0.6f;

	/// <summary>
	/// Padding around a board's box: 0.3 for the chassis and 0.9 for the wheels, so wheels are
	/// tested from farther away.
	/// </summary>
	public static float COLLISION_SAFE_DISTANCE_CHASSIS = .3f;
	public static float COLLISION_SAFE_DISTANCE_WHEELS = .9f;
	/// <summary>
	/// Straight-line chassis-to-wheel distance, e.g. sqrt(0.534² + 0.6²) ≈ 0.803 for the back wheel
	/// and sqrt(0.598² + 0.6²) ≈ 0.847 for the front.
	/// </summary>
	public static float SPRING_SHOCK_ABSORBER_DIST_EQUILIBRIUM_CHASSIS_WHEEL_BACK = Mathf.Sqrt(Mathf.Pow(WHEEL_BACK_DISPLACEMENT_X_TO_CHASSIS, 2)+Mathf.Pow(WHEEL_BACK_DISPLACEMENT_Y_TO_CHASSIS, 2));
	public static float SPRING_SHOCK_ABSORBER_DIST_EQUILIBRIUM_CHASSIS_WHEEL_FRONT = Mathf.Sqrt(Mathf.Pow(WHEEL_FRONT_DISPLACEMENT_X_TO_CHASSIS, 2)+Mathf.Pow(WHEEL_FRONT_DISPLACEMENT_Y_TO_CHASSIS, 2));
	public static float SPRING_SHOCK_ABSORBER_DIST_EQUILIBRIUM_WHEELS = 1.132f;

	// LEMBRAR: "dist" = distancia, "Disp" = displacement. Nao confundir!!
	public static float WHEEL_RADIUS = 0.33f;

	public Body2D bodyChassis;
	public Body2D bodyWheelBack;
	public Body2D bodyWheelFront;

	protected ComposedBody composedBody;
	protected bool indestructible;
	protected float maxAcceleration;
	protected float maxBreaking;
	protected float maxPower;
	protected float maxWheelRotation;
	public SpringShockAbsorber springShockAbsorberWheelBoard;
	public SpringShockAbsorber springShockBetweenWheels;
	public SpringShockAbsorber springShockChassisWheelBack;
	public SpringShockAbsorber springShockChassisWheelFront;

	/// <summary>
	/// Reused temporaries: CollideBodyToBoard aliases them under several names, so writing one
	/// changes the others.
	/// </summary>
	protected Vector2D auxVector = new Vector2D();
	protected Vector2D auxVector2 = new Vector2D();
	protected Vector2D auxVector3 = new Vector2D();
	protected Vector2D auxVector4 = new Vector2D();
	protected RectF auxAABB = new RectF();
	// it is declared here for performance issues (avoid gc and object creation)
	protected Body2D auxBodyBoard = new Body2D(new Vector2D(), new Vector2D(), 1f, 0.0f, 0.0f);
	protected RectF auxRectF = new RectF();
	protected bool collidable = true;


	/// <summary>
	/// The three body positions are offsets added to position, e.g. position (10,2) and
	/// frontWheelPos (0.6,-0.6) put the front wheel at (10.6,1.4).
	/// </summary>
	public Bike(float maxPower, float maxAcceleration, float maxBreaking,
		float c,
		Vector2D position, Vector2D bodyPos, Vector2D frontWheelPos, Vector2D backWheelPos)
	{
		var velocity = new Vector2D();

		auxVector.Set(bodyPos).Add(position);
		bodyChassis = new Body2D(auxVector, velocity, 1.0f, 0.0f, 0.0f);
		bodyChassis.name = "chassis";
		auxVector.Set(frontWheelPos).Add(position);
		bodyWheelFront = new Body2D(auxVector, velocity, 1.0f, 0.0f, 0.0f);
		bodyWheelFront.name = "wheelFront";
		auxVector.Set(backWheelPos).Add(position);
		bodyWheelBack = new Body2D(auxVector, velocity, 1.0f, 0.0f, 0.0f);
		bodyWheelBack.name = "wheelBack";

		composedBody = new ComposedBody();
		composedBody.AddBodyPart(bodyChassis);
		composedBody.AddBodyPart(bodyWheelFront);
		composedBody.AddBodyPart(bodyWheelBack);

		this.maxPower = maxPower;
		this.maxAcceleration = maxAcceleration;
		this.maxBreaking = maxBreaking;
		// The wheel spin limit is the super-bike constant no matter which power values are passed
		// in.
		maxWheelRotation = SUPER_BIKE_MAX_WHEEL_ROTATION;
		indestructible = false;
		// Starts false, so CollideChassisToBoard skips the chassis until collidable is set to
		// true.
		this.collidable = false;

		// The board absorber uses the external constants with WHEEL_RADIUS as its third argument.
		// The other three use the internal K, the caller's c, and the starting distance between
		// each pair, taken from the offsets.
		springShockAbsorberWheelBoard = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_EXTERNAL_K, SPRING_SHOCK_ABSORBER_EXTERNAL_C, WHEEL_RADIUS);
		springShockBetweenWheels = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_INTERNAL_K, c, auxVector.Set(frontWheelPos).Sub(backWheelPos).Magnitude());
		springShockChassisWheelBack = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_INTERNAL_K, c, auxVector.Set(backWheelPos).Sub(bodyPos).Magnitude());
		springShockChassisWheelFront = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_INTERNAL_K, c, auxVector.Set(frontWheelPos).Sub(bodyPos).Magnitude());

		State = BikeState.IDLE;
	}



	public BikeState State { get; protected set; }



	/// <summary>
	/// Goes through composedBody, so once a crash removes the chassis only the wheels receive
	/// gravity.
	/// </summary>
	public void ApplyGravity(Vector2D gravity, float dt)
	{
		composedBody.ApplyAcceleration(gravity, dt);
	}



	// Verifica se AABBs se sobrepoem.
	public bool CheckAnyCollisionPossible(Board board)
	{
		// Padded box around all three bodies; top and bottom are the min and max Y. E.g. bodies
		// spanning x 0..1.1 give left -0.3 and right 1.4.
		auxAABB.left = Mathf.Min(bodyChassis.position.x, Mathf.Min(bodyWheelBack.position.x, bodyWheelFront.position.x)) - COLLISION_SAFE_DISTANCE_CHASSIS;
		auxAABB.right = Mathf.Max(bodyChassis.position.x, Mathf.Max(bodyWheelBack.position.x, bodyWheelFront.position.x)) + COLLISION_SAFE_DISTANCE_CHASSIS;
		auxAABB.top = Mathf.Min(bodyChassis.position.y, Mathf.Min(bodyWheelBack.position.y, bodyWheelFront.position.y)) - COLLISION_SAFE_DISTANCE_CHASSIS;
		auxAABB.bottom = Mathf.Max(bodyChassis.position.y, Mathf.Max(bodyWheelBack.position.y, bodyWheelFront.position.y)) + COLLISION_SAFE_DISTANCE_CHASSIS;

		if (board.v1.x < board.v2.x)
		{
			auxRectF.left = board.v1.x - COLLISION_SAFE_DISTANCE_CHASSIS;
			auxRectF.right = board.v2.x + COLLISION_SAFE_DISTANCE_CHASSIS;
		}
		else
		{
			auxRectF.left = board.v2.x - COLLISION_SAFE_DISTANCE_CHASSIS;
			auxRectF.right = board.v1.x + COLLISION_SAFE_DISTANCE_CHASSIS;
		}
		if (board.v1.y < board.v2.y)
		{
			auxRectF.top = board.v1.y - COLLISION_SAFE_DISTANCE_CHASSIS;
			auxRectF.bottom = board.v2.y + COLLISION_SAFE_DISTANCE_CHASSIS;
		}
		else
		{
			auxRectF.top = board.v2.y - COLLISION_SAFE_DISTANCE_CHASSIS;
			auxRectF.bottom = board.v1.y + COLLISION_SAFE_DISTANCE_CHASSIS;
		}
		// intersect shrinks auxAABB to the overlap, which does no harm because the box is rebuilt
		// on every call.
		return auxAABB.intersect(auxRectF);
	}



	public bool CheckFatalCollision(Board board)
	{
		// Crashed or indestructible bikes never report a fatal hit, and a chassis outside the
		// board's padded box is skipped before any line tests.
		if (State == BikeState.CRASHED || indestructible || !CheckBoardCollisionPossible(bodyChassis, board, COLLISION_SAFE_DISTANCE_CHASSIS))
		{
			return false;
		}

		// Fatal if the board crosses either chassis-to-wheel line, i.e. the track passes between
		// the chassis and a wheel.
		if (Utils.CheckLinesCrossing(board.v1, board.v2, bodyChassis.position, bodyWheelFront.position)
			|| Utils.CheckLinesCrossing(bodyChassis.position, bodyWheelBack.position, board.v1, board.v2))
		{
			return true;
		}

		// Otherwise fatal only when the chassis lies within 0.3 of its projection onto the board's
		// line.
		auxVector.Set(Utils.ProjectionPointOnLine(bodyChassis.position, board.v1, board.v2)).Sub(bodyChassis.position);

		if (auxVector.Magnitude() > COLLISION_SAFE_DISTANCE_CHASSIS)
			return false;

		return true;
	}



	public float CollideBackWheelToBoard(Board board, float dt){

		if (!CheckBoardCollisionPossible(bodyWheelBack, board, COLLISION_SAFE_DISTANCE_WHEELS)){
			return 0.0f;
		}
		// Only the back wheel drives, and only while ACCELERATING.
		return CollideBodyToBoard(bodyWheelBack, board, dt, State==BikeState.ACCELERATING, State==BikeState.BRAKING);
	}



	public float CollideChassisToBoard(Board board, float dt){

		if (!collidable||!CheckBoardCollisionPossible(bodyChassis, board, COLLISION_SAFE_DISTANCE_CHASSIS)){
			return 0.0f;
		}
		// The chassis always gets braking friction on contact, whatever the state.
		return CollideBodyToBoard(bodyChassis, board, dt, false, true);
	}



	public float CollideFrontWheelToBoard(Board board, float dt){

		if (!CheckBoardCollisionPossible(bodyWheelFront, board, COLLISION_SAFE_DISTANCE_WHEELS)){
			return 0.0f;
		}
		return CollideBodyToBoard(bodyWheelFront, board, dt, false, State==BikeState.BRAKING);
	}



	public Vector2D GetVelocity()
	{
		return bodyChassis.velocity;
	}



	public float GetAngleDegrees(){
		return 180.0f/Mathf.PI*GetAngleRadians();
	}



	public float GetAngleRadians(){
		// Measured from the back wheel to the front wheel, e.g. front (1,1) and back (0,0) give
		// π/4, or 45°.
		return Mathf.Atan2(
			bodyWheelFront.position.y - bodyWheelBack.position.y,
			bodyWheelFront.position.x - bodyWheelBack.position.x);
	}



	public Vector2D GetCenterOfMassPosition(){

		return composedBody.GetCenterOfMassPosition();
	}



	public Vector2D GetCenterOfMassVelocity(){

		return composedBody.GetCenterOfMassVelocity();

	}



	public Vector2D GetChassisPosition()
	{
		return bodyChassis.position;
	}

	public bool HasCrashed()
	{
		return State == BikeState.CRASHED;
	}

	/// <summary>
	/// Springs are applied in a fixed order, with both chassis links before the wheel-to-wheel
	/// link; after a crash none are applied.
	/// </summary>
	public void IterateSprings(float dt)
	{
		if (State != BikeState.CRASHED)
		{
			springShockChassisWheelBack.Apply(bodyChassis, bodyWheelBack, dt);
			springShockChassisWheelFront.Apply(bodyChassis, bodyWheelFront, dt);
			springShockBetweenWheels.Apply(bodyWheelBack, bodyWheelFront, dt);
		}
	}

	public void Rotate(float accel, float dt, bool frontWheelTouchingGround)
	{
		if (State != BikeState.CRASHED)
		{
			var deltaAlpha = composedBody.Rotate_calculateDeltaAlpha(accel, FILTER_ROTATION_K, dt);
			// While the front wheel is on the ground, negative deltas are dropped and only
			// deltaAlpha >= 0 is applied.
			if (!frontWheelTouchingGround || deltaAlpha >= 0.0f)
			{
				composedBody.Rotate_useDeltaAlpha(deltaAlpha);
			}
		}
	}

	public void SetPositionAndVelocities(float posX, float posY, float rotationAngleRad, float dt)
	{
		// Velocity is derived from the move, (new - old) / dt, built in place: old (1,0), new
		// (1.5,0) and dt 0.05 give (10,0). With dt 0 only the position changes.
		if (dt != 0.0f)
		{
			bodyChassis.velocity.Set(bodyChassis.position).Mult(-1.0f);
			bodyChassis.position.Set(posX, posY);
			bodyChassis.velocity.Add(bodyChassis.position).Div(dt);
		}
		else
		{
			bodyChassis.position.Set(posX, posY);
		}

		// Distance travelled turned into a wheel angle for a radius of 0.1, e.g. speed 10 over dt
		// 0.02 gives 2 rad ≈ 114.6°; with dt 0 the angle is 0.
		var rotationDegrees = bodyChassis.velocity.Magnitude()*dt/0.1f*180.0f/Mathf.PI;

		// Wheels are placed at the X offsets with a fixed Y of -0.32, rotated by the chassis
		// angle, rather than at the Y constants.
		auxVector.Set(WHEEL_BACK_DISPLACEMENT_X_TO_CHASSIS, -0.32f).Rotate(rotationAngleRad).Add(bodyChassis.position);
		bodyWheelBack.position.Set(auxVector);
		bodyWheelBack.rotationAngle -= rotationDegrees;

		auxVector.Set(WHEEL_FRONT_DISPLACEMENT_X_TO_CHASSIS, -0.32f).Rotate(rotationAngleRad).Add(bodyChassis.position);
		bodyWheelFront.position.Set(auxVector);
		bodyWheelFront.rotationAngle -= rotationDegrees;
	}

	public void SetState(BikeState state)
	{
		// State is assigned before the switch, so repeating the same state reapplies its wheel
		// setup.
		State = state;

		switch (State)
		{
		case BikeState.ACCELERATING:
			bodyWheelBack.rotationalVelocity = -maxWheelRotation;
			break;
		case BikeState.BRAKING:
			bodyWheelBack.rotationalVelocity = 0.0f;
			bodyWheelFront.rotationalVelocity = 0.0f;
			break;
		case BikeState.IDLE:
			break;
		case BikeState.CRASHED:
			// The chassis leaves the composed body that ApplyGravity, Rotate and Update act
			// through.
			composedBody.RemoveBodyPart(bodyChassis);
			break;
		default:
			break;
		}
	}

	public void Update(float dt)
	{
		composedBody.Update(dt);
	}

	/// <summary>
	/// Tests whether the body lies inside the board's box padded by safeDistance. The padding also
	/// gives a horizontal or vertical board a width; with safeDistance 0, contains would reject
	/// such a flat box.
	/// </summary>
	protected bool CheckBoardCollisionPossible(Body2D body, Board board, float safeDistance)
	{
		if (board.v1.x < board.v2.x)
		{
			auxRectF.left = board.v1.x - safeDistance;
			auxRectF.right = board.v2.x + safeDistance;
		}
		else
		{
			auxRectF.left = board.v2.x - safeDistance;
			auxRectF.right = board.v1.x + safeDistance;
		}
		if (board.v1.y < board.v2.y)
		{
			auxRectF.top = board.v1.y - safeDistance;
			auxRectF.bottom = board.v2.y + safeDistance;
		}
		else
		{
			auxRectF.top = board.v2.y - safeDistance;
			auxRectF.bottom = board.v1.y + safeDistance;
		}
		if (auxRectF.contains(body.position.x, body.position.y))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Handles contact once the body is closer than WHEEL_RADIUS to the board's line, the chassis
	/// included. The absorber pushes it off a temporary body at the projection point, then drive or
	/// brake is applied along the board and the spin is matched to rolling. The returned value is
	/// the absorber's shock strength, or 0 without contact.
	/// </summary>
	protected float CollideBodyToBoard(Body2D body, Board board, float dt, bool bodyIsAccelerating, bool bodyIsBraking)
	{
		float shockStrength = 0.0f;

		var projectionPoint = auxVector;
		projectionPoint.Set(Utils.ProjectionPointOnLine(body.position, board.v1, board.v2));
		var distPointToProjectionPoint = auxVector2;
		distPointToProjectionPoint.Set(body.position).Sub(projectionPoint);
		var accelDelta = auxVector3;

		if (distPointToProjectionPoint.Magnitude() < WHEEL_RADIUS)
		{
			var boardNormal = auxVector2;
			// The board direction rotated by +90° and not normalized, e.g. board (0,0)→(1,0) gives
			// (0,1).
			boardNormal.Set(board.v1.y-board.v2.y, board.v2.x-board.v1.x);
			auxBodyBoard.position.Set(projectionPoint);
			auxBodyBoard.name = board.name;
			shockStrength = springShockAbsorberWheelBoard.Apply(body, 
				auxBodyBoard, 
				boardNormal, 
				dt);

			// This takes over auxVector2 again, so the distance and normal vectors are gone from
			// here on; keep these steps in this order.
			var distVertices = auxVector2;
			distVertices.Set(board.v2).Sub(board.v1);
			var distVerticesMagnitude = distVertices.Magnitude();
			if (bodyIsAccelerating)
			{
				var acceleration = maxAcceleration;
				// Power cap: the push is maxAcceleration along the board until speed along it
				// times maxAcceleration reaches maxPower, and maxPower / speed after that. With 32
				// and 176 the change comes at 5.5; at speed 8 the push is 22. A zero dot product
				// stays in the first branch, which avoids dividing by it.
				if (Mathf.Abs(distVertices.Scalar(body.velocity)*acceleration/distVerticesMagnitude) < maxPower)
                    acceleration = maxAcceleration / distVerticesMagnitude;
                else
                    acceleration = maxPower / Mathf.Abs(distVertices.Scalar(body.velocity));
				
				// The sign of the area tells which side of the board the body is on; a negative
				// area turns the push toward v1 instead of v2.
				if (Utils.CalculateTriangleOrientedArea(board.v1, board.v2, body.position) < 0)
				{
					acceleration *= -1.0f;
				}
				accelDelta.Set(distVertices).Mult(acceleration*dt);
				body.velocity.Add(accelDelta);
			}
			else if (bodyIsBraking)
			{
				// Brakes by maxBreaking * dt against the velocity along the board; a dot product
				// of exactly 0 takes the +1 branch.
				accelDelta.Set(distVertices).Mult(maxBreaking / distVerticesMagnitude * dt * (distVertices.Scalar(body.velocity) > 0.0f ? -1.0f : 1.0f));
				body.velocity.Add(accelDelta);
			}

			var r = auxVector4;
			r.Set(body.position).Sub(projectionPoint);
			// Spin set to rolling speed, (r × v) / |r|², in degrees: r (0,0.33) and v (3,0) give
			// about -520.8°/s. Forward motion gives a negative value, like the drive spin set in
			// SetState.
			body.rotationalVelocity = 180.0f / Mathf.PI * ((r.x * body.velocity.y - r.y * body.velocity.x) / (r.x * r.x + r.y * r.y));
		}
		return shockStrength;
	}

}
