using UnityEngine;

/// <summary>
/// Test-scene starter for the map editor: sets up the player and object pool, then switches the
/// game into play state.
/// </summary>
public class MapEditorTesting : MonoBehaviour
{
    PlayerManager _player;

    private void Awake()
    {
        _player = SemiSingleton<PlayerManager>.Instance;
        // The pool is loaded in Awake so it is ready before any Start runs, which is when gameplay
        // begins.
        SemiSingleton<ObjectPoolManager>.Instance.LoadPool();
    }
    // Start is called before the first frame update
    void Start()
    {
        // The state is set before the player is activated, so the player comes up with the game
        // already in play state.
        Singleton<GameManager>.Instance.SetState(State.Game);
        _player.gameObject.SetActive(true);
    }
}
