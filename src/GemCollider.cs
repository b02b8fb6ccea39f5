/*
 * A gem trigger that spawns a star explosion when the entering object's BallController is the one
 * assigned to this gem, and a smoke explosion for any other ball. Both paths place the effect at z
 * = 0. They then detach and stop this gem's particle systems so the particles fade for one second
 * on their own, and destroy the gem.
 */
using UnityEngine;

public class GemCollider : MonoBehaviour {

    public GameObject   starExplosion, smokeExplosion;
    public ParticleSystem[]  effects;
    public BallController ballController;

    void instantiateSmokeEffect()
    {
        Vector3     tempPos = this.transform.position;
        tempPos.z = 0.0f;

        AudioSource ads = smokeExplosion.GetComponent<AudioSource>();
        // Set on the referenced object before Instantiate, so the clone starts with that
        // setting.
        if (ads != null)
        {
            ads.mute = !GameManager.Instance.soundEnabled;
        }

        Instantiate(smokeExplosion, tempPos, this.transform.rotation);

        // Unparenting first keeps the particles alive after the gem is destroyed just below.
        foreach (ParticleSystem tempE in effects)
        {
            tempE.transform.parent = null;
            tempE.Stop();
            Destroy(tempE.gameObject, 1.0f);
        }

        Destroy(this.transform.gameObject);
    }

    void instantiateStarEffect()
    {
        Vector3     tempPos = this.transform.position;
        tempPos.z = 0.0f;

        AudioSource ads = starExplosion.GetComponent<AudioSource>();
        // Follows the same mute rule as the smoke object, set before cloning.
        if (ads != null)
        {
            ads.mute = !GameManager.Instance.soundEnabled;
        }

        Instantiate(starExplosion, tempPos, this.transform.rotation);

        foreach (ParticleSystem tempE in effects)
        {
            tempE.transform.parent = null;
            tempE.Stop();
            Destroy(tempE.gameObject, 1.0f);
        }

        Destroy(this.transform.gameObject);
    }

    void onCollisionEnter2D()
    {
        
    }

    void OnTriggerEnter2D (Collider2D other)
    {
        if (other.GetComponent<BallController>().GetInstanceID() == ballController.GetInstanceID())
        {
            instantiateStarEffect();
        }
        else
        {
            instantiateSmokeEffect();
        }
    }
}
