/*
 * Tiles a row of sprites end to end and scrolls them as an endless strip. Setting position lays
 * the sprites out from zero, wraps the value by the total width, shifts every sprite by the
 * remainder, and moves any sprite that left one end to the other end. Awake and OnValidate reset
 * position to zero, so the layout is rebuilt both in play and in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 精灵循环，实际上用于做背景的无限循环
/// </summary>
[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour {
	/// <summary>
	/// Fraction of the total width by which the whole strip is shifted left after wrapping.
	/// </summary>
	[Range(0f, 1f)]
	public float offset = 0;
    /// <summary>
    /// 位置
    /// </summary>
	private float mPosition = 0;
    /// <summary>
    /// 精灵列表
    /// </summary>
	public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    /// <summary>
    /// 总长度
    /// </summary>
	private float totalWidth = 1;
    /// <summary>
    /// 位置（属性）
    /// </summary>
	public float position
	{
		get
		{
			return this.mPosition;
		}
		// Example: two sprites 10 wide give a width of 20; position 25 shifts them to 5 and 15,
		// while -15 leaves the first at -15, which wraps to 5, and the second at -5.
		set
		{
            //先获取x轴缩放
			float scale = this.transform.localScale.x;
            //记录传入的位置
			this.mPosition = value;
			float localPosition = value;
			// A zero or negative scale skips the conversion and leaves the value in world units.
			if(scale > 0)
			{
                //如果比0大，除以缩放，换算成本地坐标
				localPosition /= scale;
			}
            //精灵的所有位置清零
			Vector3 spritePosition = Vector3.zero;
            
            //总长度为0
			totalWidth = 0f;
            //遍历之前收集的每一个精灵
			for(int i = 0; i < spriteRenderers.Count; i++)
			{
                //声明精灵
				SpriteRenderer spriteRenderer = spriteRenderers[i];
                //如果有精灵，就把精灵的位置赋值
				if(spriteRenderer && spriteRenderer.sprite)
				{
                    //设置精灵的位置
					spriteRenderer.transform.localPosition = spritePosition;
                    //下一个精灵向右移动当前精灵的宽度
					spritePosition.x += spriteRenderer.sprite.bounds.size.x;
                    //累加精灵的横向大小
					totalWidth += spriteRenderer.sprite.bounds.size.x;
				}
			}
            //位置对总宽度取余，得到循环内的偏移量
			float targetPosition = localPosition % this.totalWidth;

            //遍历之前收集的每一个精灵
			for(int i = 0; i < spriteRenderers.Count; i++)
			{
                //声明精灵
				SpriteRenderer spriteRenderer = spriteRenderers[i];
                //如果有精灵，通过额外的偏移来处理背景精灵的位置
				if(spriteRenderer && spriteRenderer.sprite)
				{
                    //取出位置
					Vector3 position = spriteRenderer.transform.localPosition + Vector3.right * targetPosition;
                    //（负数的计算）完全移出左侧时
					if(position.x <= -spriteRenderer.sprite.bounds.size.x)
					{
                        //加上总宽度
						position.x += totalWidth;
					}
                    //（正数的计算）
					else if(position.x > totalWidth)
					{
                        //减去总宽度
						position.x -= totalWidth;
					}
                    //按offset比例整体偏移
					position.x -= this.offset * this.totalWidth;
                    //赋值
					spriteRenderer.transform.localPosition = position;
				}
			}
		}
	}

	// Use this for initialization
	private void Awake()
	{
        //初始化精灵循环为0
		this.position = 0;
	}

    /// <summary>
    /// 编辑器中数值变化时调用
    /// </summary>
	private void OnValidate()
    {
        //同上
		this.position = 0;
	}
}
