/*
 * Applies each event that CarsView raises through Message to the car list loaded from PlayerStore
 * and to the player's wallet. It saves every change at once and pushes new figures back to the
 * view. Start needs a CarsView on the same GameObject; it subscribes, loads the cars, shows and
 * paints the saved current car and fills the wallet. The id field, the index of the shown car, is
 * the only state kept between events. Leaving hides the panel, then asks for the target scene.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;
using Stores;

// the garage's logic: handles every ViewEvent of CarsView
public class CarsViewPresenter : MonoBehaviour
{
    /// <summary>
    /// Daily rewards indexed by the sign day, 0 to 6.
    /// </summary>
    private static readonly int[] signCoins = { 100, 200, 300, 400, 500, 600, 1000 };
    private CarsView view;
    private Car[] cars;
    private int id;     // the car shown

    private string StoreUrl
    {
        get { return "market://details?id=" + Application.identifier; }
    }

    private bool CanSign
    {
        // TimeSpan.Days truncates, so 23 hours 59 minutes counts as 0; a never-saved LastSign is
        // tick 0, so the first sign is allowed.
        get { return (DateTime.Now - PlayerStore.LastSign).Days >= 1; }
    }

    private void Start()
    {
        view = GetComponent<CarsView>();
        view.Message += OnMessage;
        cars = PlayerStore.LoadCars();
        id = PlayerStore.CurrentCar;
        view.ShowPanel();
        view.ShowCar(id);
        Paint(view.CurrCarObj, cars[id].color);
        view.UpdateInfo(cars[id]);
        UpdateWallet();
    }

    private void OnMessage(ViewEvent viewEvent, object data)
    {
        // This is the car shown when the event arrives; the car-switching case reads cars[id]
        // again after moving id.
        Car car = cars[id];
        switch (viewEvent)
        {
            case ViewEvent.NextCar:
            case ViewEvent.PreCar:
                bool next = viewEvent == ViewEvent.NextCar;
                // Adding Length − 1 rather than subtracting 1 keeps the sum non-negative: with 4
                // cars, PreCar from 0 gives 3 % 4 = 3, and NextCar from 3 gives 4 % 4 = 0.
                id = (id + (next ? 1 : cars.Length - 1)) % cars.Length;
                Paint(view.ShowCar(id, next), cars[id].color);
                view.UpdateInfo(cars[id]);
                break;
            case ViewEvent.BuyCar:
                // The price is compared in the car's own currency, and an equal balance suffices,
                // so 1500 coins buy Falcon and leave 0.
                if (car.price > (car.CoinsOrDia ? PlayerStore.Coins : PlayerStore.Tickets))
                    return;
                if (car.CoinsOrDia)
                    PlayerStore.Coins -= car.price;
                else
                    PlayerStore.Tickets -= car.price;
                car.Locked = false;
                PlayerStore.SaveCar(car);
                view.UpdateInfo(car);
                UpdateWallet();
                break;
            case ViewEvent.Upgrade:
                CarProperty property = (CarProperty)(int)data;
                // Refused when locked, maxed or short of coins; going up from level 2 costs 600.
                if (car.Locked || car.IsMax(property) || PlayerStore.Coins < car.NextCoins(property))
                    return;
                PlayerStore.Coins -= car.NextCoins(property);
                car.Levels[(int)property]++;
                PlayerStore.SaveCar(car);
                view.UpdateTextCarInfo(car);
                UpdateWallet();
                break;
            case ViewEvent.ShowColor:
                view.OnBtnShowColor();
                break;
            case ViewEvent.ChangeColor:
                // This only previews: ApplyColor reads the colour back off the renderer to save
                // it, and ColorRest repaints the saved one.
                Paint(view.CurrCarObj, (Color)data);
                break;
            case ViewEvent.ApplyColor:
                car.color = view.CurrCarObj.GetComponent<Renderer>().material.color;
                PlayerStore.SaveCar(car);
                view.UpdateInfo(car);
                break;
            case ViewEvent.ColorRest:
                Paint(view.CurrCarObj, car.color);
                break;
            case ViewEvent.ShowSign:
                view.ShowSign(PlayerStore.SignDays, CanSign, PlayerStore.LastSign);
                view.StartUpdateSignTime();
                break;
            case ViewEvent.Sign:
                int day = (int)data;
                // Only the next day in order, and only once a day has passed: with SignDays 2, day
                // 2 pays 300 and SignDays becomes 3.
                if (day != PlayerStore.SignDays || !CanSign)
                    return;
                PlayerStore.Coins += signCoins[day];
                PlayerStore.SignDays = day + 1;
                PlayerStore.LastSign = DateTime.Now;
                UpdateWallet();
                break;
            case ViewEvent.Bonus:
                // One ticket per draw; the drawn prize is added to coins.
                if (PlayerStore.Tickets < 1)
                    return;
                PlayerStore.Tickets--;
                PlayerStore.Coins += view.bonus.Draw();
                UpdateWallet();
                break;
            case ViewEvent.FreeCoins:
                ShowOptions options = new ShowOptions();
                // OnAdResult pays 100 coins only for a finished ad.
                options.resultCallback = OnAdResult;
                Advertisement.Show("rewardedVideo", options);
                break;
            case ViewEvent.Next:
            case ViewEvent.Game2:
                // Saved before leaving, so a later Start reopens on this car.
                PlayerStore.CurrentCar = id;
                Leave(viewEvent == ViewEvent.Next ? "Game" : "Game2");
                break;
            case ViewEvent.OpenShop:
                Leave("Shop");
                break;
            case ViewEvent.Set:
                Leave("Setting");
                break;
            case ViewEvent.Rate:
                Application.OpenURL(StoreUrl);
                break;
            case ViewEvent.Share:
                Application.OpenURL("mailto:?body=" + StoreUrl);
                break;
            case ViewEvent.Rank:
                Social.ShowLeaderboardUI();
                break;
            case ViewEvent.Achievement:
                Social.ShowAchievementsUI();
                break;
            case ViewEvent.Back:
                Application.Quit();
                break;
        }
    }

    private void OnAdResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            PlayerStore.Coins += 100;
            UpdateWallet();
        }
    }

    private void Paint(GameObject carObj, Color color)
    {
        carObj.GetComponent<Renderer>().material.color = color;
    }

    private void Leave(string scene)
    {
        view.HidePanel();
        SceneManager.LoadScene(scene);
    }

    private void UpdateWallet()
    {
        view.UpdatePlayerCoin(PlayerStore.Coins);
        view.UpdatePlayerTickets(PlayerStore.Tickets);
        view.UpdatePlayerStars(PlayerStore.Stars);
    }
}
