/*
 * While inside a HangBar-tagged trigger, holds the slider to vertical travel, stops the main body
 * rotating and turns off gravity on the weightless bodies; Update reapplies this every frame from
 * the flag the trigger callbacks set.
 */
using UnityEngine;

public class PhysicsHook : MonoBehaviour {
  public Rigidbody slider, mainBot;
  public Rigidbody[] weightless;
  public bool isHooked;

  // Update is called once per frame
  void Update() {
    if (isHooked) {
      slider.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
      mainBot.constraints = RigidbodyConstraints.FreezeRotation;
      foreach (Rigidbody r in weightless) r.useGravity = false;
    } else {
      // None also clears any constraints set in the Inspector.
      slider.constraints = RigidbodyConstraints.None;
      mainBot.constraints = RigidbodyConstraints.None;
      foreach (Rigidbody r in weightless) r.useGravity = true;
    }
  }

  void OnTriggerEnter(Collider c) {
    if (c.CompareTag("HangBar") && !isHooked) {
      isHooked = true;
    }
  }

  void OnTriggerExit(Collider c) {
    if (c.CompareTag("HangBar") && isHooked) {
      isHooked = false;
    }
  }
}
