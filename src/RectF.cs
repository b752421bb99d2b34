/*
 * Float rectangle in which top is the smaller Y and bottom the larger, used for overlap tests.
 */
using UnityEngine;

public class RectF{
	
	public float left, right, top, bottom;



	public RectF(){
		left = 0;
		right = 0;
		top = 0;
		bottom = 0;
	}

	public RectF(float l, float r, float t, float b){
		left = l;
		right = r;
		top = t;
		bottom = b;
	}



	public bool contains(float x, float y){
		// Left and top edges are inclusive and right and bottom exclusive; an empty or inverted
		// box contains nothing.
		return (left < right && top < bottom
			&& x >= left && x < right && y >= top && y < bottom);
	}

	public bool intersect(float left, float top, float right, float bottom) {
        // Strict comparisons mean boxes that only touch do not count. On overlap this box shrinks
        // to the shared area, e.g. (0..2, 0..2) with (1..3, 1..3) becomes (1..2, 1..2); on no
        // overlap it is left unchanged.
        if (this.left < right && left < this.right && this.top < bottom && top < this.bottom) {
            if (this.left < left) {
                this.left = left;
            }
            if (this.top < top) {
                this.top = top;
            }
            if (this.right > right) {
                this.right = right;
            }
            if (this.bottom > bottom) {
                this.bottom = bottom;
            }
            return true;
        }
        return false;
	}
	
	public bool intersect(RectF r) {
        return intersect(r.left, r.top, r.right, r.bottom);
	}
}
