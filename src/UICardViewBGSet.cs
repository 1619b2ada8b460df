/*
 * Serializable set of card-view sprites: background, ball, and the frame in its normal and
 * selected states.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

[Serializable]
public struct UICardViewBGSet
{
    public Sprite BGSprite;
    public Sprite BallSprite;
    public Sprite FrameSprite;
    public Sprite FrameSelectedSprite;
}
