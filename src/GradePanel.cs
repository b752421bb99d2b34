/*
 * Shows the duel grades as a row of boxes with a detail view for the selected one. Show calls
 * LoadData, which rebuilds the boxes from the grade table. It reuses the template gradeBox as
 * entry 0, clones it for the rest and then selects the player's current grade. Box clicks and the
 * arrow buttons all go through GradeBox_Click, and index tracks the selection and wraps at both
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GradePanel : Panel
{
    public GradeBox gradeBox;
    public Transform container;

    public int index;
    public Image imageGrade;
    public Text textName;
    public Text textDescription;
    public Text textCup;
    public Text textCoin;

    private List<GradeBox> boxList = new List<GradeBox> ();

    private void LoadData ()
    {
        GradeRow[] rows = TableManager.GradeTable.GetRows ();
        // An empty table leaves the existing boxes as they are.
        if (rows.Length == 0)
        {
            return;
        }

        // Destruction starts at 1 because entry 0 is the template itself, which must survive to be
        // cloned.
        for (int i = 1; i < boxList.Count; i++)
        {
            Destroy (boxList [i].gameObject);
        }
        boxList.Clear ();

        gradeBox.index = 0;
        gradeBox.Data = rows [0];
        gradeBox.onClick = GradeBox_Click;
        boxList.Add (gradeBox);

        for (int i = 1, count = rows.Length; i < count; i++)
        {
            GradeBox box = Instantiate (gradeBox, container);
            box.index = i;
            box.Data = rows [i];
            box.onClick = GradeBox_Click;
            box.transform.localScale = Vector3.one;

            boxList.Add (box);
        }

        // The last box hides its connecting line.
        boxList [boxList.Count - 1].imageLine.enabled = false;

        // grade is 1-based, so grade 3 selects index 2; the clamp keeps 0 or an oversized grade
        // within the list.
        index = Game.duelData.grade - 1;
        index = Mathf.Clamp (index, 0, boxList.Count - 1);
        GradeBox_Click (boxList [index]);
    }

    public void GradeBox_Click (GradeBox sender)
    {
        index = sender.index;
        GradeRow row = sender.Data;

        imageGrade.sprite = Resources.Load<Sprite> (string.Format ("Grade/{0}", row.Icon));
        Rect rect = imageGrade.sprite.rect;
        // Same aspect-preserving sizing as GradeBox, but 400 units high.
        imageGrade.rectTransform.sizeDelta = new Vector2 (400 * rect.width / rect.height, 400);
        textName.text = row.Name;
        // E.g. 200 cups shows "200+", and a factor of 1.5 shows "x1.50".
        textCup.text = row.Cups + "+";
        textCoin.text = "x" + row.CoinFactor.ToString ("f2");
        textDescription.text = row.Description;
    }

    public void ButtonLeft_Click ()
    {
        index--;
        // Stepping left from the first box wraps to the last.
        index = index < 0 ? boxList.Count - 1 : index;
        GradeBox_Click (boxList [index]);
    }

    public void ButtonRight_Click ()
    {
        index++;
        index = index >= boxList.Count ? 0 : index;
        GradeBox_Click (boxList [index]);
    }

    public void ButtonBack_Click()
    {
        UI.HideAllPanel();
        UI.duelPanel.Show();
    }

    public override void Show ()
    {
        base.Show ();
        Debug.Log("1111");
        LoadData ();
    }
}
