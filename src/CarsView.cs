/*
 * Drives the garage and car-select screen: it shows one 3D car model under CarPos, fills stat
 * texts and bars from a Car, slides panels into place with UIAnimation, and turns each button
 * click into a ViewEvent sent through OnSendMessage to the CarsViewPresenter that Awake adds.
 * Start must run before Lock, UpdateInfo, ShowPanel or OnBtnShowUp, because it caches the rest
 * positions that their animations return to. CurrCarObj and moveOK are shared by ShowCar and the
 * TransfromPos coroutines during a car swap. h, m, s and dayNum carry the sign-in countdown from
 * CalculateTime into the UpdateSignTime coroutine, which only starts ticking once
 * StartUpdateSignTime is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Stores;

public class CarsView : ViewMono
{
    /// <summary>
    /// Button names that HandButton matches against the clicked object's name, so each must equal
    /// the GameObject name in the scene.
    /// </summary>
    public const string btnNextCar = "btnNextCar";
    public const string btnPreCar = "btnPreCar";
    public const string btnBuyCar = "btnBuyCar";
    public const string btnColorClose = "btnColorClose";
    public const string btnUpSpeed = "btnUpSpeed";
    public const string btnUpBrake = "btnUpBrake";
    public const string btnUpFuel = "btnUpFuel";
    public const string btnUpAcc = "btnUpAcc";
    public const string btnColor = "btnColor";
    public const string btnUp = "btnUp";
    public const string btnShare = "btnShare";
    public const string btnRank = "btnRank";
    public const string btnLevel = "btnLevel";
    public const string btnSet = "btnSet";
    public const string btnTG = "btnTG";
    public const string btnBonus = "btnBonus";
    public const string btnBonusStart = "btnBonusStart";
    public const string btnApplyColor = "btnApplyColor";
    public const string btnRate = "btnRate";

    //Text name
    string txtPlayerCoins = "txtPlayerCoins";
    /// <summary>
    /// Keys into TextDict; a name missing from the dictionary makes the lookup that uses it fail.
    /// </summary>
    string txtPlayerTickets = "txtPlayerTickets";
    string txtTickets = "txtTickets";   //车库界面
    string txtCarCoin = "txtCarCoin";
    string txtCarName = "txtCarName";
    string txtMaxSpeed = "txtMaxSpeed";
    string txtPlayerStars = "txtPlayerStars";
    string txtAcc = "txtAcc";
    string txtBrake = "txtBrake";
    string txtMaxFuel = "txtMaxFuel";

    string txtAccUpCoins = "txtAccUpCoins";
    string txtLevelAcc = "txtLevelAcc";
    string txtCurrentAcc = "txtCurrentAcc";
    string txtNextAcc = "txtNextAcc";

    string txtLevelFuel = "txtLevelFuel";
    string txtNextFuel = "txtNextFuel";
    string txtCurrentFuel = "txtCurrentFuel";
    string txtFuelUpCoins = "txtFuelUpCoins";

    string txtLevelBrake = "txtLevelBrake";
    string txtCurrentBrake = "txtCurrentBrake";
    string txtNextBrake = "txtNextBrake";
    string txtBrakeUpCoins = "txtBrakeUpCoins";

    string txtCurrentSpeed = "txtCurrentSpeed";
    string txtNextSpeed = "txtNextSpeed";
    string txtLevelSpeed = "txtLevelSpeed";
    string txtSpeedUpCoins = "txtSpeedUpCoins";

    /// <summary>
    /// Filled images whose fillAmount UpdateInfo sets to show each stat as a share of a fixed top
    /// value.
    /// </summary>
    string imgSpeed = "imgSpeed";
    string imgBrake = "imgBrake";
    string imgFuel = "imgFuel";
    string imgAcc = "imgAcc";
    string imgBonus = "imgBonus";
    /// <summary>
    /// Text shown in the current, next and cost fields of a stat once that stat can no longer be
    /// upgraded.
    /// </summary>
    string Max = "Max";

    // Image name
    string imgUp = "imgUp";
    string imgCarInfo = "imgCarInfo";
    string imgColor = "imgColor";
    /// <summary>
    /// Parent of the displayed car; it is deactivated to hide the car while the sign-in or
    /// lucky-draw panels are open.
    /// </summary>
    [SerializeField]
    private Transform CarPos;
    string imgLevel = "imgLevel";
    public Bonus bonus;

    [HideInInspector]
    public GameObject CurrCarObj;

    /// <summary>
    /// Indexed by (int)car.carLevel in UpdateInfo, so it needs one sprite for every level value a
    /// car can have.
    /// </summary>
    public Sprite[] carLevel;
    /// <summary>
    /// Every image here gets the coin or the dia sprite, chosen per car by car.CoinsOrDia.
    /// </summary>
    public Image[] ConisOrDia;
    public Sprite coin;
    public Sprite dia;
    [SerializeField]
    private RectTransform objLock;
    [SerializeField]
    private RectTransform objUnLocked;
    /// <summary>
    /// Rest position of the unlocked panel, captured in Start and used as the end point of its
    /// slide in ShowPanel.
    /// </summary>
    private Vector3 objUnLockedPos;
    /// <summary>
    /// Off-stage points for swapping cars: moving to the next car brings the new model in from Pos2
    /// while the old one leaves toward Pos1, and moving to the previous car does the reverse.
    /// </summary>
    [SerializeField]
    private Transform Pos1;
    [SerializeField]
    private Transform Pos2;

    /// <summary>
    /// Rest positions are read once in Start; the animations place an element at an offset from its
    /// rest position and slide it back, so they rely on these staying the original layout.
    /// </summary>
    Vector3 btnBuyCarPos;
    RectTransform btnBuyCarRct;
    Vector3 imgUpPos;
    RectTransform imgUpRct;
    [HideInInspector]
    public RectTransform imgCarInfoRct;
    [HideInInspector]
    public Vector3 imgCarInfoToUpPos;
    [HideInInspector]
    public Vector3 imgCarInfoPos;
    RectTransform btnNextRct;
    Vector3 btnNextPos;
    RectTransform imgLevelRct;
    Vector3 imgLevelPos;
    RectTransform txtCarNameRct;
    Vector3 txtCarNamePos;

    /// <summary>
    /// False while a swap animation is running; NextCar and PreCar clicks are ignored until the
    /// incoming car's coroutine sets it back to true.
    /// </summary>
    private bool moveOK = true;
    private DateTime now;
    /// <summary>
    /// Remaining time until the next sign-in, as hours, minutes and seconds; CalculateTime sets it
    /// and UpdateSignTime counts it down once per second.
    /// </summary>
    private int h;
    private int m;
    private int s;
    /// <summary>
    /// Index of the sign-in day the countdown is for, saved by CalculateTime for UpdateSignTime.
    /// </summary>
    private int dayNum;

    protected override void Awake()
    {
        base.Awake();
        // Added here so the presenter exists before Start and before any button is handled.
        gameObject.AddComponent<CarsViewPresenter>();
    }

    private void Start()
    {
        imgUpRct = ImgDict[imgUp].GetComponent<RectTransform>();
        imgUpPos = imgUpRct.localPosition;

        btnBuyCarRct = ButtonDict[btnBuyCar].GetComponent<RectTransform>();
        btnBuyCarPos = btnBuyCarRct.localPosition;

        imgCarInfoRct = ImgDict[imgCarInfo].GetComponent<RectTransform>();
        // The car-info target position while the upgrade panel is open is taken from the
        // placeholder image imgCarInfoToPos.
        imgCarInfoToUpPos = ImgDict["imgCarInfoToPos"].GetComponent<RectTransform>().localPosition;
        imgCarInfoPos = imgCarInfoRct.localPosition;

        imgLevelRct = ImgDict[imgLevel].GetComponent<RectTransform>();
        imgLevelPos = imgLevelRct.localPosition;

        txtCarNameRct = TextDict[txtCarName].GetComponent<RectTransform>();
        txtCarNamePos = txtCarNameRct.localPosition;

        btnNextRct = ButtonDict["btnNext"].GetComponent<RectTransform>();
        btnNextPos = btnNextRct.localPosition;

        objUnLockedPos = objUnLocked.localPosition;
    }

    /// <summary>
    /// Write-only. A locked car shows the lock overlay and slides the buy button up from 200 units
    /// below its rest place over 0.3s; an unlocked car shows the unlocked panel instead. btnNext is
    /// always made visible but is only clickable for an unlocked car.
    /// </summary>
    public bool Lock
    {
        set
        {
            ButtonDict["btnNext"].gameObject.SetActive(true);
            ButtonDict["btnNext"].interactable = !value;
            if (value)
            {
                btnBuyCarRct.localPosition = new Vector3(btnBuyCarPos.x, btnBuyCarPos.y - 200, btnBuyCarPos.z);
                UIAnimation.Instance.TransfromPosition(btnBuyCarRct, btnBuyCarRct.localPosition, btnBuyCarPos, 0.3f, 0);
                objLock.gameObject.SetActive(true);
                objUnLocked.gameObject.SetActive(false);
            }
            else
            {
                objUnLocked.gameObject.SetActive(true);
                objLock.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The base class gets the click first and ends handling if it returns true; otherwise the
    /// button name picks the action. The method returns true for every name, including ones no case
    /// matches.
    /// </summary>
    protected override bool HandButton(GameObject btn)
    {
        bool res = base.HandButton(btn);
        if (res)
            return res;

        switch (btn.name)
        {
            // Back closes the topmost open overlay in a fixed order, first the lucky draw, then
            // the color picker, then the upgrade panel, and only sends ViewEvent.Back when none of
            // them is open.
            case "btnBack":
                if (ImgDict[imgBonus].gameObject.activeSelf)
                {
                    ImgDict[imgBonus].gameObject.SetActive(false);
                    CarPos.gameObject.SetActive(true);
                    ButtonDict["btnNext"].gameObject.SetActive(true);
                }
                else if (ImgDict[imgColor].gameObject.activeSelf)
                {
                    // ColorRest is sent before the panel closes; OnBtnShowColor then hides the
                    // color panel, which is active on this branch, and shows btnNext again.
                    OnSendMessage(ViewEvent.ColorRest, null);
                    OnBtnShowColor();
                    ImgDict[imgCarInfo].gameObject.SetActive(true);
                    objUnLocked.gameObject.SetActive(true);
                    ButtonDict["btnNext"].gameObject.SetActive(true);
                }
                else if (ImgDict[imgUp].gameObject.activeSelf)
                {
                    objUnLocked.gameObject.SetActive(true);
                    ButtonDict["btnNext"].gameObject.SetActive(true);
                    ImgDict[imgUp].gameObject.SetActive(false);
                    ButtonDict[btnPreCar].gameObject.SetActive(true);
                    ButtonDict[btnNextCar].gameObject.SetActive(true);
                    // Slides the car info back from its upgrade-panel position to its rest
                    // position, undoing the move made in OnBtnShowUp.
                    UIAnimation.Instance.TransfromPosition(imgCarInfoRct, imgCarInfoRct.localPosition, imgCarInfoPos, 0.2f);
                }
                else
                {
                    OnSendMessage(ViewEvent.Back, null);
                }
                break;
            case "btnNext":
                OnSendMessage(ViewEvent.Next, null);
                break;
            // Car switching is ignored while a swap animation is still running.
            case btnNextCar:
                if (moveOK)
                {
                    OnSendMessage(ViewEvent.NextCar, null);
                }
                break;
            case btnPreCar:
                if (moveOK)
                {
                    OnSendMessage(ViewEvent.PreCar, null);
                }
                break;
            case btnBuyCar:
                OnSendMessage(ViewEvent.BuyCar, null);
                break;
            case "btnGetFreeCoins":
                OnSendMessage(ViewEvent.FreeCoins, null);
                break;
            case "btnGetCoins":
                OnSendMessage(ViewEvent.OpenShop, null);
                break;
            case "btnGetTicket":    //车库界面放TicketIcon
                OnSendMessage(ViewEvent.OpenShop, null);
                break;
            case "btnGetTickets":   //车库界面
                OnSendMessage(ViewEvent.OpenShop, null);
                break;

            // The upgrade event carries the stat to upgrade as the CarProperty value cast to int.
            case btnUpSpeed:
                OnSendMessage(ViewEvent.Upgrade, (int)CarProperty.Speed);
                break;
            case btnUpBrake:
                OnSendMessage(ViewEvent.Upgrade, (int)CarProperty.Brake);
                break;
            case btnUpFuel:
                OnSendMessage(ViewEvent.Upgrade, (int)CarProperty.Fuel);
                break;
            case btnUpAcc:
                OnSendMessage(ViewEvent.Upgrade, (int)CarProperty.Acc);
                break;
            case btnColor:  //车库界面
                // Opening the color picker hides the car info and unlocked panel and disables
                // Apply until a swatch is picked.
                ImgDict[imgCarInfo].gameObject.SetActive(false);
                objUnLocked.gameObject.SetActive(false);
                ButtonDict[btnApplyColor].interactable = false;
                OnSendMessage(ViewEvent.ShowColor, null);
                break;
            case btnUp:
                OnBtnShowUp();
                break;
            // 选颜色
            case "btnColor1":
                // Each swatch sends the tint of its own Image as the new color and enables the
                // Apply button.
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor1"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor2":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor2"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor3":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor3"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor4":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor4"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor5":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor5"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor6":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor6"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor7":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor7"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor8":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor8"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor9":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor9"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor10":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor10"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor11":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor11"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor12":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor12"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case "btnColor13":
                ButtonDict[btnApplyColor].interactable = true;
                OnSendMessage(ViewEvent.ChangeColor, ButtonDict["btnColor13"].GetComponent<UnityEngine.UI.Image>().color);
                break;
            case btnApplyColor: //应用颜色
                OnSendMessage(ViewEvent.ApplyColor, null);
                break;
            case btnRate:
                OnSendMessage(ViewEvent.Rate, null);
                break;
            case btnShare:  //车库按钮
                OnSendMessage(ViewEvent.Share, null);
                break;
            case btnRank:   //车库按钮
                OnSendMessage(ViewEvent.Rank, null);
                break;
            case btnLevel:  //车库按钮
                OnSendMessage(ViewEvent.Achievement, null);
                break;
            case btnSet:    //车库按钮
                OnSendMessage(ViewEvent.Set, null);
                break;
            case btnTG:     //车库按钮
                OnSendMessage(ViewEvent.Game2, null);
                break;
            // 签到
            case "btnShowSign":
                OnSendMessage(ViewEvent.ShowSign, null);
                break;
            // Day 0 sends Sign before OnBtnSign closes the panel and stops the countdown, while
            // days 1 to 6 close the panel first and then send Sign.
            case "btnSign0":
                OnSendMessage(ViewEvent.Sign, 0);
                OnBtnSign();
                break;
            case "btnSign1":
                OnBtnSign();
                OnSendMessage(ViewEvent.Sign, 1);
                break;
            case "btnSign2":
                OnBtnSign();
                OnSendMessage(ViewEvent.Sign, 2);
                break;
            case "btnSign3":
                OnBtnSign();
                OnSendMessage(ViewEvent.Sign, 3);
                break;
            case "btnSign4":
                OnBtnSign();
                OnSendMessage(ViewEvent.Sign, 4);
                break;
            case "btnSign5":
                OnBtnSign();
                OnSendMessage(ViewEvent.Sign, 5);
                break;
            case "btnSign6":
                OnBtnSign();
                OnSendMessage(ViewEvent.Sign, 6);
                break;
            case "btnSignClose":
                // Closing the sign-in panel only hides it, shows the car again and stops the
                // countdown coroutine.
                OnBtnSign();
                break;
            // 幸运抽奖
            case btnBonus:
                ShowBonus(true);
                break;
            case "btnBonusBack":
                ShowBonus(false);
                break;
            case btnBonusStart:
                OnSendMessage(ViewEvent.Bonus, null);
                break;
        }

        return true;
    }

    public void UpdatePlayerCoin(int coin)
    {
        // Concatenating with an empty string turns the number into its text.
        TextDict[txtPlayerCoins].text = coin + "";
    }

    public void UpdatePlayerTickets(int tickets)
    {
        TextDict[txtPlayerTickets].text = tickets + "";
        // Tickets are shown in two places, so both texts are updated together.
        TextDict[txtTickets].text = tickets + ""; //车库界面
    }

    public void UpdatePlayerStars(int star)
    {
        TextDict[txtPlayerStars].text = star + "";
    }

    /// <summary>
    /// Replaces the shown car with no animation. The prefab comes from
    /// GameContext.gameContext.prefabs[id]; its AI controller is disabled and its Rigidbody made
    /// kinematic so the model sits still as a display. It is parented to CarPos without keeping its
    /// world position, then scale and position are reset so it sits exactly at CarPos.
    /// </summary>
    public void ShowCar(int id)
    {
        DestroyCar();
        GameObject obj = Instantiate(GameContext.gameContext.prefabs[id].gameObject);
        obj.GetComponent<RCC_AICarController>().enabled = false;
        CurrCarObj = obj;
        CurrCarObj.GetComponent< Rigidbody>().isKinematic = true;
        CurrCarObj.transform.SetParent(CarPos, false);
        CurrCarObj.transform.localScale = Vector3.one;
        CurrCarObj.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Animated swap that expects a car already shown through ShowCar(int). The new model starts at
    /// Pos2 when NextCar is true and at Pos1 otherwise. Two 0.3s coroutines then run: one moves the
    /// current car to the opposite point and destroys it, and the other moves the new car to CarPos
    /// and makes it the current car. moveOK stays false until the incoming coroutine finishes.
    /// </summary>
    public GameObject ShowCar(int id,bool NextCar)  //选车界面
    {
        moveOK = false;
        GameObject obj = Instantiate(GameContext.gameContext.prefabs[id].gameObject);
        obj.GetComponent<RCC_AICarController>().enabled = false;
        obj.GetComponent<Rigidbody>().isKinematic = true;
        if (NextCar)
        {
            obj.transform.position = Pos2.position;
            obj.transform.rotation = Pos2.rotation;
            // Setting transform.parent keeps the world position just set, so the car stays exactly
            // on Pos2.
            obj.transform.parent = Pos2;
            obj.transform.localScale = Vector3.one;
            StartCoroutine(TransfromPos(CurrCarObj.transform, CarPos.position, Pos1.position, 0.3f, true, false));
            StartCoroutine(TransfromPos(obj.transform, Pos2.position, CarPos.position, 0.3f, false,true));
        }
        else
        {
            obj.transform.position = Pos1.position;
            obj.transform.rotation = Pos1.rotation;
            obj.transform.parent = Pos1;
            obj.transform.localScale = Vector3.one;
            StartCoroutine(TransfromPos(CurrCarObj.transform, CarPos.position, Pos2.position, 0.3f, true, false));
            StartCoroutine(TransfromPos(obj.transform, Pos1.position, CarPos.position, 0.3f, false, true));
        }
        return obj;
    }

    /// <summary>
    /// Moves obj by world position from 'from' to 'to' over 'time' seconds, yielding before each
    /// step so the first move happens one frame later. With hide, whatever CurrCarObj holds is
    /// destroyed at the end; with setParent, obj becomes CurrCarObj, is reparented to CarPos, and
    /// moveOK is set to true to allow switching again.
    /// </summary>
    private IEnumerator TransfromPos(Transform obj, Vector3 from, Vector3 to,float time,bool hide,bool setParent)
    {
        float timer = 0;
        while (timer < time)
        {
            yield return 1;
            timer += Time.deltaTime;
            // Vector3.Lerp clamps t to 0..1, so when timer passes time on the last frame, for
            // example 0.31/0.3, the object lands exactly on 'to'.
            obj.position = Vector3.Lerp(from, to, timer / time);
        }
        if (hide)
        {
            Destroy(CurrCarObj);
        }
        if (setParent)
        {
            CurrCarObj = obj.gameObject;
            CurrCarObj.transform.parent = CarPos;
            moveOK = true;
        }
    }


    public void ActiveDown()
    {
        if (!CarPos.gameObject.activeSelf)
        {
            CarPos.gameObject.SetActive(true);
        }
    }

    // 选车界面
    public void DisActiveDown()
    {
        if (CarPos.gameObject.activeSelf)
        {
            CarPos.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Before the new values are filled in, the level badge is placed one screen width to the left
    /// and the name one screen width to the right, and both then slide back over 0.3s. It also
    /// closes the upgrade and color panels, shows the car info, and ends by setting Lock for the
    /// buy and lock state.
    /// </summary>
    public void UpdateInfo(Car car)
    {
        imgLevelRct.localPosition = new Vector3(imgLevelPos.x - Screen.width, imgLevelPos.y, imgLevelPos.z);
        txtCarNameRct.localPosition = new Vector3(txtCarNamePos.x + Screen.width, txtCarNamePos.y, txtCarNamePos.z);
        TextDict[txtCarName].text = car.name;           //左下
        TextDict[txtCarCoin].text = car.price.ToString();       //左下
        UIAnimation.Instance.TransfromPosition(imgLevelRct, imgLevelRct.localPosition, imgLevelPos, 0.3f);//左下
        UIAnimation.Instance.TransfromPosition(txtCarNameRct, txtCarNameRct.localPosition, txtCarNamePos, 0.3f);//左下

        UpdateTextCarInfo(car);
        // Bars are scaled against fixed tops of 300 speed, 5000 brake, 30 fuel and 8000
        // acceleration; for example, CurrentMaxSpeed 150 gives fillAmount 150/300 = 0.5.
        ImgDict[imgSpeed].fillAmount = car.CurrentMaxSpeed / 300f;
        ImgDict[imgBrake].fillAmount = car.CurrentBrake / 5000f;
        ImgDict[imgFuel].fillAmount = car.CurrentFuel / 30f;
        ImgDict[imgAcc].fillAmount = car.CurrentAcc / 8000f;
        ImgDict[imgLevel].sprite = carLevel[(int)car.carLevel];
        ImgDict[imgUp].gameObject.SetActive(false);                 //左下
        ImgDict[imgColor].gameObject.SetActive(false);                 //左下
        ImgDict[imgCarInfo].gameObject.SetActive(true);

        // Every price icon shows coins or diamonds according to this car's currency flag.
        Sprite sprite = car.CoinsOrDia ? coin : dia;
        for (int i = 0; i < ConisOrDia.Length; i++)
        {
            ConisOrDia[i].sprite = sprite;
        }
        Lock = car.Locked;
    }

    // 左下界面
    public void UpdateTextCarInfo(Car car)
    {
        //左下4项最大数值
        TextDict[txtMaxSpeed].text = car.CurrentMaxSpeed.ToString();
        TextDict[txtMaxFuel].text = car.CurrentFuel.ToString();
        TextDict[txtBrake].text = car.CurrentBrake.ToString();
        TextDict[txtAcc].text = car.CurrentAcc.ToString();

        // Levels are shown one-based, so SpeedLevel 0 is shown as "Lv.1".
        TextDict[txtLevelSpeed].text ="Lv."+ (car.SpeedLevel + 1);
        TextDict[txtLevelBrake].text = "Lv." + (car.BrakeLevel + 1);
        TextDict[txtLevelFuel].text = "Lv." + (car.FuelLevel + 1);
        TextDict[txtLevelAcc].text = "Lv." + (car.AccLevel + 1);
        // For each stat, a maxed stat shows the Max text in all three of its upgrade fields, and
        // otherwise shows its current value, its next value and the coin cost.
        if (!car.SpeedMax)
        {
            TextDict[txtCurrentSpeed].text = car.CurrentMaxSpeed.ToString();
            TextDict[txtNextSpeed].text = car.NextMaxSpeed.ToString();
            TextDict[txtSpeedUpCoins].text = car.NextSpeedCoins.ToString();
        }
        else
        {
            TextDict[txtCurrentSpeed].text = Max;
            TextDict[txtNextSpeed].text = Max;
            TextDict[txtSpeedUpCoins].text = Max;
        }
        if (!car.BrakeMax)
        {
            TextDict[txtCurrentBrake].text = car.CurrentBrake.ToString();
            TextDict[txtNextBrake].text = car.NextBrake.ToString();
            TextDict[txtBrakeUpCoins].text = car.NextBrakeCoins.ToString();
        }
        else
        {
            TextDict[txtCurrentBrake].text = Max;
            TextDict[txtNextBrake].text = Max;
            TextDict[txtBrakeUpCoins].text = Max;
        }
        if (!car.FuelMax)
        {
            TextDict[txtCurrentFuel].text = car.CurrentFuel.ToString();
            TextDict[txtNextFuel].text = car.NextFuel.ToString();
            TextDict[txtFuelUpCoins].text = car.NextFuelCoins.ToString();
        }
        else
        {
            TextDict[txtCurrentFuel].text = Max;
            TextDict[txtNextFuel].text = Max;
            TextDict[txtFuelUpCoins].text = Max;
        }
        if (!car.AccMax)
        {
            TextDict[txtCurrentAcc].text = car.CurrentAcc.ToString();
            TextDict[txtNextAcc].text = car.NextAcc.ToString();
            TextDict[txtAccUpCoins].text = car.NextAccCoins.ToString();
        }
        else
        {
            TextDict[txtCurrentAcc].text = Max;
            TextDict[txtNextAcc].text = Max;
            TextDict[txtAccUpCoins].text = Max;
        }
    }

    /// <summary>
    /// Clearing the field after Destroy lets the null check hold on later calls and stops any other
    /// code from using the destroyed object.
    /// </summary>
    public void DestroyCar()
    {
        if (null != CurrCarObj)
        {
            Destroy(CurrCarObj);
            CurrCarObj = null;
        }
    }

    /// <summary>
    /// Resets the overlays to closed, makes sure the car holder is visible, and slides btnNext in
    /// from 100 units right and the unlocked panel up from 100 units below. The car info gets two
    /// moves: from 100 left of rest to 50 right of rest, then from there back to rest.
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        ActiveDown();
        ImgDict[imgColor].gameObject.SetActive(false);
        ImgDict[imgBonus].gameObject.SetActive(false);
        ImgDict["imgSign"].gameObject.SetActive(false);
        Vector3 tempPosNext = new Vector3(btnNextPos.x + 100, btnNextPos.y, btnNextPos.z);
        UIAnimation.Instance.TransfromPosition(btnNextRct, tempPosNext, btnNextPos, 0.2f);
        Vector3 tempPos = new Vector3(objUnLockedPos.x, objUnLockedPos.y - 100, objUnLockedPos.z);
        UIAnimation.Instance.TransfromPosition(objUnLocked, tempPos, objUnLockedPos, 0.2f);
        Vector3 temp = new Vector3(imgCarInfoPos.x - 100, imgCarInfoPos.y, imgCarInfoPos.z);
        Vector3 temp1 = new Vector3(imgCarInfoPos.x + 50, imgCarInfoPos.y, imgCarInfoPos.z);
        UIAnimation.Instance.TransfromPosition(imgCarInfoRct, temp, temp1, 0.2f);
        UIAnimation.Instance.TransfromPosition(imgCarInfoRct, temp1, imgCarInfoPos, 0.2f, 0.3f);
    }

    /// <summary>
    /// The car is destroyed and its holder hidden before the base class hides the panel, so no
    /// model stays behind in the scene.
    /// </summary>
    public override void HidePanel()
    {
        DestroyCar();
        DisActiveDown();
        base.HidePanel();
    }

    /// <summary>
    /// Hides the car-switching and next controls while the upgrade panel is open. The panel slides
    /// up from 200 units below its rest place, and the car info moves to the upgrade position taken
    /// in Start.
    /// </summary>
    private void OnBtnShowUp()
    {
        objUnLocked.gameObject.SetActive(false);
        ButtonDict["btnNext"].gameObject.SetActive(false);
        ButtonDict[btnPreCar].gameObject.SetActive(false);
        ButtonDict[btnNextCar].gameObject.SetActive(false);
        ImgDict[imgUp].gameObject.SetActive(true);

        imgUpRct.localPosition = new Vector3(imgUpPos.x, imgUpPos.y - 200, imgUpPos.z);
        UIAnimation.Instance.TransfromPosition(imgUpRct, imgUpRct.localPosition, imgUpPos, 0.3f, 0f);
        UIAnimation.Instance.TransfromPosition(imgCarInfoRct, imgCarInfoPos, imgCarInfoToUpPos, 0.3f, 0f);
    }

    /// <summary>
    /// Toggles the color panel on its current active state, and hides btnNext only while the panel
    /// is shown.
    /// </summary>
    public void OnBtnShowColor()
    {
        if (ImgDict[imgColor].gameObject.activeSelf)
        {
            ImgDict[imgColor].gameObject.SetActive(false);
            ButtonDict["btnNext"].gameObject.SetActive(true);
        }
        else
        {
            ImgDict[imgColor].gameObject.SetActive(true);
            ButtonDict["btnNext"].gameObject.SetActive(false);
        }
    }

    public void OnBtnSign()
    {
        CarPos.gameObject.SetActive(true);
        ImgDict["imgSign"].gameObject.SetActive(false);
        // The coroutine is started by name in StartUpdateSignTime, so it is stopped by the same
        // name here.
        StopCoroutine("UpdateSignTime");
    }

    public void StartUpdateSignTime()
    {
        StartCoroutine("UpdateSignTime");
    }

    /// <summary>
    /// num is the count of days already claimed. All seven buttons and texts are hidden first;
    /// claimed days then show their claimed marker and unclaimed days show countdown text. Only day
    /// 0 shows its button right away, and CalculateTime decides whether day num can be claimed now.
    /// </summary>
    public void ShowSign(int num, bool canSign, DateTime last)
    {
        CarPos.gameObject.SetActive(false);
        ImgDict["imgSign"].gameObject.SetActive(true);
        for (int i = 0; i < 7; i ++ )
        {
            ButtonDict["btnSign" + i].gameObject.SetActive(false);
            TextDict["txtSign" + i].gameObject.SetActive(false);
            if (i < num)
            {
                ImgDict["imgGetSign" + i].gameObject.SetActive(true);
            }
            else
            {
                TextDict["txtSign" + i].gameObject.SetActive(true);
            }
        }
        if (num == 0)
        {
            ButtonDict["btnSign" + 0].gameObject.SetActive(true);
        }
        CalculateTime(last, num);
    }

    /// <summary>
    /// With num above 6 every day is claimed and nothing changes. When at least one whole day has
    /// passed since last, day num's button replaces its text. Otherwise h:m:s is set to the time
    /// left until last's clock time comes round again, with a borrow between fields. For example,
    /// now 10:45:50 and last 08:30:20 give h = 24-10+8 = 22, then m = 60-45+30 = 45 with h = 21,
    /// then s = 60-50+20 = 30 with m = 44, giving 21:44:30.
    /// </summary>
    public void CalculateTime(DateTime last, int num)
    {
        if (num > 6)
        {
            return;
        }
        dayNum = num;
        now = DateTime.Now;
        if ((now - last).Days >= 1)
        {
            ButtonDict["btnSign" + num].gameObject.SetActive(true);
            TextDict["txtSign" + num].gameObject.SetActive(false);
        }
        else
        {
            if (now.Hour > last.Hour)
            {
                h = 24 - now.Hour + last.Hour;
            }
            else if (now.Hour < last.Hour)
            {
                h = last.Hour - now.Hour;
            }
            else
            {
                // Same hour: if now is still earlier in the day than last, as with now 08:10 after
                // last 08:30 the day before, the hours part is 0; otherwise a full 24 is taken and
                // the minute step borrows from it.
                h = now.TimeOfDay < last.TimeOfDay ? 0 : 24;
            }

            if (now.Minute > last.Minute)
            {
                m = 60 - now.Minute + last.Minute;
                h--;
            }
            else
            {
                m = last.Minute - now.Minute;
            }


            // When the seconds borrow drops minutes below zero, they wrap to 59 and one hour is
            // taken.
            if (now.Second > last.Second)
            {
                s = 60 - now.Second + last.Second;
                m--;
                if (m < 0)
                {
                    m = 59;
                    h--;
                }
            }
            else
            {
                s = last.Second - now.Second;
            }
        }
    }

    // 签到倒计时
    public IEnumerator UpdateSignTime()
    {
        while (true)
        {
            for (int i = dayNum; i < 7; i++)
            {
                // Each later day adds 24 hours per day of distance; for example, h=21, m=44, s=30
                // with dayNum 2 shows "21:44:30" for day 2 and "45:44:30" for day 3.
                TextDict["txtSign" + i].text = (24 * (i - dayNum) + h).ToString("00") + ":" + m.ToString("00") + ":" + s.ToString("00");
            }

            s--;

            if (s < 0)
            {
                s = 59;
                m--;
                if (m < 0)
                {
                    m = 59;
                    h--;
                    if (h < 0)
                    {
                        ButtonDict["btnSign" + dayNum].gameObject.SetActive(true);
                        for (int i = 0; i <= dayNum; i++)
                        {
                            TextDict["txtSign" + i].gameObject.SetActive(false);
                        }
                    }
                }
            }

            // Waits one second of scaled game time between ticks.
            yield return new WaitForSeconds(1);
        }
    }

    // 幸运抽奖
    private void ShowBonus(bool isShow)
    {
        // The car holder is hidden while the lucky-draw panel is shown and shown again when it
        // closes, so the 3D model does not show through the panel.
        if (isShow)
        {
            CarPos.gameObject.SetActive(false);
            ImgDict[imgBonus].gameObject.SetActive(true);
        }
        else
        {
            CarPos.gameObject.SetActive(true);
            ImgDict[imgBonus].gameObject.SetActive(false);
        }
    }
}
