using System.Collections.Generic;
using System.IO;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

/// <summary>
/// Owns the player's save: reads it on start, writes it locally and to the games service's cloud
/// save, and runs the load and save listeners that other managers register in their Awake.
/// </summary>
public class SaveManager : Singleton<SaveManager>
{
    public SaveData saveData;

    private List<SaveLoadListener> _onLoadList = new List<SaveLoadListener>();
    private List<SaveLoadListener> _onSaveList = new List<SaveLoadListener>();

    private string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    // Listeners register in Awake, so the save is read in Start, once every manager has woken.
    private void Start()
    {
        if (File.Exists(SavePath))
        {
            saveData = JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
            Debug.Log("Save read from " + SavePath);
        }
        else
        {
            saveData = new SaveData();
            Debug.Log("No save found, a new one is created");
        }

        for (int i = 0; i < _onLoadList.Count; i++)
        {
            _onLoadList[i]();
        }

        if (!File.Exists(SavePath)) SaveLocal();

        Singleton<Preloader>.Instance.SaveLoaded();
    }

    public void AddOnLoadListener(SaveLoadListener listener)
    {
        _onLoadList.Add(listener);
    }

    public void AddOnSaveListener(SaveLoadListener listener)
    {
        _onSaveList.Add(listener);
    }

    // The save listeners run before every write, so they can copy their state into saveData.
    public void SaveLocal()
    {
        for (int i = 0; i < _onSaveList.Count; i++)
        {
            _onSaveList[i]();
        }

        File.WriteAllText(SavePath, JsonUtility.ToJson(saveData));
    }

    // Saves locally, then to the cloud when signed in. forceSignIn signs the player in first.
    public void SaveCloud(bool forceSignIn)
    {
        SaveLocal();

        if (!Social.localUser.authenticated && forceSignIn)
        {
            Social.localUser.Authenticate(success => { if (success) WriteCloud(); });
        }
        else if (Social.localUser.authenticated)
        {
            WriteCloud();
        }
    }

    private void WriteCloud()
    {
        byte[] data = System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(saveData));
        ISavedGameClient client = PlayGamesPlatform.Instance.SavedGame;
        client.OpenWithAutomaticConflictResolution("save", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) =>
        {
            if (status != SavedGameRequestStatus.Success) return;
            client.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().Build(), data, (result, saved) => Debug.Log("Cloud save: " + result));
        });
    }

    public bool GetIsReleaseVersion()
    {
        return !Debug.isDebugBuild;
    }
}
