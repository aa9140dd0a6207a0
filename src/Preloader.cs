/*
 * Starts scene loads ahead of time and holds each at Unity's 0.9 progress mark with
 * allowSceneActivation off. Loads are keyed by position in namesScenesToPreload, and asyncLoad
 * keeps one operation per position. SaveLoaded chooses which positions to load from the save data
 * and starts CheckProgress. CheckProgress polls until enough of them reach 0.9, then turns
 * managers on and activates position 0. ActivateScene releases a held load and clears its slot, so
 * IsScenePreloaded reports only the loads still waiting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Preloader : Singleton<Preloader>
{

    public string[] namesScenesToPreload;
    public GameObject audioManager;
    public GameObject managers;

    /// <summary>
    /// One slot per scene name; null means no load is held for that scene.
    /// </summary>
    AsyncOperation[] asyncLoad;
    /// <summary>
    /// Number of slots that CheckProgress waits to see at 0.9.
    /// </summary>
    int scenesToPreload;

    private void Start()
    {
        StartCoroutine(ActivateObjects());

    }

    IEnumerator ActivateObjects()
    {
        // After one second, enables audioManager and managers together, but only when managers is
        // assigned.
        yield return new WaitForSeconds(1f);

        if (managers)
        {
            audioManager.SetActive(true);
            managers.SetActive(true);
        }
        yield return 0;
    }

    public void SaveLoaded()
    {
        // Positions 0 and 1 when the tutorial flag is set, otherwise 0 and 2; the second case
        // needs at least three scene names.
        int[] scenes = new int[2];
        if (Singleton<SaveManager>.Instance.saveData.HasPlayTutorial)
        {
            scenes[0] = 0; scenes[1] = 1;
            PreloadScenes(scenes);
        }
        else
        {
            scenes[0] = 0; scenes[1] = 2;
            PreloadScenes(scenes);
        }

        scenesToPreload = 2;
    }

    IEnumerator CheckProgress()
    {
        int _contLoadedScenes = 0;

        // Recounts from zero on every 0.3 s poll and keeps looping while fewer than
        // scenesToPreload slots are at 0.9. For example, with scenesToPreload 2 and one slot at
        // 0.9 it keeps polling. A slot already nulled by ActivateScene no longer counts.
        while (_contLoadedScenes <= scenesToPreload - 1)
        {
            yield return new WaitForSeconds(0.3f);

            _contLoadedScenes = 0;

            for (int i = 0; i < asyncLoad.Length; i++)
            {

                // A load with activation off stops progressing at 0.9, so this marks a scene that
                // has loaded but is held.
                if (asyncLoad[i] != null && asyncLoad[i].progress >= 0.9f)
                {
                    _contLoadedScenes++;

                }

            }

        }

        if (managers && !managers.activeInHierarchy)
        {
            managers.SetActive(true);
        }
        // Only slot 0 is released here; the other loaded slot stays held until ActivateScene is
        // called for it.
        ActivateScene(0);
        yield return 0;
    }

    private void PreloadAllScenes()
    {
        scenesToPreload = namesScenesToPreload.Length;
        asyncLoad = new AsyncOperation[namesScenesToPreload.Length];
        for (int i = 0; i < namesScenesToPreload.Length; i++)
        {

            asyncLoad[i] = SceneManager.LoadSceneAsync(namesScenesToPreload[i]);
            asyncLoad[i].allowSceneActivation = false;

        }

        StartCoroutine(CheckProgress());
    }

    void PreloadScenes(int[] pos)
    {
        // Sized for every name but filled only at the given indices, leaving the other slots null.
        asyncLoad = new AsyncOperation[namesScenesToPreload.Length];
        for (int i = 0; i < pos.Length; i++)
        {

            asyncLoad[pos[i]] = SceneManager.LoadSceneAsync(namesScenesToPreload[pos[i]]);
            asyncLoad[pos[i]].allowSceneActivation = false;

        }

        StartCoroutine(CheckProgress());
    }

    public void LoadOneScene(string nameScene)
    {

        int pos = IsAPreloadedScene(nameScene);

        if (pos > -1)
        {
            // Starts a held load only when none exists for this listed scene, so repeated calls do
            // not begin a second load.
            if (asyncLoad[pos] == null)
            {
                asyncLoad[pos] = SceneManager.LoadSceneAsync(namesScenesToPreload[pos]);
                asyncLoad[pos].allowSceneActivation = false;
            }
        }

    }

    public void ActivateScene(int posArray)
    {

        if (asyncLoad[posArray] != null)
        {

            // Releasing lets the load complete; clearing the slot makes IsScenePreloaded return -1
            // for this scene afterwards.
            asyncLoad[posArray].allowSceneActivation = true;
            asyncLoad[posArray] = null;
        }

    }

    public void ActivateScene(string nameScene)
    {

        int pos = IsScenePreloaded(nameScene);
        if (pos > -1)
        {
            ActivateScene(pos);
        }
        else
        {
            Debug.LogWarning("Scene ' " + nameScene + "' not preloaded. Can't activate.");

            // Falls back to a blocking single-mode load when the scene is unlisted or has no held
            // load.
            SceneManager.LoadScene(nameScene);
        }
    }

    public void LoadSceneNow(string nameScene, bool additive = false)
    {
        if (additive)
        {
            SceneManager.LoadScene(nameScene, LoadSceneMode.Additive);
        }
        else
        {
            SceneManager.LoadScene(nameScene, LoadSceneMode.Single);
        }

    }

    public void UnLoadSceneNow(string mainScene, string unloadScene)
    {
        SceneManager.UnloadSceneAsync(unloadScene);
    }

    int IsAPreloadedScene(string nameScene)
    {

        int posChoose = -1;
        // Linear search; when no name matches, the loop ends at Length and the check below returns
        // -1 with a warning.
        for (posChoose = 0; posChoose < namesScenesToPreload.Length; posChoose++)
        {
            if (namesScenesToPreload[posChoose].Equals(nameScene))
                break;
        }

        if (posChoose < 0 || posChoose >= namesScenesToPreload.Length)
        {
            Debug.LogWarning("Scene ' " + nameScene + "' not found as a preloaded scenes. Consider adding it to the preloader.");
            return -1;
        }
        return posChoose;

    }

    public int IsScenePreloaded(string nameScene)
    {

        int pos = IsAPreloadedScene(nameScene);

        if (pos > -1)
        {
            // Only a listed scene that still holds a load counts; released or never-started slots
            // give -1.
            if (asyncLoad[pos] != null)
                return pos;
        }

        return -1;
    }

    public void UnloadScene(string nameScene)
    {
        int pos = IsAPreloadedScene(nameScene);

        if (pos > -1)
        {
            // Clears the slot first; the unload is requested only when the scene is actually
            // loaded.
            asyncLoad[pos] = null;

            if (SceneManager.GetSceneByName(nameScene).isLoaded)
            {
                SceneManager.UnloadSceneAsync(nameScene);
            }

        }
    }
}
