using System.Linq;
using ObreBex;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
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
