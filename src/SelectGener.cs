/*
 * On each enable, shows the boy image when the save's isSir flag is set and the girl image
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGener : MonoBehaviour {
    public GameObject imgBoy;
    public GameObject imgGirl;

    void Start () {
		
	}

    private void OnEnable() {
        if (Singleton<SaveManager>.Instance.saveData.isSir) {
            imgBoy.SetActive(true);
            imgGirl.SetActive(false);
        } else {
            imgBoy.SetActive(false);
            imgGirl.SetActive(true);
        }
    }
}
