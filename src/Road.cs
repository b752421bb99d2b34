/*
 * Keeps its LineRenderer's width proportional to the parent's X scale, also in edit mode: a parent
 * scale of 2 gives 2 × LINE_WIDTH = 0.2.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
[ExecuteInEditMode]
public class Road : MonoBehaviour
{
    public const float LINE_WIDTH = 0.1f;

    [SerializeField]
    public float deg = 360;

    [SerializeField]
    public float radius = 2;

    [SerializeField]
    public int n = 10;
    public LineRenderer lineRender;

    public Material lineMaterial;

    private Transform mTransform;

    public Transform RoadTFM
    {
        get
        {
            if (mTransform == null)
            {
                mTransform = transform;
            }
            return mTransform;
        }
    }

    // Use this for initialization
    void Start()
    {
        this.lineRender = GetComponent<LineRenderer>();
    }

    void LateUpdate()
    {
        if (this.lineRender)
        {
            // Runs every frame, so the width follows the parent when it is rescaled; this needs a
            // parent transform.
            this.lineRender.widthMultiplier = this.RoadTFM.parent.localScale.x * Road.LINE_WIDTH;
        }
    }
}
