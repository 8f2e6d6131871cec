/*
 * Holds one car's table data and saved state, and derives each property's figures from
 * per-property base and step arrays indexed by CarProperty. The current value is the base plus the
 * level times the step, and the next value adds one step. The next upgrade costs 200 times the
 * next level. PlayerStore overlays the fresh cars from Table with saved locks, levels and colours.
 */
using UnityEngine;

public enum CarLevel { C, B, A, S }

public class Car
{
    public int id;
    public string name;
    public int price;
    public bool CoinsOrDia;     // true: price in coins; false: in tickets
    public CarLevel carLevel;
    public bool Locked;
    public int[] Levels = new int[4];   // 0 to 5, by CarProperty
    public Color color;
    /// <summary>
    /// bases and steps hold four values each in CarProperty order: speed, brake, fuel, acc.
    /// </summary>
    private int[] bases;
    private int[] steps;

    public Car(int id, string name, CarLevel carLevel, int price, bool CoinsOrDia, int[] bases, int[] steps)
    {
        this.id = id;
        this.name = name;
        this.carLevel = carLevel;
        this.price = price;
        this.CoinsOrDia = CoinsOrDia;
        this.bases = bases;
        this.steps = steps;
        // A car is locked exactly when it has a price.
        Locked = price > 0;
    }

    // speed, brake, fuel, acc
    public static Car[] Table()
    {
        // New objects are built on every call; Rookie's price 0 leaves it unlocked, and Phantom's
        // price is 10 tickets because its CoinsOrDia is false.
        return new Car[]
        {
            new Car(0, "Rookie", CarLevel.C, 0, true, new int[] { 160, 2000, 15, 3000 }, new int[] { 10, 200, 1, 300 }),
            new Car(1, "Falcon", CarLevel.B, 1500, true, new int[] { 190, 2500, 18, 4000 }, new int[] { 10, 200, 1, 300 }),
            new Car(2, "Thunder", CarLevel.A, 8000, true, new int[] { 220, 3000, 20, 5000 }, new int[] { 10, 300, 2, 400 }),
            new Car(3, "Phantom", CarLevel.S, 10, false, new int[] { 250, 3500, 22, 6000 }, new int[] { 10, 300, 1, 400 }),
        };
    }

    /// <summary>
    /// For Falcon at speed level 2: 190 + 2 × 10 = 210, and Next gives 220.
    /// </summary>
    public int Current(CarProperty p) { return bases[(int)p] + Levels[(int)p] * steps[(int)p]; }
    public int Next(CarProperty p) { return Current(p) + steps[(int)p]; }
    /// <summary>
    /// The same for every car and property: 200 from level 0, 1000 from level 4.
    /// </summary>
    public int NextCoins(CarProperty p) { return 200 * (Levels[(int)p] + 1); }
    /// <summary>
    /// At level 5, Current is the base plus five steps, e.g. Rookie's speed 160 + 50 = 210.
    /// </summary>
    public bool IsMax(CarProperty p) { return Levels[(int)p] >= 5; }

    /// <summary>
    /// Each block of shortcuts applies the helpers above to one CarProperty.
    /// </summary>
    public int SpeedLevel { get { return Levels[(int)CarProperty.Speed]; } }
    public int CurrentMaxSpeed { get { return Current(CarProperty.Speed); } }
    public int NextMaxSpeed { get { return Next(CarProperty.Speed); } }
    public int NextSpeedCoins { get { return NextCoins(CarProperty.Speed); } }
    public bool SpeedMax { get { return IsMax(CarProperty.Speed); } }

    public int BrakeLevel { get { return Levels[(int)CarProperty.Brake]; } }
    public int CurrentBrake { get { return Current(CarProperty.Brake); } }
    public int NextBrake { get { return Next(CarProperty.Brake); } }
    public int NextBrakeCoins { get { return NextCoins(CarProperty.Brake); } }
    public bool BrakeMax { get { return IsMax(CarProperty.Brake); } }

    public int FuelLevel { get { return Levels[(int)CarProperty.Fuel]; } }
    public int CurrentFuel { get { return Current(CarProperty.Fuel); } }
    public int NextFuel { get { return Next(CarProperty.Fuel); } }
    public int NextFuelCoins { get { return NextCoins(CarProperty.Fuel); } }
    public bool FuelMax { get { return IsMax(CarProperty.Fuel); } }

    public int AccLevel { get { return Levels[(int)CarProperty.Acc]; } }
    public int CurrentAcc { get { return Current(CarProperty.Acc); } }
    public int NextAcc { get { return Next(CarProperty.Acc); } }
    public int NextAccCoins { get { return NextCoins(CarProperty.Acc); } }
    public bool AccMax { get { return IsMax(CarProperty.Acc); } }
}
