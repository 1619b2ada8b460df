/*
 * Asset holding block prefabs in index order, plus a cached array of their display names.
 * GetBlockNames rebuilds the array from each game object's name with "Block" removed (for example
 * "ConveyorBlock" becomes "Conveyor") after SetNamesDirty or when no cache exists. Null entries
 * give empty names.
 */
using System.Collections.Generic;

using UnityEngine;

#pragma warning disable 0649

[CreateAssetMenu(fileName = "BlockList", menuName = "GolfPeaks/Block List", order = 100)]
public class BlockList : ScriptableObject
{
    public ABlock this[int x] { get { return Blocks[x]; } }
    public List<ABlock> Blocks = new List<ABlock>();

    private bool m_AreNamesDirty = true;
    [System.NonSerialized] private string[] m_BlockNames;

    public string[] GetBlockNames()
    {
        if (m_AreNamesDirty || m_BlockNames == null)
        {
            // The array has one entry per list slot, so name indexes match the indexer.
            m_BlockNames = new string[Blocks.Count];
            for (int i = 0; i < Blocks.Count; ++i)
            {
                string name = string.Empty;

                ABlock block = Blocks[i];
                if (block != null)
                {
                    name = block.gameObject.name;
                    name = name.Replace("Block", string.Empty);
                }

                m_BlockNames[i] = name;
            }

            m_AreNamesDirty = false;
        }

        return m_BlockNames;
    }

    public void SetNamesDirty()
    {
        m_AreNamesDirty = true;
    }
}

#pragma warning restore 0649
