/*
 * A base view that, in Awake, indexes every Button, Image and Text beneath it, inactive ones too,
 * by GameObject name. It wires each button's click to HandButton. Subclasses override HandButton
 * and raise Message through OnSendMessage for subscribers such as CarsViewPresenter.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class ViewMono : MonoBehaviour
{
    public Dictionary<string, Button> ButtonDict = new Dictionary<string, Button>();
    public Dictionary<string, Image> ImgDict = new Dictionary<string, Image>();
    public Dictionary<string, Text> TextDict = new Dictionary<string, Text>();

    public event Action<ViewEvent, object> Message;

    protected virtual void Awake()
    {
        foreach (Button button in GetComponentsInChildren<Button>(true))
        {
            // Names act as keys, so of two objects with the same name, the later one found wins.
            ButtonDict[button.gameObject.name] = button;
            button.onClick.AddListener(() => HandButton(button.gameObject));
        }
        foreach (Image img in GetComponentsInChildren<Image>(true))
        {
            ImgDict[img.gameObject.name] = img;
        }
        foreach (Text text in GetComponentsInChildren<Text>(true))
        {
            TextDict[text.gameObject.name] = text;
        }
    }

    protected virtual bool HandButton(GameObject btn)
    {
        return false;
    }

    protected void OnSendMessage(ViewEvent viewEvent, object data)
    {
        // With no subscriber, the event is dropped.
        if (Message != null)
            Message(viewEvent, data);
    }

    public virtual void ShowPanel()
    {
        gameObject.SetActive(true);
    }

    public virtual void HidePanel()
    {
        gameObject.SetActive(false);
    }
}
