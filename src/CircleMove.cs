using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 圆圈移动
/// </summary>
public class CircleMove : MonoBehaviour
{
    public RectTransform target;
	public float radian = 0;
    public float speed = 1;
    public float radius = 1;

	// Update is called once per frame
	void Update ()
    {
        target.anchoredPosition = new Vector2(Mathf.Cos(radian) * radius, Mathf.Sin(radian) * radius);
        radian += speed * Time.deltaTime;
	}

}
