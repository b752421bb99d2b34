/*
 * Lets the player choose a name, typed or generated by NameCreater, and on OK stores it in user
 * and duel data and in the labels of both panels.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RenamePanel : Panel
{
  public Text input;

  public void ButtonRename_Click()
  {
    input.text = NameCreater.Create();
  }

  public void ButtonCancel_Click()
  {
    UI.renamePanel.Hide();
  }

  public void ButtonOk_Click()
  {
    // Empty text and the prompt text are ignored; after one accepted rename, the home username
    // button is disabled and the "rename" preference is set to "false".
    if (input.text != string.Empty && input.text != "随机你的昵称")
    {
      Game.userData.username = input.text;
      Game.duelData.player = input.text;
      UI.homePanel.username.text = input.text;
      UI.duelPanel.textPlayer.text = input.text;
      Game.SaveDuelData();
      Game.SaveUserData();
      UI.renamePanel.Hide();
      UI.homePanel.transform.Find("username").GetComponent<Button>().enabled = false;
      PlayerPrefs.SetString("rename", "false");
    }
  }
}
