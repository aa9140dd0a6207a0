/*
 * Raises three static, parameterless notifications for stats, gold and SP changes; each
 * On...Changed method invokes its event only when at least one handler is subscribed, so a call
 * with none does nothing.
 */
using UnityEngine;

public class EventManager : Singleton<EventManager>
{
    public delegate void UpdateStats();
    public static event UpdateStats UpdateStatsDelegate;

    public delegate void UpdateGold();
    public static event UpdateGold UpdateGoldDelegate;

    public delegate void UpdateSP();
    public static event UpdateSP UpdateSPDelegate;

    private void Awake()
    {
        // Singleton
        base.Awake();
    }

    public void OnStatsChanged()
    {
        if (UpdateStatsDelegate != null) UpdateStatsDelegate();
    }

    public void OnGoldChanged()
    {
        if (UpdateGoldDelegate != null) UpdateGoldDelegate();
    }

    public void OnSPChanged()
    {
        if (UpdateSPDelegate != null) UpdateSPDelegate();
    }
}
