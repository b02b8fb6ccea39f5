/*
 * Receives ground-click hits and spawns spellPrefab there as a child of this object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SC_SpawnSpellLocationGround : MonoBehaviour {	  

    [Header("Prefabs")]
    public GameObject spellPrefab;

    public void SpawnSpell(RaycastHit hit)
    {
        // Keeps the prefab's own height, so only x and z come from the hit.
        Vector3 point = new Vector3(hit.point.x, spellPrefab.transform.position.y, hit.point.z);
        GameObject spell = Instantiate(spellPrefab) as GameObject;
        spell.transform.position = point;
        spell.transform.parent = transform;
    }
}
