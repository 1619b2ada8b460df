/*
 * A single slab of an editor column. It keeps its own level and renderer, but reads its type,
 * location and height through the shared TileRoot, so every slab in a column reports the same
 * values.
 */
using UnityEngine;


namespace GolfEditor
{
    public class TileElement : MonoBehaviour
    {

        public MeshRenderer renderer;
        public GameObject directionObj;
        public int typeId
        {
            get
            {
                return root.typeId;
            }
        }
        public int level;
        public Vector2 location { get { return root.location; }  }
        public int height { get { return root.currentHeight; } }
        public TileRoot root;
        public Material material
        {
            get
            {
                return renderer.material;
            }
            set
            {
                renderer.material = value;
            }
        }
    }
}
