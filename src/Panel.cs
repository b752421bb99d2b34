/*
 * Base class for screens: Show and Hide activate or deactivate the panel's GameObject, and
 * subclasses add their own steps after calling base.
 */
using UnityEngine;

public class Panel : MonoBehaviour
{

	public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
