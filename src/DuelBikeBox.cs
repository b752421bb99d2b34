/*
 * One selectable bike tile on the duel screen. Assigning Data fills the tile from a BikeRow and
 * sets the lock state from whether the user owns that bike. IsSelected and IsLocked then toggle
 * the highlight image and the lock image. Clicks are passed on to onClick, which DuelPanel uses
 * both for choosing a bike and for buying one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DuelBikeBox : MonoBehaviour
{

    public Image imageSelected;
    public Image imageLock;
    public Image imageIcon;
    public Text textName;
    public Text textPrice;
    public Text textDescription;
    public UnityAction<DuelBikeBox> onClick;

    private BikeRow _data;
    private bool isSelected;
    private bool isLocked;

    public BikeRow Data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value;
            // A bike is locked exactly when its Id is not in the user's owned bikes.
            IsLocked = !Game.userData.bikes.Contains(_data.Id);
            textName.text = _data.Name;
            textPrice.text = _data.Coins.ToString();
            imageIcon.sprite = Resources.Load<Sprite>("Icon/" + _data.Icon);
            imageIcon.rectTransform.localScale = Vector2.one * 0.3f;
            // The price hint is shown only while the bike is locked.
            textDescription.enabled = IsLocked;
            textDescription.text = string.Format("需要{0}金币解锁", _data.Coins);
        }
    }

    public bool IsSelected
    {
        get
        {
            return isSelected;
        }
        // Rewrites the name with a rich-text colour tag, so Data must be set first. Setting Data
        // afterwards drops the colour again.
        set
        {
            isSelected = value;
            imageSelected.enabled = isSelected;
            if (isSelected)
            {
                textName.text = string.Format("<color=#ff5114>{0}</color>", _data.Name);
            }
            else
            {
                textName.text = string.Format("<color=#043743>{0}</color>", _data.Name);
            }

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
            imageLock.enabled = value;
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
