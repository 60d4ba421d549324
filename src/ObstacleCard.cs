/*
 * Activates each child once the parent's local x plus the child's local x falls below half the
 * screen width, checking every FixedUpdate. After a child is activated, its entry is set to null
 * so it is skipped from then on.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleCard : MonoBehaviour {

	private Dictionary<int, Transform> dictionary;
	private Transform t;
	void Awake() {
		dictionary = new Dictionary<int, Transform>();

		foreach(Transform t in transform) {
			// Keys are 0 to n-1 in child order, matching the indexed loop below.
			dictionary.Add(dictionary.Count, t);
		}
	}
	void FixedUpdate() {
		ActivateChilds();
	}

	private void ActivateChilds() {
		if (dictionary != null && dictionary.Count > 0) {
			for (int i = 0; i < dictionary.Count; i ++) {
				if (dictionary.ContainsKey(i)) {
					t = dictionary[i];

					if (!t) {
						continue;
					}

					if (this.transform.localPosition.x + t.localPosition.x < Screen.width / 2) {
						t.gameObject.SetActive(true);
						dictionary[i] = null;
						t = null;
					}
				}
			}
		}
	}
}
