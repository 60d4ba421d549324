/*
 * Activates the assigned playGame object each time this component is enabled.
 */
using UnityEngine;

public class PlayManager : MonoBehaviour {

	public GameObject playGame;

	void Start() {

	}

	void OnEnable() {
		SetActive(playGame, true);
	}

	void OnDisable() {
	}


	private void SetActive(GameObject _object, bool _value) {
		if(_object) {
			_object.SetActive(_value);
		}
	}
}
