using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A UI switch; a click flips it and raises SwitchedOn or SwitchedOff.
/// </summary>
public class Toggle : MonoBehaviour, IPointerClickHandler
{
    public static event Action SwitchedOn;
    public static event Action SwitchedOff;

    public bool isOn;

    public void OnPointerClick(PointerEventData eventData)
    {
        isOn = !isOn;

        if (isOn)
        {
            SwitchedOn?.Invoke();
        }
        else
        {
            SwitchedOff?.Invoke();
        }
    }
}
