/*
 * Popup for low-coin messages: Show activates it and picks a layout by exact message text, while
 * CloseButton and AdButton deactivate it, the latter after requesting an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MessagePanel : Panel
{
  public GameObject storelockobj;
  public GameObject adlockobj;
  public void CloseButton()
  {
    gameObject.SetActive(false);
  }

  public void AdButton()
  {
    SDK.instance.GameADshow(3);//one
    gameObject.SetActive(false);
  }

  public void Show(string s)
  {
    gameObject.SetActive(true);
    switch(s)
    {
      case "金币不足请充值":
         transform.Find("Image").gameObject.SetActive(true);
         storelockobj.SetActive(false);
         adlockobj.SetActive(false);
         UI.duelStorePanel.Show();
         // The first layout also opens the duel store and makes the whole panel a close button,
         // adding the Button only once so repeated shows don't stack listeners.
         if(gameObject.GetComponent<Button>() == null)
         {
          gameObject.AddComponent<Button>().onClick.AddListener(CloseButton);
         }
        break;
      case "金币不足，可通过完成关卡获取":
          adlockobj.SetActive(true);
          transform.Find("Image").gameObject.SetActive(false);
          storelockobj.SetActive(false);
        break;
    }
   
  }
}
