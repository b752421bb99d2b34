/*
 * Reports whether this wheel touches any 2D collider: entering or staying in contact sets OnRoad,
 * and leaving contact clears it.
 */
using UnityEngine;

public class WheelState : MonoBehaviour {

    public bool OnRoad { get; private set; }

    void OnCollisionEnter2D(Collision2D collision)
    {
        OnRoad = true;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        OnRoad = true;
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        OnRoad = false;
    }
}
