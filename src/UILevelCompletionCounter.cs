/*
 * Counts the completed levels across all worlds of the assigned level select data and writes them
 * as "completed/total" once per Initialize; the text is not refreshed afterwards. Null worlds and
 * levels count toward neither number. For example, ten slots with one empty and three levels done
 * show "3/9".
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Shows how many levels of all worlds are completed, as "completed/total".
/// </summary>
public class UILevelCompletionCounter : MonoBehaviour
{
    [SerializeField] private LevelSelectData m_Data;
    [SerializeField] private TMP_Text m_Text;

    public void Initialize()
    {
        int completed = 0;
        int total = 0;
        for (int i = 0; i < m_Data.Worlds.Count; i++)
        {
            WorldData world = m_Data.Worlds[i];
            if (world != null)
            {
                for (int j = 0; j < world.Levels.Count; j++)
                {
                    LevelData level = world.Levels[j];
                    if (level != null)
                    {
                        total++;
                        if (level.IsCompleted())
                        {
                            completed++;
                        }
                    }
                }
            }
        }

        m_Text.text = completed + "/" + total;
    }

    public void Uninitialize()
    {
        // Blanks the text until Initialize counts again.
        m_Text.text = string.Empty;
    }
}
