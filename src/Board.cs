/*
 * Track segment from v1 to v2 that stores its own copies of the endpoints, so changing the
 * caller's vectors later does not move it.
 */
using UnityEngine;

public class Board{

	public string name = string.Empty;
	private Vector2D auxCenter = new Vector2D();
	private Vector2D auxSize = new Vector2D();
	public Vector2D v1 = new Vector2D();
	public Vector2D v2 = new Vector2D();
    public Board(Board other){
		v1.Set(other.v1);
		v2.Set(other.v2);
	}
	public Board(Vector2D v1, Vector2D v2){
		this.v1.Set(v1);
		this.v2.Set(v2);
	}
	public float GetAngleDegrees(){
		return 180.0f/Mathf.PI*GetAngleRadians();
	}
	public float GetAngleRadians(){
		// From v1 to v2, e.g. (0,0)→(1,1) gives 45° through GetAngleDegrees.
		return Mathf.Atan2(v2.y-v1.y,v2.x-v1.x);
	}
	public Vector2D GetCenter(){
		// GetCenter and GetSize return one shared vector each, which the next call overwrites;
		// copy it to keep the value.
		auxCenter.Set((v1.x+v2.x)/2.0f, (v1.y+v2.y)/2.0f);
		return auxCenter;
	}
	public Vector2D GetSize(){
		auxSize.Set(Mathf.Abs(v1.x-v2.x), Mathf.Abs(v1.y-v2.y));
		return auxSize;
	}
	public void Set(Vector2D v1, Vector2D v2){
		this.v1.Set(v1);
		this.v2.Set(v2);
	}
}
