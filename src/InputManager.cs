using UnityEngine;

/// <summary>
/// Turns the pointer into OnInput events for a Hero with useInputMngr: true on press, false on
/// release. A press on an NGUI collider is a button's, not the hero's.
/// </summary>
public class InputManager : MonoBehaviour {

	public delegate void InputHandler(bool inputActive);
	public static event InputHandler OnInput;

	void Update() {
		if (Input.GetMouseButtonDown(0) && UICamera.lastHit.collider == null) {
			try {
				OnInput(true);
			} catch {}
		}

		if (Input.GetMouseButtonUp(0)) {
			try {
				OnInput(false);
			} catch {}
		}
	}
}
