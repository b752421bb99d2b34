/*
 * Wires the six top-up buttons, bg/1 to bg/6, to SDK payment calls that pass each button's own
 * index, and shows the coin total when the menu starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
public class Topup : MonoBehaviour
{
    public Text totalCoins;
    void Start()
    {
        transform.Find("bg/1/Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Debug.Log("topup");
            SDK.instance.Payment(1);
        }); transform.Find("bg/2/Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SDK.instance.Payment(2);
        }); transform.Find("bg/3/Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SDK.instance.Payment(3);
        }); transform.Find("bg/4/Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SDK.instance.Payment(4);
        }); transform.Find("bg/5/Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SDK.instance.Payment(5);
        }); transform.Find("bg/6/Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SDK.instance.Payment(6);
        });
        // This class sets the coin text only here, once, at Start.
        totalCoins.text = Game.userData.coins.ToString();
    }
}
