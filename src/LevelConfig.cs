using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of levels played for a range of strikes (MinStrikes to MaxStrikes, both included).
/// </summary>
public class LevelConfig : MonoBehaviour
{
    public int MinStrikes;
    public int MaxStrikes;

    private List<Level> m_Levels;

    /// <summary>The levels of this group: its child levels unless the scene sets them.</summary>
    public List<Level> Levels
    {
        get
        {
            if (m_Levels == null)
            {
                m_Levels = new List<Level>(GetComponentsInChildren<Level>(true));
            }

            return m_Levels;
        }
        set
        {
            m_Levels = value;
        }
    }

    public bool IsBetween(int i_Strikes)
    {
        return i_Strikes >= MinStrikes && i_Strikes <= MaxStrikes;
    }

    /// <summary>Puts the levels in a random order (Fisher-Yates).</summary>
    public void Shuffle()
    {
        List<Level> levels = Levels;
        for (int i = levels.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            Level temp = levels[i];
            levels[i] = levels[j];
            levels[j] = temp;
        }
    }
}
