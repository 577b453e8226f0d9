using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void DataFilesLoadAndNamedEntriesAreFound()
    {
        new Game().Wait(70);
        Assert.Equal(13, DataBase.jobData.Length);
        Assert.NotNull(DataBase.getItemDataId("5506"));
        Assert.NotNull(DataBase.getSkillDataId("8004"));
        Assert.NotNull(DataBase.getJoutaiData(77));
    }

    [Fact]
    public void NewGameReachesTownWithTutorialAndSave()
    {
        var g = new Game().ToTown();
        Assert.Equal("town", g.host.Music);
        Assert.Contains(DataBaseText.getText("letsgoguild", g.gm.systemData.language), g.Show());
        Assert.NotEqual("", PlayerPrefs.GetString("playerdata"));
        g.NoErrors();
    }
}

public class PartyTests
{
    [Fact]
    public void PartyHelperFormsTeam()
    {
        var g = new Game().Party();
        for (int i = 0; i < 4; i++) Assert.Equal("Hero" + i, g.player.teamData[i].name[0]);
        g.NoErrors();
    }
}
