/*
 * Drives a SpriteCycle from a target transform that defaults to the main camera. Update2 sets the
 * cycle's position to target x times factor.x and sets its own local y to target y times factor.y;
 * HistoryPlayer calls it after moving the camera.
 */
using UnityEngine;

/// <summary>
/// 依赖SpriteCycle，按目标位置驱动循环精灵
/// </summary>
[RequireComponent (typeof (SpriteCycle))]
[ExecuteInEditMode]
public class SpriteCycleParallax : MonoBehaviour {

    /// <summary>
    /// 目标
    /// </summary>
    public Transform target = null;
    /// <summary>
    /// (2d)系数：系数
    /// </summary>
    public Vector2 factor = Vector2.zero;

    /// <summary>
    /// 精灵循环
    /// </summary>
    private SpriteCycle spriteCycle = null;
	
	// Use this for initialization
	private void Awake () {
        //获取自身的精灵循环
        this.spriteCycle = this.GetComponent<SpriteCycle>();
	}

    private void Start()
    {
        //如果没有目标，并且有相机，就把相机位置当作精灵循环的目标
        if (this.target == false && Camera.main)
        {
            this.target = Camera.main.transform;
        }
	}

    public void Update2 () {
        //如果有目标并且有精灵
        if (this.target && this.spriteCycle)
        {
            //把目标的横向位置给精灵循环
            this.spriteCycle.position = target.position.x * factor.x;
            //y轴单独算
            Vector3 newLocalPosition = this.transform.localPosition;
            // Example: factor (0.5, 0.2) with the camera at (40, 10) gives a cycle position of 20
            // and a local y of 2.
            newLocalPosition.y = target.position.y * factor.y;
            this.transform.localPosition = newLocalPosition;
		}
	}
}
