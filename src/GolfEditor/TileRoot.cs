/*
 * Holds one editor column of stacked slabs: its type id, grid location and rotation. The column's
 * height comes from which slabs are active. SetHeight shows or hides slabs by level, SetType
 * recolours and turns every slab, and ToString gives the column's text.
 */
using UnityEngine;

namespace GolfEditor
{
    public enum Rotation
    {
        None,
        NW,
        NE,
        SE,
        SW
    }
    [System.Serializable]
    public class TileRoot
    {
        public TileElement[] elements;
        public int typeId;
        public Vector2 location;
        public Rotation rotation;
        /// <summary>
        /// Returns the level of the highest active slab, or of slab 0 if no slab is active; for
        /// levels -2..1 with the lower three active, it returns 0.
        /// </summary>
        public int currentHeight
        {
            get
            {
                int topIndex = 0;

                for (int i = 0; i < elements.Length; i++)
                {
                    if (elements[i].gameObject.activeSelf)
                    {
                        topIndex = i;
                    }
                }

                return elements[topIndex].level;
            }
        }

        public int maxDepth;
        public int maxHeight;
        public int tmpHeight;

        public void SetHeight(int val)
        {
            // Values outside maxDepth..maxHeight are ignored and leave the column unchanged.
            if (val < maxDepth || val > maxHeight)
                return;

            // Starts at index 1, so the bottom slab keeps its current state; each other slab is
            // shown when its level is at most val, so val 1 over levels -2..1 shows all four.
            for (int i = 1; i < elements.Length; i++)
            {
                bool toggle = (val >= elements[i].level);
                elements[i].gameObject.SetActive(toggle);
            }
        }
        public void SetType(int i, Color col, Rotation newRotation = Rotation.None, Sprite sprite = null)
        {
            typeId = i;
            rotation = newRotation;
            for (int j = 0; j < elements.Length; j++)
            {

                // Each slab gets its own new material in col, and the direction sprite is tinted
                // to the same colour.
                Material m = new Material(Shader.Find("Diffuse"));
                m.color = col;
                elements[j].material = m;
                if (sprite != null)
                {
                    elements[j].directionObj.SetActive(true);
                    elements[j].directionObj.GetComponent<SpriteRenderer>().sprite = sprite;
                    elements[j].directionObj.GetComponent<SpriteRenderer>().color = m.color;
                }
                else
                {
                    elements[j].directionObj.SetActive(false);
                }
                // The turn about Y is 0 degrees for SE, 90 for SW, 180 for NW and 270 for NE; None
                // leaves the slab's angles as they were.
                if (rotation != Rotation.None)
                {
                    float angle = 0;
                    if (rotation == Rotation.SW)
                    {
                        angle = 90;
                    }
                    else if (rotation == Rotation.SE)
                    {
                        angle = 0;
                    }
                    else if (rotation == Rotation.NE)
                    {
                        angle = 270;
                    }
                    else if (rotation == Rotation.NW)
                    {
                        angle = 180;
                    }
                    elements[j].transform.localEulerAngles = new Vector3(0, angle, 0);
                }

                elements[j].root = this;
            }
        }

        public override string ToString()
        {
            // A rotated column always includes height and rotation, as in "3,0,NE"; otherwise
            // height appears only when it is nonzero, giving "2,1" or just "2".
            if (rotation != Rotation.None)
            {
                return string.Format("{0},{1},{2}", typeId.ToString(), currentHeight.ToString(), rotation.ToString());
            }
            if (currentHeight != 0)
            {
                return string.Format("{0},{1}", typeId.ToString(), currentHeight.ToString());
            }
            return typeId.ToString();
        }
    }

}
