/*
 * Inspector data for each main-menu side button: sprites, label key and tint.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct UIMainMenuSideButtonData
{
    public Sprite Icon, Gamepad, Keyboard;
    public string LabelKey;
    public Color Tint;
}
