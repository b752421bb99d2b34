/*
 * On stage 3 the saved run's shadow sprite stays transparent until the run starts. After two
 * seconds on the brake side it sits 10 to 30 units ahead of the bike at half alpha.
 */
using UnityEngine;
using Xunit;

public class GhostTests : StageRunTest
{
    [Fact]
    public void RecordedRunRidesAsAShadowBesideThePlayer()
    {
        OpenStage(3);
        SpriteRenderer shadow = Find<SpriteRenderer>("GameController/Roads/StartPoint/shadow");
        Assert.Equal(0, shadow.color.a);
        Do("touch 300 300");
        Do("wait 2");
        Do("release");
        float bikeX = Run.bikeCtrl.bodyTFM.position.x;
        Assert.InRange(shadow.transform.position.x, bikeX + 10, bikeX + 30);
        Assert.Equal(0.5f, shadow.color.a);
    }
}
