/*
 * Builds the garage out of plain GameObjects: one prefab per Car.Table entry on a GameContext, the
 * CarPos, Pos1 and Pos2 transforms, and a CarsView tree of named texts, images and buttons. It
 * then runs one simulated second so that queued Start methods fire, and prints what is visible.
 * Main reads one button name per input line, clicks it, runs another second and prints again. This
 * repeats until input ends or some handler has handed off Application.Quit. Runtime state sits in
 * Engine's static lists, which Load clears first; PlayerPrefs is not cleared, so saved data
 * outlives a reload.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Reflection;

// The host: builds the garage as its Unity scene would, then clicks the buttons named on standard input.
public class Program
{
    /// <summary>
    /// Thirteen colours, given in order to btnColor1 through btnColor13 as their image colours.
    /// </summary>
    static Color[] colors =
    {
        new Color(1, 0, 0), new Color(1, 0.5f, 0), new Color(1, 1, 0), new Color(0, 1, 0), new Color(0, 1, 1),
        new Color(0, 0, 1), new Color(0.5f, 0, 1), new Color(1, 0, 1), new Color(1, 1, 1), new Color(0, 0, 0),
        new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.25f, 0), new Color(1, 0.8f, 0.2f)
    };
    static string[] panels = { "imgCarInfo", "imgUp", "imgColor", "imgSign", "imgBonus", "objLock", "objUnLocked" };

    public static void Main()
    {
        CarsView view = Load();
        string line;
        // The quit check comes before ReadLine, so no further line is read once any handler has
        // handed off Application.Quit.
        while (!Engine.handOffs.Contains("Application.Quit") && (line = Console.ReadLine()) != null)
        {
            // Trimming lets a trailing space or carriage return still match a button name; a
            // refused click is reported, yet the second still runs and the state is still printed.
            if (!Click(view, line.Trim()))
                Console.WriteLine(line.Trim() + " can't be clicked");
            RunSecond();
            Print(view);
        }
    }

    // the scene: the car prefabs, the car's places and the garage's canvas; then its first second
    public static CarsView Load()
    {
        Engine.Reset();
        // GameContext's Awake runs inside AddComponent, so its static instance is set before any
        // later code reads it.
        GameContext context = new GameObject("GameContext").AddComponent<GameContext>();
        Car[] cars = Car.Table();
        context.prefabs = new GameObject[cars.Length];
        for (int i = 0; i < cars.Length; i++)
        {
            // Prefab i is named after car i, and Table lists ids 0 to 3 in order, so the prefabs
            // line up with car ids.
            context.prefabs[i] = new GameObject(cars[i].name);
            context.prefabs[i].AddComponent<RCC_AICarController>();
            context.prefabs[i].AddComponent<Rigidbody>();
            context.prefabs[i].AddComponent<Renderer>();
        }
        Transform carPos = new GameObject("CarPos").transform;
        Transform pos1 = new GameObject("Pos1").transform;
        pos1.position = new Vector3(-10, 0, 0);
        Transform pos2 = new GameObject("Pos2").transform;
        pos2.position = new Vector3(10, 0, 0);

        Transform root = new GameObject("CarsView").transform;
        AddTexts(root, "txtPlayerCoins", "txtPlayerTickets", "txtTickets", "txtPlayerStars", "txtCarName");
        AddButtons(root, "btnNextCar", "btnPreCar", "btnNext", "btnBack", "btnGetFreeCoins", "btnGetCoins", "btnGetTicket",
            "btnGetTickets", "btnShare", "btnRank", "btnLevel", "btnSet", "btnTG", "btnBonus", "btnRate", "btnShowSign");
        AddImage(root, "imgLevel");
        AddImage(root, "imgCarInfoToPos");
        Transform info = AddImage(root, "imgCarInfo").transform;
        AddTexts(info, "txtMaxSpeed", "txtBrake", "txtMaxFuel", "txtAcc");
        Transform up = AddImage(root, "imgUp").transform;
        // For Speed this adds imgSpeed and txtLevelSpeed under imgCarInfo, and btnUpSpeed,
        // txtCurrentSpeed, txtNextSpeed and txtSpeedUpCoins under imgUp.
        foreach (string property in new string[] { "Speed", "Brake", "Fuel", "Acc" })
        {
            AddImage(info, "img" + property);
            AddButtons(up, "btnUp" + property);
            AddTexts(info, "txtLevel" + property);
            AddTexts(up, "txtCurrent" + property, "txtNext" + property, "txt" + property + "UpCoins");
        }
        Transform color = AddImage(root, "imgColor").transform;
        for (int i = 0; i < colors.Length; i++)
        {
            AddButton(color, "btnColor" + (i + 1)).color = colors[i];
        }
        AddButtons(color, "btnApplyColor");
        Transform sign = AddImage(root, "imgSign").transform;
        // Seven sign days, 0 to 6; each imgGetSign mark starts inactive, so Print lists it only
        // after something activates it.
        for (int i = 0; i < 7; i++)
        {
            AddButtons(sign, "btnSign" + i);
            AddTexts(sign, "txtSign" + i);
            AddImage(sign, "imgGetSign" + i).gameObject.SetActive(false);
        }
        AddButtons(sign, "btnSignClose");
        Image bonusPanel = AddImage(root, "imgBonus");
        AddButtons(bonusPanel.transform, "btnBonusStart", "btnBonusBack");
        RectTransform objLock = AddNode(root, "objLock").transform;
        AddButtons(objLock, "btnBuyCar");
        AddTexts(objLock, "txtCarCoin");
        Image price = AddImage(objLock, "imgPrice");
        RectTransform objUnLocked = AddNode(root, "objUnLocked").transform;
        AddButtons(objUnLocked, "btnUp", "btnColor");

        // Added only after the whole tree exists: AddComponent runs Awake at once, and an Awake
        // that scans children, as ViewMono's does, sees only what is already built.
        CarsView view = root.gameObject.AddComponent<CarsView>();
        // These fields are set after Awake but before any Start, which waits in Engine's queue
        // until the first RunFrame.
        SetField(view, "CarPos", carPos);
        SetField(view, "Pos1", pos1);
        SetField(view, "Pos2", pos2);
        SetField(view, "objLock", objLock);
        SetField(view, "objUnLocked", objUnLocked);
        view.bonus = bonusPanel.gameObject.AddComponent<Bonus>();
        view.carLevel = new Sprite[] { new Sprite { name = "C" }, new Sprite { name = "B" }, new Sprite { name = "A" }, new Sprite { name = "S" } };
        view.coin = new Sprite { name = "coin" };
        view.dia = new Sprite { name = "dia" };
        view.ConisOrDia = new Image[] { price };
        // The first simulated second runs the queued Start methods, so the first print shows the
        // garage as opened.
        RunSecond();
        Print(view);
        return view;
    }

    // a click reaches only an active, interactable button
    public static bool Click(CarsView view, string name)
    {
        Button button;
        // Unknown names, buttons under an inactive panel and non-interactable buttons are refused;
        // btnSignClose, for one, is refused whenever imgSign is inactive.
        if (!view.ButtonDict.TryGetValue(name, out button) || !button.gameObject.activeInHierarchy || !button.interactable)
            return false;
        // Listeners run synchronously, so the click's effects are complete before the next
        // RunSecond.
        button.onClick.Invoke();
        return true;
    }

    public static void RunSecond()
    {
        // Eight frames of 0.125 s make one second: a WaitForSeconds(1) started before the loop
        // counts down to exactly 0 on the eighth frame and resumes there.
        for (int i = 0; i < 8; i++)
        {
            Engine.RunFrame(0.125f);
        }
    }

    static void Print(CarsView view)
    {
        // Inactive subtrees are skipped, so only what is showing is printed, depth first in build
        // order.
        foreach (Text text in view.GetComponentsInChildren<Text>(false))
        {
            Console.WriteLine(text.gameObject.name + ": " + text.text);
        }
        foreach (Image img in view.GetComponentsInChildren<Image>(false))
        {
            // An image is printed only with a sprite, by sprite name, or with fillAmount below 1,
            // to two decimals such as 0.40; a plain full image is skipped.
            if (img.sprite != null || img.fillAmount < 1)
                Console.WriteLine(img.gameObject.name + ": " + (img.sprite != null ? img.sprite.name : img.fillAmount.ToString("0.00")));
        }
        string open = "panels:";
        foreach (RectTransform rct in view.GetComponentsInChildren<RectTransform>(false))
        {
            if (Array.IndexOf(panels, rct.gameObject.name) >= 0 || rct.gameObject.name.StartsWith("imgGetSign"))
                open += " " + rct.gameObject.name;
        }
        Console.WriteLine(open);
        if (view.CurrCarObj != null && view.CurrCarObj.activeInHierarchy)
        {
            Color paint = view.CurrCarObj.GetComponent<Renderer>().material.color;
            Console.WriteLine("car: " + view.CurrCarObj.name + ", colour " + paint.r + " " + paint.g + " " + paint.b);
        }
        Console.WriteLine();
    }

    static GameObject AddNode(Transform parent, string name)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent, false);
        return obj;
    }

    static Image AddImage(Transform parent, string name)
    {
        return AddNode(parent, name).AddComponent<Image>();
    }

    static Image AddButton(Transform parent, string name)
    {
        Image img = AddImage(parent, name);
        img.gameObject.AddComponent<Button>();
        return img;
    }

    static void AddButtons(Transform parent, params string[] names)
    {
        foreach (string name in names)
        {
            AddButton(parent, name);
        }
    }

    static void AddTexts(Transform parent, params string[] names)
    {
        foreach (string name in names)
        {
            AddNode(parent, name).AddComponent<Text>();
        }
    }

    // a serialized field, set as the scene would
    static void SetField(CarsView view, string name, Transform value)
    {
        // The name must match a non-public instance field of CarsView; otherwise GetField gives
        // null and the call throws.
        typeof(CarsView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, value);
    }
}
