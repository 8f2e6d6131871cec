using UnityEngine;
using UnityEngine.UI;
using System;
using Stores;
using Xunit;

// one class: the engine stand-in is shared, so the tests run one after another
public class GarageTests
{
    public GarageTests()
    {
        // Without this reset, cars bought, colours applied and sign-in days from an earlier test
        // would leak into the next one.
        PlayerPrefs.DeleteAll();
    }

    static string Text(CarsView view, string name)
    {
        return view.TextDict[name].text;
    }

    static void Click(CarsView view, string name)
    {
        // Passing the name as the message shows which button was refused; a false result means
        // Program.Click did not act on it, as with btnNext on an unowned car.
        Assert.True(Program.Click(view, name), name);
        // The one-second tick lets timers in the view react before the next assertion.
        Program.RunSecond();
    }

    static Color Paint(CarsView view)
    {
        return view.CurrCarObj.GetComponent<Renderer>().material.color;
    }

    static bool Active(CarsView view, string name)
    {
        // Buttons are looked up first; any other name must be an image key, or the dictionary
        // lookup throws.
        return view.ButtonDict.ContainsKey(name) ? view.ButtonDict[name].gameObject.activeInHierarchy : view.ImgDict[name].gameObject.activeInHierarchy;
    }

    [Fact]
    public void OpensOnTheFirstCarWithANewWallet()
    {
        CarsView view = Program.Load();

        Assert.Equal("Rookie", view.CurrCarObj.name);
        Assert.Equal("Rookie", Text(view, "txtCarName"));
        Assert.True(Active(view, "btnUp"));
        Assert.False(Active(view, "btnBuyCar"));
        Assert.Equal(new[] { "160", "2000", "15", "3000" }, new[] { Text(view, "txtMaxSpeed"), Text(view, "txtBrake"), Text(view, "txtMaxFuel"), Text(view, "txtAcc") });
        Assert.Equal("Lv.1", Text(view, "txtLevelSpeed"));
        Assert.Equal("Lv.1", Text(view, "txtLevelAcc"));
        Assert.Equal(new[] { "2000", "5", "0" }, new[] { Text(view, "txtPlayerCoins"), Text(view, "txtPlayerTickets"), Text(view, "txtPlayerStars") });
    }

    [Fact]
    public void BrowsesBothWaysWrappingPastTheEnds()
    {
        CarsView view = Program.Load();
        // Going back from the first car wraps to the last, Phantom; two forward steps then pass
        // Rookie to reach Falcon.
        Click(view, "btnPreCar");

        Assert.Equal("Phantom", view.CurrCarObj.name);
        // Only one car body with a Rigidbody may exist under the parent, so switching must remove
        // the previous car.
        Assert.Single(view.CurrCarObj.transform.parent.GetComponentsInChildren<Rigidbody>(true));
        Assert.Equal("10", Text(view, "txtCarCoin"));
        Assert.Equal("dia", view.ImgDict["imgPrice"].sprite.name);
        Assert.Equal("S", view.ImgDict["imgLevel"].sprite.name);
        Assert.False(view.ButtonDict["btnNext"].interactable);

        Click(view, "btnNextCar");
        Click(view, "btnNextCar");
        Assert.Equal("Falcon", view.CurrCarObj.name);
        Assert.Equal("190", Text(view, "txtMaxSpeed"));
        Assert.Equal("coin", view.ImgDict["imgPrice"].sprite.name);
    }

    [Fact]
    public void BuysWithCoinsOrTicketsOnlyWhenThePlayerHasThem()
    {
        CarsView view = Program.Load();
        Click(view, "btnNextCar");
        Click(view, "btnBuyCar");
        // 2000 coins minus 1500 for Falcon leaves 500.
        Assert.Equal("500", Text(view, "txtPlayerCoins"));
        Assert.True(Active(view, "btnUp"));
        Assert.True(view.ButtonDict["btnNext"].interactable);

        Click(view, "btnNextCar");  // Thunder, 8000 coins
        Click(view, "btnBuyCar");
        Click(view, "btnNextCar");  // Phantom, 10 tickets
        Click(view, "btnBuyCar");
        // Both refused purchases leave the wallet unchanged: 500 coins is short of 8000, and 5
        // tickets short of 10.
        Assert.Equal(500, PlayerStore.Coins);
        Assert.Equal(5, PlayerStore.Tickets);
        Assert.True(Active(view, "btnBuyCar"));

        PlayerStore.Tickets = 12;
        Click(view, "btnBuyCar");
        // 12 tickets minus Phantom's 10 leaves 2.
        Assert.Equal("2", Text(view, "txtPlayerTickets"));
        Assert.True(Active(view, "btnUp"));

        // Reloading confirms that Falcon's ownership was stored, not just shown.
        view = Program.Load();
        Click(view, "btnNextCar");
        Assert.True(Active(view, "btnUp"));
    }

