/*
 * Forwards every OnGUI pass to the sibling Reporter component cached in Awake.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
    private Reporter reporter;

    private void Awake() {
        this.reporter = gameObject.GetComponent<Reporter>();
    }

    private void OnGUI() {
        this.reporter.OnGUIDraw();
	}
}
