/*
 * Shows the loading canvas and loads the game scene additively while the loading scene stays
 * active. Once the game scene reports that it has loaded, it waits for a fade, turns off the
 * loading camera and makes the game scene active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour {

    public GameObject cnvLoading;
    public GameObject camera;

    void OnEnable() {
        // Subscribed only while enabled, so a disabled object gets no scene events.
        SceneManager.sceneLoaded += OnSceneWasLoaded;
    }

    void OnDisable() {
        SceneManager.sceneLoaded -= OnSceneWasLoaded;
    }

    void Start() {
        cnvLoading.SetActive(true);
        SceneManager.LoadScene("02_Game", LoadSceneMode.Additive);
        SceneManager.SetActiveScene(SceneManager.GetSceneByName("04_LoadingScene"));
    }

    public void OnSceneWasLoaded(Scene scene, LoadSceneMode mode) {
        // Other scenes loaded in the meantime are ignored.
        if(scene.name == "02_Game") {
            StartCoroutine(LoadGameAnimation());
        }
    }

    public System.Collections.IEnumerator LoadGameAnimation() {
        // BeginFade returns the length of the fade, which is used as the wait.
        float fadeTime = GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
		camera.SetActive(false);
		SceneManager.SetActiveScene(SceneManager.GetSceneByName("02_Game"));
        cnvLoading.SetActive(false);
    }
}