    [Fact]
    public void UpgradesUpToMaxWhileTheCoinsLast()
    {
        PlayerStore.Coins = 3100;
        CarsView view = Program.Load();
        Click(view, "btnUp");
        Click(view, "btnUpSpeed");
        // Speed grows 10 per level, 160 to 170, and the next level is expected to cost 400.
        Assert.Equal(new[] { "Lv.2", "170", "180", "400" }, new[] { Text(view, "txtLevelSpeed"), Text(view, "txtCurrentSpeed"), Text(view, "txtNextSpeed"), Text(view, "txtSpeedUpCoins") });
        for (int i = 0; i < 5; i++)
        {
            Click(view, "btnUpSpeed");
        }
        // Five level-ups spend 3000 of the 3100 coins; the sixth click comes at level 6, which is
        // Max, and spends nothing.
        Assert.Equal("100", Text(view, "txtPlayerCoins"));
        Assert.Equal(new[] { "Lv.6", "210", "Max", "Max" }, new[] { Text(view, "txtLevelSpeed"), Text(view, "txtMaxSpeed"), Text(view, "txtNextSpeed"), Text(view, "txtSpeedUpCoins") });

        Click(view, "btnUpBrake");
        Assert.Equal("Lv.1", Text(view, "txtLevelBrake"));
        // The 100 coins left cannot pay the brake upgrade, so its level and the wallet stay as
        // they were.
        Assert.Equal(100, PlayerStore.Coins);

        Click(view, "btnBack");
        Assert.False(Active(view, "imgUp"));
        Click(view, "btnNextCar");
        PlayerStore.Coins = 1000;
        // The listener is invoked directly instead of through Click, so the upgrade code itself
        // has to refuse a car the player does not own.
        view.ButtonDict["btnUpAcc"].onClick.Invoke();   // the locked Falcon
        Assert.Equal("Lv.1", Text(view, "txtLevelAcc"));
        Assert.Equal(1000, PlayerStore.Coins);
    }

    [Fact]
    public void PaintsTriesAColourAndKeepsTheAppliedOne()
    {
        CarsView view = Program.Load();
        Color white = Paint(view);
        Click(view, "btnColor");
        Assert.False(view.ButtonDict["btnApplyColor"].interactable);
        Click(view, "btnColor1");
        Assert.Equal(view.ButtonDict["btnColor1"].GetComponent<Image>().color, Paint(view));
        Click(view, "btnBack");
        // Leaving the colour panel without applying restores the car's earlier colour.
        Assert.Equal(white, Paint(view));
        Assert.False(Active(view, "imgColor"));

        Click(view, "btnColor");
        Click(view, "btnColor6");
        Click(view, "btnApplyColor");
        Color blue = view.ButtonDict["btnColor6"].GetComponent<Image>().color;
        Assert.False(Active(view, "imgColor"));
        Click(view, "btnNextCar");
        // The applied colour belongs to one car only; the next car keeps its own white.
        Assert.Equal(white, Paint(view));
        Click(view, "btnPreCar");
        Assert.Equal(blue, Paint(view));
        // A fresh load still shows blue, so the applied colour was saved.
        Assert.Equal(blue, Paint(Program.Load()));
    }

