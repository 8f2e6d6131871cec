/// <summary>
/// Events that views send to presenters; CarProperty's order indexes each car's level, base and
/// step arrays.
/// </summary>
public enum ViewEvent
{
    NextCar, PreCar, BuyCar, Upgrade, ShowColor, ChangeColor, ApplyColor, ColorRest, ShowSign, Sign, Bonus,
    FreeCoins, Next, Game2, OpenShop, Set, Rate, Share, Rank, Achievement, Back
}

public enum CarProperty { Speed, Brake, Fuel, Acc }
