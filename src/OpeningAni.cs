/*
 * Moves and scales its transform between a start pose and an end pose: Start snaps to the start
 * pose, Play and LookBack tween forward or back over two seconds at constant speed, and EndState
 * jumps straight to the end pose.
 */
using UnityEngine;
using DG.Tweening;

public class OpeningAni : MonoBehaviour
{
    public Vector3 startPoint;
    public Vector3 startScale;

    public Vector3 endPoint;
    public Vector3 endScale;

    void Start()
    {
        this.transform.position = startPoint;
        this.transform.localScale = startScale;
    }
    public void LookBack()
    {
        this.transform.DOMove(this.startPoint, 2).SetEase(Ease.Linear);
        this.transform.DOScale(this.startScale, 2).SetEase(Ease.Linear);
    }

    public void Play()
    {
        this.transform.DOMove(this.endPoint, 2).SetEase(Ease.Linear);
        this.transform.DOScale(this.endScale, 2).SetEase(Ease.Linear);
    }

    public void EndState()
    {
        this.transform.position = endPoint;
        this.transform.localScale = endScale;
    }
}
