/*
 * Restarts an Animator effect on demand. Play does nothing without an Animator or while it is
 * enabled. With isContinue set, it just re-enables the Animator. Otherwise it first toggles the
 * GameObject off and on, then enables the Animator.
 */
using UnityEngine;

public class EffectPlayDelay : MonoBehaviour {
    public float delay = 0.0f;
    public bool isContinue;

    private Animator animator;

    void Awake() {
        animator = gameObject.GetComponent<Animator>();
    }

    void Start() {
    }

    void Update() {
    }

    public void Play() {
        if (animator == null || animator.enabled) {
            return;
        }
        if (isContinue) {
            animator.enabled = true;
            return;
        }
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        animator.enabled = true;
    }
}
