using UnityEngine;
using Xunit;

// one class: the engine stand-in is shared, so the tests run one after another
public class GarageTests
{
    public GarageTests()
    {
        PlayerPrefs.DeleteAll();
    }

    static string Text(CarsView view, string name)
    {
        return view.TextDict[name].text;
    }

    [Fact]
    public void OpensOnTheFirstCarWithANewWallet()
    {
        CarsView view = Program.Load();

        Assert.Equal("Rookie", view.CurrCarObj.name);
        Assert.Equal("Rookie", Text(view, "txtCarName"));
        Assert.True(view.ButtonDict["btnUp"].gameObject.activeInHierarchy);
        Assert.False(view.ButtonDict["btnBuyCar"].gameObject.activeInHierarchy);
        Assert.Equal(new[] { "160", "2000", "15", "3000" }, new[] { Text(view, "txtMaxSpeed"), Text(view, "txtBrake"), Text(view, "txtMaxFuel"), Text(view, "txtAcc") });
        Assert.Equal("Lv.1", Text(view, "txtLevelSpeed"));
        Assert.Equal("Lv.1", Text(view, "txtLevelAcc"));
        Assert.Equal(new[] { "2000", "5", "0" }, new[] { Text(view, "txtPlayerCoins"), Text(view, "txtPlayerTickets"), Text(view, "txtPlayerStars") });
    }
}
