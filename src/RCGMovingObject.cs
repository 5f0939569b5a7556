/*
 * Loops an object along its lane between laneStart and laneEnd, both offsets from LaneTrans, so
 * the path follows the lane as it moves.
 */
using UnityEngine;

public class RCGMovingObject : MonoBehaviour {
	public Transform LaneTrans;
	public Vector3 laneStart = new Vector3(0f, 0f, -7f);
	public Vector3 laneEnd = new Vector3(0f, 0f, 7f);
	public Vector2 moveSpeed = new Vector2(0.5f, 1f);
	public int moveDirection = 1; // -1 or 1

	// Update is called once per frame
	void Update () {
		if (LaneTrans == null) return; // stop moving the object if the lane is destroyed
		if (moveDirection == 1) {
			transform.position = Vector3.MoveTowards(transform.position, LaneTrans.position + laneEnd, moveSpeed.x * Time.deltaTime);
			// MoveTowards lands exactly on the target, so this equality holds. The object then
			// jumps back to the start. At speed 0.5, a 14-unit lane takes 28 seconds.
			if (transform.position == LaneTrans.position + laneEnd) {
				transform.position = LaneTrans.position + laneStart;
				transform.LookAt(LaneTrans.position + laneEnd);
			}
		} else {
			transform.position = Vector3.MoveTowards(transform.position, LaneTrans.position + laneStart, moveSpeed.x * Time.deltaTime);
			if (transform.position == LaneTrans.position + laneStart) {
				transform.position = LaneTrans.position + laneEnd;
				transform.LookAt(LaneTrans.position + laneStart);
			}
		}
	}
}
