/*
 * Opens the grade screen twice from the duel lobby with 300 cups and expects the same on both
 * visits. There are five grade boxes with only the last two locked, and the screen starts on the
 * third grade. The left and right buttons wrap around the five grades.
 */
using Xunit;

public class GradeTests : PlayTest
{
    [Fact]
    public void GradeScreenShowsEachGradeCyclesAndMarksTheOnesNotReached()
    {
        Game.duelData.cups = 300;
        Do("click UI/HomePanel/ButtonDuel_Click");
        for (int visit = 0; visit < 2; visit++)
        {
            Do("click UI/DuelPanel/ButtonGrade_Click");
            GradeBox[] boxes = Find<GradePanel>("UI/GradePanel").GetComponentsInChildren<GradeBox>();
            Assert.Equal(5, boxes.Length);
            Assert.Equal(new[] { false, false, false, true, true }, System.Array.ConvertAll(boxes, b => b.imageLock.enabled));
            Assert.Equal("黄金车手", Text("UI/GradePanel/textName"));
            Assert.Equal("300+", Text("UI/GradePanel/textCup"));
            // From the third grade, two steps right reach the fifth and one more wraps to the
            // first; left then goes back to the fifth.
            Do("click UI/GradePanel/ButtonRight_Click");
            Do("click UI/GradePanel/ButtonRight_Click");
            Assert.Equal("钻石车手", Text("UI/GradePanel/textName"));
            Do("click UI/GradePanel/ButtonRight_Click");
            Assert.Equal("青铜车手", Text("UI/GradePanel/textName"));
            Do("click UI/GradePanel/ButtonLeft_Click");
            Assert.Equal("钻石车手", Text("UI/GradePanel/textName"));
            Assert.Equal("x2.00", Text("UI/GradePanel/textCoin"));
            Do("click UI/GradePanel/ButtonBack_Click");
            Assert.True(Shown("UI/DuelPanel"));
        }
    }
}
