/*
 * Fades a UI Graphic from beginColor to endColor at a linear rate when the object starts, after
 * waiting delay seconds. It repeats loop times using loopType.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TweenColor : MonoBehaviour
{
    public Graphic g;
    public Color beginColor;
    public Color endColor;
    public float duration = 1;
    public int loop = 1;
    public float delay;
    public LoopType loopType;

	// Use this for initialization
	void Start ()
    {
        // Falls back to a Graphic on the same object; if there is none, nothing happens.
        if (!g)
        {
            g = GetComponent<Graphic>();
        }
        if (g)
        {
            g.color = beginColor;
            g.DOColor(endColor, duration)
                .SetEase(Ease.Linear)
                .SetDelay(delay)
                .SetLoops(loop, loopType);
        }
	}
}
