using UnityEngine;

namespace RoadCrossing
{
	/// <summary>
	/// The runner's player: one step a move along the lanes, inside the box of moveLimits. A step
	/// beyond the furthest x reached scores one meter. Dies once, when the death line reaches it or
	/// a moving object touches it.
	/// </summary>
	public class RCGPlayer : MonoBehaviour {

		public Transform moveLimits; // set by RCGGameController before InitPlayer
		public float speed = 10f;
		internal bool isDead = false;
		internal Vector3 targetPosition;
		internal float furthestX;
		internal float lastDeathLineX;

		public void InitPlayer() {
			isDead = false;
			targetPosition = transform.position;
			furthestX = transform.position.x;
			lastDeathLineX = DeathLine().position.x;
		}

		Transform DeathLine() {
			return Singleton<GameManager>.Instance.CurrentRunner.GetComponent<RCGGameController>().deathLineObject;
		}

		void Move(string moveDirection) {
			if (isDead) return;

			Vector3 step = Vector3.zero;
			if (moveDirection == "forward") step = new Vector3(1f, 0f, 0f);
			else if (moveDirection == "backward") step = new Vector3(-1f, 0f, 0f);
			else if (moveDirection == "left") step = new Vector3(0f, 0f, 1f);
			else if (moveDirection == "right") step = new Vector3(0f, 0f, -1f);

			Vector3 nextPosition = targetPosition + step;

			// The limits box is centred on moveLimits and as large as its scale.
			if (moveLimits) {
				Vector3 half = moveLimits.localScale * 0.5f;
				if (Mathf.Abs(nextPosition.x - moveLimits.position.x) > half.x || Mathf.Abs(nextPosition.z - moveLimits.position.z) > half.z) return;
			}

			targetPosition = nextPosition;

			// Only ground never reached before scores.
			if (targetPosition.x > furthestX + 0.5f) {
				furthestX = targetPosition.x;
				Singleton<GameManager>.Instance.CurrentRunner.SendMessage("ChangeScore", 1);
				Singleton<GameManager>.Instance.MeterWon();
			}
		}

		void SetPlayerSpeed(float setValue) {
			speed = setValue;
		}

		void Spawn() {
			isDead = false;
			targetPosition = transform.position;
			lastDeathLineX = DeathLine().position.x;
		}

		void Update() {
			if (isDead) return;
			transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);

			// Only the line coming up to the player kills, not a line already past it after a respawn.
			float deathLineX = DeathLine().position.x;
			if (lastDeathLineX < transform.position.x && deathLineX >= transform.position.x) Die();
			lastDeathLineX = deathLineX;
		}

		void OnTriggerEnter(Collider other) {
			if (other.GetComponent<RCGMovingObject>() != null) Die();
		}

		void Die() {
			if (isDead) return;
			isDead = true;
			gameObject.SetActive(false);
			Singleton<GameManager>.Instance.PlayerDied();
		}
	}
}
