/*
 * Wraps PlayerPrefs keys for the wallet, current car, sign progress and per-car state. Each getter
 * gives a default when its key is missing, such as 2000 coins and 5 tickets on a first run.
 * LoadCars rebuilds Car.Table and overlays it with keys CarLocked, CarLevel and CarColor suffixed
 * by car id. SaveCar writes those keys back in the same form.
 */
using UnityEngine;
using System;

namespace Stores
{
    // the player's saved data
    public static class PlayerStore
    {
        public static int Coins
        {
            get { return PlayerPrefs.GetInt("Coins", 2000); }
            set { PlayerPrefs.SetInt("Coins", value); }
        }

        public static int Tickets
        {
            get { return PlayerPrefs.GetInt("Tickets", 5); }
            set { PlayerPrefs.SetInt("Tickets", value); }
        }

        public static int Stars
        {
            // There is no setter here, so this reads 0 until something stores Stars.
            get { return PlayerPrefs.GetInt("Stars", 0); }
        }

        public static int CurrentCar
        {
            get { return PlayerPrefs.GetInt("CurrentCar", 0); }
            set { PlayerPrefs.SetInt("CurrentCar", value); }
        }

        // 签到 days signed, 0 to 7
        public static int SignDays
        {
            get { return PlayerPrefs.GetInt("SignDays", 0); }
            set { PlayerPrefs.SetInt("SignDays", value); }
        }

        public static DateTime LastSign
        {
            // Stored as a tick count; the default "0" gives DateTime.MinValue.
            get { return new DateTime(long.Parse(PlayerPrefs.GetString("LastSign", "0"))); }
            set { PlayerPrefs.SetString("LastSign", value.Ticks.ToString()); }
        }

        public static Car[] LoadCars()
        {
            Car[] cars = Car.Table();
            foreach (Car car in cars)
            {
                // A saved lock wins; the table's lock is only the default.
                car.Locked = PlayerPrefs.GetInt("CarLocked" + car.id, car.Locked ? 1 : 0) == 1;
                for (int i = 0; i < car.Levels.Length; i++)
                {
                    car.Levels[i] = PlayerPrefs.GetInt("CarLevel" + car.id + "_" + i, 0);
                }
                // The colour is saved as "r;g;b;a", white by default; saving and loading both use
                // the current culture's float format.
                string[] rgba = PlayerPrefs.GetString("CarColor" + car.id, "1;1;1;1").Split(';');
                car.color = new Color(float.Parse(rgba[0]), float.Parse(rgba[1]), float.Parse(rgba[2]), float.Parse(rgba[3]));
            }
            return cars;
        }

        public static void SaveCar(Car car)
        {
            PlayerPrefs.SetInt("CarLocked" + car.id, car.Locked ? 1 : 0);
            for (int i = 0; i < car.Levels.Length; i++)
            {
                PlayerPrefs.SetInt("CarLevel" + car.id + "_" + i, car.Levels[i]);
            }
            PlayerPrefs.SetString("CarColor" + car.id, car.color.r + ";" + car.color.g + ";" + car.color.b + ";" + car.color.a);
        }
    }
}
