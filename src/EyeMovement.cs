/*
 * Each frame offsets the object radius units from its starting local position toward the player,
 * so it tracks the player.
 */
using UnityEngine;


public class EyeMovement : MonoBehaviour {
    public float radius;
    private Transform _player;
    private Vector3 _initPos;   

    private void Start() {
        _player = PlayerManager.Instance.transform;
        _initPos = transform.localPosition;
    }

    private void Update() {
        transform.localPosition = _initPos + (_player.position -transform.position).normalized * radius ;
    }
}
