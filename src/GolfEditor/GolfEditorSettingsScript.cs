using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
#if UNITY_EDITOR
using UnityEditor;
using UnityEditor.SceneManagement;
#endif

namespace GolfEditor
{
    [CreateAssetMenu(fileName = "GolfEditorSettings", menuName = "Golf Editor/Create settings file")]
    public class GolfEditorSettingsScript : ScriptableObject
    {
        public int itemsCount;
        public LevelTypeDefinition[] types;
        public string[] typeNames
        {
            get
            {
                List<string> names = new List<string>();
                for (int i = 0; i < types.Length; i++)
                {
                    names.Add(types[i].name);
                }
                return names.ToArray();
            }
        }

        public bool IsIDAvailable(int id)
        {
            return true;
        }

        public int AddItem()
        {
            List<LevelTypeDefinition> tmpList = new List<LevelTypeDefinition>(types);
            LevelTypeDefinition newItem = new LevelTypeDefinition();
            newItem.name = "Dummy";
            newItem.canBeRotated = false;
            newItem.color = Color.white;
            newItem.material = new Material(Shader.Find("Diffuse"));
            newItem.sprite = null;
            tmpList.Add(newItem);

            types = tmpList.ToArray();
            return tmpList.Count - 1;
        }

        public void MoveItemUp(int i)
        {
            if (i <= 0)
                return;

            LevelTypeDefinition tmp = types[i - 1];
            types[i - 1] = types[i];
            types[i] = tmp;
        }

        public void MoveItemDown(int i)
        {
            if (i >= types.Length-1)
                return;

            LevelTypeDefinition tmp = types[i + 1];
            types[i + 1] = types[i];
            types[i] = tmp;
        }
        public void RemoveItem(int i)
        {
            List<LevelTypeDefinition> tmpList = new List<LevelTypeDefinition>(types);
            tmpList.RemoveAt(i);

            types = tmpList.ToArray();
        }

        public Material GetMaterial(int i)
        {
            if (types[i].material == null)
            {
                types[i].material = new Material(Shader.Find("Diffuse"));
            }
            types[i].material.color = types[i].color;
            return types[i].material;
        }
    }
}