    [Fact]
    public void SignsInOnceADayForThatDaysCoins()
    {
        CarsView view = Program.Load();
        Click(view, "btnShowSign");
        Click(view, "btnSign0");
        // The first day's reward is 100 coins, 2000 to 2100.
        Assert.Equal("2100", Text(view, "txtPlayerCoins"));
        Assert.False(Active(view, "imgSign"));

        Click(view, "btnShowSign");
        Assert.True(Active(view, "imgGetSign0"));
        Assert.False(Active(view, "btnSign1"));
        // Invoked directly because the button is hidden; a second sign-in on the same day must pay
        // nothing.
        view.ButtonDict["btnSign1"].onClick.Invoke();
        Assert.Equal(2100, PlayerStore.Coins);

        PlayerStore.LastSign = DateTime.Now.AddDays(-1);
        view = Program.Load();
        Click(view, "btnShowSign");
        Click(view, "btnSign1");
        // The second day's reward is 200 coins, 2100 to 2300.
        Assert.Equal("2300", Text(view, "txtPlayerCoins"));
        Assert.Equal(2, PlayerStore.SignDays);

        PlayerStore.SignDays = 4;
        // The last sign-in is set 3 seconds short of a full day; the tick inside Click plus two
        // more seconds reaches it, and only then does day 4's button appear.
        PlayerStore.LastSign = DateTime.Now.AddDays(-1).AddSeconds(3);
        view = Program.Load();
        Click(view, "btnShowSign");
        Assert.False(Active(view, "btnSign4"));
        Program.RunSecond();
        Program.RunSecond();
        Assert.True(Active(view, "btnSign4"));
    }

    [Fact]
    public void LuckyDrawSpendsATicketForAPrize()
    {
        CarsView view = Program.Load();
        Click(view, "btnBonus");
        Click(view, "btnBonusStart");
        Assert.Equal("4", Text(view, "txtPlayerTickets"));
        // Whatever was won must be one of the wheel's prize values, counted from the 2000 starting
        // coins.
        Assert.Contains(PlayerStore.Coins - 2000, view.bonus.prizes);

        PlayerStore.Tickets = 0;
        int coins = PlayerStore.Coins;
        // With no tickets the draw must change neither coins nor tickets.
        Click(view, "btnBonusStart");
        Assert.Equal(coins, PlayerStore.Coins);
        Assert.Equal(0, PlayerStore.Tickets);
        Click(view, "btnBonusBack");
        Assert.False(Active(view, "imgBonus"));
    }

    [Fact]
    public void FreeCoinsForAWatchedAd()
    {
        CarsView view = Program.Load();
        Click(view, "btnGetFreeCoins");
        Assert.Equal("2100", Text(view, "txtPlayerCoins"));
        // Free coins, 100 here, are paid along with a recorded call to show a rewarded video.
        Assert.Equal(new[] { "Advertisement.Show rewardedVideo" }, Engine.handOffs);
    }

    [Fact]
    public void LeavesTheGarageThroughEachHandOff()
    {
        string store = "market://details?id=" + Application.identifier;
        string[] clicks =
        {
            "btnTG", "SceneManager.LoadScene Game2", "btnGetCoins", "SceneManager.LoadScene Shop",
            "btnGetTicket", "SceneManager.LoadScene Shop", "btnGetTickets", "SceneManager.LoadScene Shop",
            "btnSet", "SceneManager.LoadScene Setting", "btnRate", "Application.OpenURL " + store,
            "btnShare", "Application.OpenURL mailto:?body=" + store, "btnRank", "Social.ShowLeaderboardUI",
            "btnLevel", "Social.ShowAchievementsUI", "btnBack", "Application.Quit"
        };
        // The array pairs each button with the single hand-off it must record, so it steps by two.
        for (int i = 0; i < clicks.Length; i += 2)
        {
            Click(Program.Load(), clicks[i]);
            Assert.Equal(new[] { clicks[i + 1] }, Engine.handOffs);
        }

        CarsView view = Program.Load();
        Click(view, "btnNextCar");
        // On the unowned Falcon, Next is refused until the car is bought.
        Assert.False(Program.Click(view, "btnNext"));
        Click(view, "btnBuyCar");
        Click(view, "btnNext");
        Assert.Equal(new[] { "SceneManager.LoadScene Game" }, Engine.handOffs);
        Assert.False(view.gameObject.activeSelf);
        Assert.Null(view.CurrCarObj);
        // Leaving deactivates the view and clears its car, and the next load opens on the car last
        // driven.
        Assert.Equal("Falcon", Program.Load().CurrCarObj.name);
    }
}
