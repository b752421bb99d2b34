/*
 * Plays a sprite sequence on a SpriteRenderer by tweening an index from 0 to the last sprite over
 * duration. Enabling the object starts playback when isStartPlay is set. Disabling it stops
 * playback and shows the first sprite again. Pause and Resume act on the same stored tween.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 图片序列帧动画
/// </summary>
public class TweenSprite : MonoBehaviour
{
    public SpriteRenderer render;
    public Sprite[] sprites;
    public float duration = 1;
    public int loop = -1;
    public bool isStartPlay = true;
    private Tween  m_Tween;

    public void Play()
    {
        int index = 0;
        int toindex = sprites.Length - 1;
        // Each tweened value selects the sprite at that index. With loop set to -1, the sequence
        // restarts indefinitely.
        m_Tween = DOTween.To(() => index, (p) =>
        {
            index = p;
            render.sprite = sprites[index];
        }, toindex, duration).SetEase(Ease.Linear)
            .SetLoops(loop, LoopType.Restart);

    }

    public void Stop()
    {
        if (m_Tween != null)
        {
            m_Tween.Kill();
        }
        render.sprite = sprites[0];
    }

    public void Pause()
    {
        // Needs an earlier Play, because m_Tween stays null until then.
        m_Tween.Pause();
    }

    public void Resume()
    {
        // Starts a new tween if none exists; otherwise it resumes the existing tween when that
        // tween is not playing.
        if (m_Tween == null)
        {
            Play();
        }
        else
        {
            if (!m_Tween.IsPlaying())
            {
                m_Tween.Play();
            }
        }
    }

    private void OnEnable()
    {
        if (isStartPlay)
        {
            Play();
        }
    }

    private void OnDisable()
    {
        Stop();
    }
}
