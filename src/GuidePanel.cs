/*
 * Guide panel whose OK button stays non-interactable for 2 s after Start and then hides the panel
 * when pressed. HideAll turns off the five children named guide2 to guide6, found by name rather
 * than through the serialized fields.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuidePanel : Panel
{
    public Button buttonOK;
    public GameObject guide2;
    public GameObject guide3;
    public GameObject guide4;
    public GameObject guide5;
    public GameObject guide6;
    public Text hintText2;
    public Text hintText3;
    public Text hintText4;
    
  

    void Start()
    {
        // The listener is added in code, so an OK click during the 2 s delay is ignored.
        buttonOK.interactable = false;
        buttonOK.onClick.AddListener(ButtonOK_Click);

        DOVirtual.DelayedCall(2, delegate ()
        {
            buttonOK.interactable = true;
        });
    }

    void ButtonOK_Click()
    {
        Hide();
    }

    public void HideAll()
    {
        transform.Find("guide2").gameObject.SetActive(false);
        transform.Find("guide3").gameObject.SetActive(false);
        transform.Find("guide4").gameObject.SetActive(false);
        transform.Find("guide5").gameObject.SetActive(false);
        transform.Find("guide6").gameObject.SetActive(false);
    }

   

   

}
