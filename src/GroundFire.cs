using UnityEngine;

/// <summary>
/// Fire on the ground that hurts the player on contact, then hides itself after timeAlive seconds,
/// ready to be enabled again.
/// </summary>
public class GroundFire : MonoBehaviour {
	[Header("Game designer variables")]
	public int damage = 2;

	public float timeAlive = 5f;

	private float _currentTime;

	/// <summary>
	/// Resets on every enable so a reused fire lives its full time again.
	/// </summary>
	void OnEnable() {
		_currentTime = 0f;
	}

	// Update is called once per frame
	void Update() {

		_currentTime += Time.deltaTime;

		if (_currentTime > timeAlive) {
			_currentTime = 0f;

			gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Raises the collision enter2 d event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	private void OnCollisionEnter2D(Collision2D collision) {

		if (GameManager.Instance.GetState() != State.Game) {
			return;
		}

		// While this item effect is active the fire does no damage.
		if (InventoryManager.Instance.GetAsLightAsAFeatherActive()) {
			return;
		}

		if (collision.gameObject.GetComponent<PlayerManager>() != null) {

			PlayerManager player = collision.gameObject.GetComponent<PlayerManager>();

			// Damage repeats every frame of contact; the player's invulnerability window is what
			// limits it.
			if (!player.GetIsInvulnerable()) {
				int halfDirForce = 1;

				// Knockback points away from the fire: contact left of its centre pushes to -1,
				// else +1.
				if (collision.contacts[0].point.x - transform.position.x < 0) {
					halfDirForce = -1;
				}

				player.ReceiveDamage(damage, halfDirForce);
			}
		}
	}
	/// <summary>
	/// Raises the collision stay2 d event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	private void OnCollisionStay2D(Collision2D collision) {

		if (GameManager.Instance.GetState() != State.Game) {
			return;
		}

		// Continued contact is handled exactly like a fresh hit.
		OnCollisionEnter2D(collision);
	}
}
