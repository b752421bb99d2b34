/*
 * Store tile for one GoodsRow. Setting Data loads its icon from Resources under Goods and shows
 * its price. Button_Click passes the tile to onClick when a handler is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GoodsBox : MonoBehaviour
{
    private GoodsRow _data;

    public Image icon;

    public Text txt;

    public UnityAction<GoodsBox> onClick;

    public GoodsRow Data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value;
            icon.sprite = Resources.Load<Sprite>(string.Format("Goods/{0}", _data.Icon));
            txt.text = _data.Price.ToString();
        }
    }

    public void Button_Click()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }


}
