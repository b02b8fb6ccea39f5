/*
 * Coroutine that yields one frame at a time until the given number of real seconds has passed,
 * ignoring Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class CoroutineUtilities {

  public static IEnumerator WaitForRealTime(float delay) {
    float pauseEndTime = Time.realtimeSinceStartup + delay;
    while (Time.realtimeSinceStartup < pauseEndTime) {
      yield return 0;
    }
  }

}
