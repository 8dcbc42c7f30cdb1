using System.Linq;
using ObreBex;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    /// A new game from the title, as its button does; returns once the game runs.
    protected void NewGame()
    {
        Boot();
        Host.Click("NewGame");
        for (int i = 0; i < 300 && (SystemSingleton<GM>.Instance.Loading || !(UIMan.Instance.CurrentScreen is UIBattle)); i++) EngineLoop.Frame();
        EngineLoop.Frames(5);
    }

    [Fact]
    public void NewGameStartsTheFirstMapWithALevelOnePlayer()
    {
        NewGame();

        Assert.False(SystemSingleton<GM>.Instance.Loading);
        Assert.IsType<UIBattle>(UIMan.Instance.CurrentScreen);
        var info = GM.Service<UserInfoService>().GetUserInfo();
        Assert.Equal(("0", "PLY_0001", "WEA_0001", "map_1100"), (info.Id, info.PlayerId, info.MainWeaponId, info.LastMapId));
        Assert.Equal(("LV_001", 100, 50), (info.Level, info.HP, info.Stamina));
        Assert.Equal("Hero", info.Name);
        Assert.Equal("REGIONNAME_1100_FirstRegion", info.LastRegion);
        Assert.Equal(new Vector3(10, 0, 20), GM.Player.PlayerView.transform.position);
        Assert.Contains(GM.Service<HistoryService>().GetAllBigMapUserHasVisited(), v => v.Id == "map_1100");
        Assert.DoesNotContain(Host.TakeLog(), l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }
}
