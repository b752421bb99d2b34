/*
 * Keeps a RectTransform as wide as its children laid side by side, with an 80-unit gap between
 * neighbours, in play mode and in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SmartSize : MonoBehaviour
{

    RectTransform TFM;

    int childCount;

    void Start()
    {
        Resize();
    }

    public void Resize()
    {
        if (TFM == null)
        {
            TFM = transform as RectTransform;
        }
        childCount = TFM.childCount;
        Vector2 sizeDelta = TFM.sizeDelta;
        sizeDelta.x = 0f;
        for (int i = 0, len = childCount; i < len; i++)
        {
            var child = TFM.GetChild(i) as RectTransform;
            sizeDelta.x += child.sizeDelta.x;
        }
        // Three 300-wide children give 900 plus two gaps of 80, which is 1060.
        sizeDelta.x += 80 * Mathf.Max(childCount - 1, 0);
        TFM.sizeDelta = sizeDelta;
    }

    void Update()
    {
        // Only a change in child count triggers a resize; a child changing its own width does not.
        if (TFM.childCount != childCount)
        {
            Resize();
        }
    }
}
