/*
 * Turns a row of full-width pages into a swipe carousel. Init records one snap position for each
 * active child of contentTFM. Drags move the content through short tweens, and releasing snaps it
 * to the next page or back to the start page, then reports that index through onCenter. Init must
 * run first, either directly or through autoInit in Start, because every handler returns early
 * until it has.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ScrollView : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public UnityAction<int> onCenter;

    public RectTransform contentTFM;

    public bool autoInit;

    private bool isInited;

    private int index;

    private float point;

    private Vector2 startPos;

    private List<float> points = new List<float>();

    /// <summary>
    /// Page width in pixels. Init replaces this default with the viewport's own rect width.
    /// </summary>
    private float width = 1920f;

    void Start()
    {
        if (autoInit)
        {
            Init();
        }
    }

    public void Init()
    {
        isInited = true;
        width = (transform as RectTransform).rect.width;
        int count = 0;
        for (int i = 0, len = contentTFM.childCount; i < len; i++)
        {
            if (contentTFM.GetChild(i).gameObject.activeSelf)
            {
                count++;
            }
        }
        points.Clear();
        for (int i = 0; i < count; i++)
        {
            // Pages sit at 0, -width, -2*width and so on. With width 1920 and three active pages,
            // the snap points are 0, -1920 and -3840.
            points.Add(i * -width);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isInited) return;
        contentTFM.DOKill();
        startPos = eventData.position;
        // The starting page is the snap point nearest the current offset, so a drag begun during a
        // snap tween still counts from the closest page.
        FindClosestPos(contentTFM.anchoredPosition.x, out index, out point);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isInited) return;
        Vector2 targetPos = contentTFM.anchoredPosition;
        targetPos.x += eventData.delta.x;
        // The tween lasts a quarter millisecond per pixel moved, so a 40-pixel delta glides over
        // 0.01 seconds instead of jumping.
        float duration = Mathf.Abs(eventData.delta.x) / 4000f;
        contentTFM.DOKill();
        contentTFM.DOAnchorPos(targetPos, duration);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isInited) return;
        float dist = eventData.position.x - startPos.x;
        // A finger travel of more than 200 screen pixels to the left moves one page forward, and
        // to the right one page back. Shorter swipes, or swipes past either end, snap back to the
        // starting page.
        if (dist < -200f)
        {
            if (index < points.Count - 1)
            {
                index++;
                point = points[index];
            }
        }
        else if (dist > 200f)
        {
            if (index > 0)
            {
                index--;
                point = points[index];
            }
        }
        contentTFM.DOKill();
        // onCenter fires only once the 0.2-second snap finishes; a new drag's DOKill cancels the
        // tween before its callback runs.
        contentTFM.DOAnchorPosX(point, 0.2f).OnComplete(()=>
        {
            if(onCenter != null)
            {
                onCenter(index);
            }
        });
    }

    private void FindClosestPos(float currentPos, out int idx, out float pos)
    {
        idx = 0;
        pos = 0f;
        float minDist = Mathf.Infinity;
        for (int i = 0; i < points.Count; i++)
        {
            float p = points[i];
            float dist = Mathf.Abs(p - currentPos);
            if (dist < minDist)
            {
                minDist = dist;
                pos = p;
                idx = i;
            }
        }
    }

    /// <summary>
    /// Returns the index-th active child of contentTFM, counting from zero, or null when fewer
    /// children are active.
    /// </summary>
    private Transform GetActiveChild(Transform parent, int index)
    {
        for (int i = 0, len = contentTFM.childCount; i < len; i++)
        {
            Transform child = contentTFM.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                index--;
                if (index == -1)
                {
                    return child;
                }
            }
        }
        return null;
    }
}
