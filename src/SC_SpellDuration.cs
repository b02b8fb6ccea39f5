using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Destroys its object spellDuration seconds after Start; zero destroys it after the current frame.
/// </summary>
public class SC_SpellDuration : MonoBehaviour {

    [Header("Config")]
    public float spellDuration;

    /// <summary>
    /// Destroys gameobject attached to the instance of the prefab after a certain amount of time.
    /// </summary>
    void Start()
    {
        //Destroy instance of attached gameObject after given amount of seconds (spellDuration).
        Destroy(gameObject, spellDuration);
    }
}
