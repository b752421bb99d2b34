/*
 * One stage button in the stage grid: it forwards pointer clicks to its onclick callback and shows
 * its star count and lock state in its images.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class StageCell : MonoBehaviour, IPointerClickHandler
{
  public Image imageLock;
  public Image[] stars;
  public UnityAction<StageCell> onclick;
  private int stageId, star;
  private bool isLocked;

  public void OnPointerClick(PointerEventData eventData)
  {
    if (onclick != null)
      onclick(this);
  }

  //属性
  public int StageId
  {
    get { return stageId;}
    set { 
      stageId = value;
    }
  }

  public int Star
  {
    get { return star; }
    set
    {
      star = value;
      // Each star image turns on once the count passes its index: 2 shows the first two, 0 or less
      // shows none, and anything above 3 shows all three.
      stars[0].enabled = star > 0;
      stars[1].enabled = star > 1;
      stars[2].enabled = star > 2;
    }
  }

  public bool IsLocked
  {
    get
    {
      return isLocked;
    }
    set
    {
      isLocked = value;
      imageLock.enabled = isLocked;
    }
  }
}
