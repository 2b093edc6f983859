using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void BalanceLoadsFromResources()
    {
        GameBalance.LoadBalance();
        Assert.NotNull(GameBalance.data);
        Assert.Equal(1, GameBalance.data.CAN_ENEMIES_SHOOT);
    }

    [Fact]
    public void SecurePrefsReadBackAfterReload()
    {
        SecurePlayerPrefsPersistor.SetString("progress", "level 7");
        Engine.Reset();
        Application.persistentDataPath = SaveFolder;
        Assert.Equal("level 7", SecurePlayerPrefsPersistor.GetString("progress"));
    }
}
