/*
 * Blinks two guide images. Starting from whichever of obj1 and obj2 is active, every 0.4 s the
 * pair is swapped and ShowGuide1 schedules the next swap, so the chain runs on. Button_OnClick
 * hides this object and the guide panel and sets Time.timeScale back to 1.
 */
using UnityEngine;
using DG.Tweening;

public class Guide1 : MonoBehaviour
{
    public Transform obj1;
    public Transform obj2;
    private Vector3 pos;
    
    void Start()
    {
        ShowGuide1();
    }

    void ShowGuide1()
    {
        // If neither object is active, no swap is scheduled and the chain never starts.
        if(obj1.gameObject.activeSelf == true)
        {
            DOVirtual.DelayedCall(0.4f, delegate ()
            {
                obj1.gameObject.SetActive(false);
                obj2.gameObject.SetActive(true);
                ShowGuide1();
            });
            
        }

        if(obj2.gameObject.activeSelf==true)
        {
            DOVirtual.DelayedCall(0.4f, delegate ()
            {
                obj1.gameObject.SetActive(true);
                obj2.gameObject.SetActive(false);
                ShowGuide1();
            });
        }

        
    }

    public void Button_OnClick()
    {
        gameObject.SetActive(false);
        UI.guidePanel.Hide();
        Time.timeScale = 1;
    }
}
