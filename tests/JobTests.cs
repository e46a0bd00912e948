using TMPro;
using Xunit;

public class JobTests : Play
{
    [Fact]
    public void LevelStart()
    {
        Run("level 1", "wait 1.5");
        Assert.True(Active("Level1"));
        Assert.False(Active("Level2"));
        Assert.Equal(Obj("Level1Start").transform.position, Obj("Player").transform.position);
        Assert.True(Active("Droid(Clone)") && Active("Alien(Clone)"));
        Assert.Equal("2", Obj("totalEnemyText").GetComponent<TextMeshProUGUI>().text);
        Assert.True(Active("InstructionPanel"));
        Assert.False(Active("LevelUpPanel") || Active("LevelFailPanel") || Active("Button16"));
        Assert.Equal("Destroy the droid and the alien", Obj("instructionText").GetComponent<TextMeshProUGUI>().text);
    }
}
