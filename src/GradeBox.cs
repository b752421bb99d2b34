/*
 * One entry in the grade list. Setting Data loads the icon, sizes it and shows the lock when the
 * player's duel cups are below the grade's requirement. A click forwards the box itself to
 * onClick.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GradeBox : MonoBehaviour
{
    private GradeRow _data;

    public int index;
    public Image imageIcon;
    public Image imageLock;
    public Image imageLine;
    public UnityAction<GradeBox> onClick;

    public GradeRow Data
    {
        get { return _data; }
        set
        {
            _data = value;

            imageIcon.sprite = Resources.Load<Sprite> (string.Format ("Grade/{0}", _data.Icon));
            Rect rect = imageIcon.sprite.rect;
            // Height is fixed at 60 and width keeps the sprite aspect; a 120x80 sprite becomes
            // 90x60.
            imageIcon.rectTransform.sizeDelta = new Vector2 (60 * rect.width / rect.height, 60);
            // Locked only when cups are strictly below; equal cups unlock.
            imageLock.enabled = Game.duelData.cups < _data.Cups;
        }
    }

    public void Button_Click ()
    {
        if (onClick != null)
        {
            onClick (this);
        }
    }
}
