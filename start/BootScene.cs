// The host's part: the objects of the boot scene as Preloader expects them. The managers object starts
// inactive and holds SaveManager and the managers that register on it; Preloader wakes it and the
// audio manager a second after start.
using UnityEngine;
using UnityEngine.Audio;

public static class BootScene
{
    public static readonly string[] ScenesToPreload = { "01_MainMenu", "02_Game", "03_Tutorial" };

    public static Preloader Build()
    {
        GameObject audio = new GameObject("AudioManager");
        audio.SetActive(false);
        // AudioManager reads its first AudioSource as the ambient one and the second as the music.
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioSource>();
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        audioManager.mixer = Resources.Load<AudioMixer>("Audio/Mixer");
        audioManager.nameClips = new[] { "MenuMusic", "GameMusic" };
        audioManager.menuSong = Resources.Load<AudioClip>("Music/MenuMusic");
        audioManager.gameSong = Resources.Load<AudioClip>("Music/GameMusic");

        GameObject managers = new GameObject("Managers");
        managers.SetActive(false);
        managers.AddComponent<SaveManager>();
        GameManager gameManager = managers.AddComponent<GameManager>();
        gameManager.defaultControls = Resources.Load<Controls>("Controls");
        managers.AddComponent<AchievementManager>();
        managers.AddComponent<MissionManager>().missionPool = Resources.Load<MissionPool>("GameData/Missions/MissionPool");
        managers.AddComponent<SocialManager>();
        managers.AddComponent<IAPManager>();

        Preloader preloader = new GameObject("Preloader").AddComponent<Preloader>();
        preloader.namesScenesToPreload = ScenesToPreload;
        preloader.audioManager = audio;
        preloader.managers = managers;
        return preloader;
    }
}
