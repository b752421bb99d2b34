/*
 * Each LateUpdate, also in edit mode, moves this object to the target's x and y while keeping its
 * own z; Update2 performs the same step when called directly.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Follow : MonoBehaviour
{
    public Transform target;

    Transform mTransform;

    void LateUpdate()
    {
        // The transform is cached lazily, on the first call of either method.
        if (mTransform == null)
        {
            mTransform = transform;
        }
        if (target)
        {
            // Only x and y are copied, so this object keeps its own depth.
            Vector3 new_pos = mTransform.position;
            new_pos.x = target.position.x;
            new_pos.y = target.position.y;
            mTransform.position = new_pos;
        }
    }

    public void Update2()
    {
        if (mTransform == null)
        {
            mTransform = transform;
        }
        if (target)
        {
            Vector3 new_pos = mTransform.position;
            new_pos.x = target.position.x;
            new_pos.y = target.position.y;
            mTransform.position = new_pos;
        }
    }
}
