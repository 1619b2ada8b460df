/*
 * Serializable editor tile type: name, rotatability, colour, sprite and material.
 */
using UnityEngine;

namespace GolfEditor
{
    [System.Serializable]
    public class LevelTypeDefinition
    {
        public string name;
        public bool canBeRotated;
        public Color color;
        public Sprite sprite;
        public Material material;
    }
}
