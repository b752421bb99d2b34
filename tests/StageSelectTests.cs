/*
 * Opens the high hangzhou city and checks its eight stages, 25 to 32, laid out four to a page.
 * Stars come from saved results, and 600-unit swipes snap between x 0 and -1920, stopping at the
 * last page. A tapped stage loads its run.
 */
using UnityEngine;
using Xunit;

public class StageSelectTests : GameTest
{
    const string Content = "UI/StagePanel/ScrollView/Content/";

    static StageCell Cell(string page, int i) => Find<StageCell>(Content + page + "/Cell" + i);

    [Fact]
    public void CityCardOpensItsStagesWithStarsPagesSwipeAndAStageLoads()
    {
        // Stage 26 is saved with two stars and stage 31 with three, a total of 5 that the city
        // title reports.
        Game.userData.UpdateStage(26, 2);
        Game.userData.UpdateStage(31, 3);
        Do("click UI/HomePanel/ButtonCommom_Click");
        Do("click UI/ClassifyPanel/commom/xian");
        Do("click UI/StagePanel/ButtonBack_Click");
        Do("click UI/ClassifyPanel/ButtonBack_Click");
        Do("click UI/HomePanel/ButtonHigh_Click");
        Do("click UI/ClassifyPanel/high/hangzhou");

        Assert.Equal(2, GameHost.Find("UI/StagePanel/ScrollView/Content").transform.childCount);
        int[] ids = new int[8];
        // Cells 0 to 3 sit on Page and 4 to 7 on its clone, so stage 31 is Page(Clone)/Cell2.
        for (int i = 0; i < 8; i++) ids[i] = Cell(i < 4 ? "Page" : "Page(Clone)", i % 4).StageId;
        Assert.Equal(new[] { 25, 26, 27, 28, 29, 30, 31, 32 }, ids);
        string screen = Screen();
        Assert.Contains("title: \"高级杭州\"", screen);
        Assert.Contains("star: \"5\"", screen);
        Assert.True(Cell("Page", 1).stars[1].enabled);
        Assert.False(Cell("Page", 1).stars[2].enabled);
        Assert.True(Cell("Page(Clone)", 2).stars[2].enabled);
        Assert.False(Cell("Page", 0).stars[0].enabled);

        RectTransform content = UI.stagePanel.contentTFM;
        Do("drag UI/StagePanel/ScrollView -600");
        Do("wait 0.3");
        Assert.Equal(-1920, content.anchoredPosition.x);
        Do("drag UI/StagePanel/ScrollView -600");
        Do("wait 0.3");
        // A second left swipe on the last page stays at -1920.
        Assert.Equal(-1920, content.anchoredPosition.x);
        Do("drag UI/StagePanel/ScrollView 600");
        Do("wait 0.3");
        Assert.Equal(0, content.anchoredPosition.x);

        Do("click " + Content + "Page(Clone)/Cell2");
        Assert.Equal(31, Game.userData.stageId);
        Do("wait 4");
        Assert.Contains("stageText: \"高级杭州-7\"", Screen());
        Assert.NotNull(GameObject.Find("GameController"));
    }
}
