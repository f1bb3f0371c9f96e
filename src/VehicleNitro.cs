/*
 * Pushes the rigidbody forward along its own axis when the key is used, but only while its speed
 * is below maxVelocity. Impulse mode pushes once per press in Update; Acceleration mode pushes on
 * every physics step while the key is held, in FixedUpdate.
 */
using UnityEngine;
using ControlFreak2;

public class VehicleNitro : MonoBehaviour {
	public Mode mode;
	public float value = 10;
	public float maxVelocity = 50;
	public KeyCode key = KeyCode.N;

	private Rigidbody m_rigidbody;

	private void OnEnable() {
		m_rigidbody = GetComponent<Rigidbody>();
	}
	void Update() {
		if (mode != Mode.Impulse) {
			return;
		}
		if (CF2Input.GetKeyDown(key)) {
			// Speed is checked before the push, so a car at 49 with maxVelocity 50 still gets the
			// full push and can pass 50.
			if (m_rigidbody.velocity.magnitude < maxVelocity) {
				m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.Impulse);
			}
		}
	}
	void FixedUpdate() {
		if (mode != Mode.Acceleration) {
			return;
		}
		if (CF2Input.GetKey(key)) {
			if (m_rigidbody.velocity.magnitude < maxVelocity) {
				m_rigidbody.AddRelativeForce(Vector3.forward * value, ForceMode.Acceleration);
			}
		}
	}
	public enum Mode {
		Acceleration,
		Impulse,
	}
}
