/*
 * Tests the rename panel from the home username button and from the duel lobby. A random or typed
 * name is stored in both the user and the duel data and shown on the screens. Empty text or the
 * placeholder is refused with the panel left open, and cancel closes it without a change.
 */
using UnityEngine.UI;
using Xunit;

public class RenameTests : GameTest
{
    const string Placeholder = "随机你的昵称";

    static bool RenameOpen => UI.renamePanel.gameObject.activeSelf;

    [Fact]
    public void RandomNameFromHomeIsSavedEverywhereAndLocksTheButton()
    {
        Do("click UI/HomePanel/username");
        Assert.True(RenameOpen);
        Do("click UI/RenamePanel/ButtonRename_Click");
        string name = UI.renamePanel.input.text;
        Assert.NotEqual(Placeholder, name);
        Assert.NotEqual("", name);
        Do("click UI/RenamePanel/ButtonOk_Click");
        Assert.False(RenameOpen);
        Assert.Equal(name, Game.userData.username);
        Assert.Equal(name, Game.duelData.player);
        // A saved rename disables the username button, and a restart keeps both the name and that
        // lock.
        Assert.Contains("username: \"" + name + "\" [disabled]", Screen());

        Restart();
        Assert.Equal(name, Game.duelData.player);
        Assert.Contains("username: \"" + name + "\" [disabled]", Screen());
    }

    [Fact]
    public void RenameFromTheDuelLobbyShowsTheNewName()
    {
        Do("click UI/HomePanel/ButtonDuel_Click");
        Do("click UI/DuelPanel/ButtonPlayer_Click");
        Assert.True(RenameOpen);
        Do("type UI/RenamePanel/input 新车手");
        Do("click UI/RenamePanel/ButtonOk_Click");
        Assert.False(RenameOpen);
        Assert.Equal("新车手", Game.duelData.player);
        Assert.Equal("新车手", Game.userData.username);
        Assert.Contains("textPlayer: \"新车手\"", Screen());
        Assert.Equal("新车手", UI.homePanel.username.text);
    }

    [Fact]
    public void EmptyOrPlaceholderNameIsRefusedAndCancelCloses()
    {
        string old = Game.userData.username;
        Do("click UI/HomePanel/username");
        // The empty string and the placeholder are both treated as no name.
        foreach (string refused in new[] { "", Placeholder })
        {
            Do("type UI/RenamePanel/input " + refused);
            Do("click UI/RenamePanel/ButtonOk_Click");
            Assert.True(RenameOpen);
            Assert.Equal(old, Game.userData.username);
            Assert.Equal(old, Game.duelData.player);
        }
        Do("type UI/RenamePanel/input 别的名字");
        Do("click UI/RenamePanel/ButtonCancel_Click");
        Assert.False(RenameOpen);
        Assert.Equal(old, Game.userData.username);
        // Cancel leaves the home username button enabled, unlike a saved rename.
        Assert.True(Find<Button>("UI/HomePanel/username").enabled);

        // Opening the duel lobby while the panel is open leaves the panel closed.
        Do("click UI/HomePanel/username");
        Do("click UI/HomePanel/ButtonDuel_Click");
        Assert.False(RenameOpen);
    }
}
