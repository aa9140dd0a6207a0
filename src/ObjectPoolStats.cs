using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Counts how many objects of each id one room variant needs at once, keeping the largest count
/// seen, so the object pools can be sized. Save writes the result to a text file.
/// </summary>
public static class ObjectPoolStats
{
    public static Dictionary<string, int> currentStats = new Dictionary<string, int>();

    private static Dictionary<string, int> _maxStats = new Dictionary<string, int>();
    private static Dictionary<string, string> _maxWhere = new Dictionary<string, string>();
    private static string _currentWhere;

    public static void Init()
    {
        currentStats.Clear();
        _maxStats.Clear();
        _maxWhere.Clear();
    }

    public static void AddCurrent(string objID, string where, int amount)
    {
        int count;
        currentStats.TryGetValue(objID, out count);
        currentStats[objID] = count + amount;
        _currentWhere = where;
    }

    public static void CheckCurrentMax()
    {
        foreach (KeyValuePair<string, int> stat in currentStats)
        {
            int max;
            if (!_maxStats.TryGetValue(stat.Key, out max) || stat.Value > max)
            {
                _maxStats[stat.Key] = stat.Value;
                _maxWhere[stat.Key] = _currentWhere;
            }
        }
    }

    public static void Save()
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, int> stat in _maxStats)
        {
            lines.Add(stat.Key + ": " + stat.Value + " (" + _maxWhere[stat.Key] + ")");
        }
        File.WriteAllLines(Path.Combine(Application.persistentDataPath, "ObjectPoolStats.txt"), lines);
        Debug.Log("Object pool stats saved: " + lines.Count + " objects");
    }
}
