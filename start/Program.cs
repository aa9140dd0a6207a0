// The host's part: builds the boot scene's objects as Preloader expects them and runs the player loop
// for the seconds given as the first argument, or until Application.Quit.
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.MaxValue;
        EngineLoop.Reset();
        BootScene.Build();
        EngineLoop.Run(seconds);
        GameManager game = Object.FindObjectOfType<GameManager>();
        Debug.Log("Stopped at " + Time.realtimeSinceStartup.ToString("0.0", CultureInfo.InvariantCulture) + " s: active scene "
            + UnityEngine.SceneManagement.SceneManager.active.name + ", GameManager state " + (game ? game.GetState().ToString() : "none"));
    }
}
