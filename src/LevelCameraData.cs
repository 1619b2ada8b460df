/*
 * Serializable per-level camera offset, zoom and intro offset values.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelCameraData
{
    public Vector2 Offset     = new Vector2(0f, 0f);
    public float     Zoom        = 0;
    public float     IntroOffset = 0;
}
