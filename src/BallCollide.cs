/*
 * Reacts to a ball's trigger contacts. Touching another ball or a spiky object while neither side
 * is shielded resets the BallController through setStatus. instantiateCollisionEffect spawns the
 * explosion and detaches the trail effects.
 */
using UnityEngine;

public class BallCollide : MonoBehaviour
{

    public GameObject explosion;
    public ParticleSystem[] effects;
    public BallController ballController;

    void instantiateCollisionEffect()
    {

        GameObject ball =  transform.Find("ballImg").gameObject;
        Vector3 ballPos = ball.transform.position;
        ballPos.z = 0;
        AudioSource clip = explosion.GetComponent<AudioSource>();

        // Mute is set on the explosion object itself, so the copy made from it follows the sound
        // setting.
        if (clip != null)
        {

            clip.mute = !Singleton<GameManager>.Instance.soundEnabled;

        }

        Instantiate(explosion, ballPos, ball.transform.rotation);

        foreach (ParticleSystem trail in effects)
        {

            // The trails are unparented so that destroying the ball leaves them one second to
            // fade.
            trail.transform.parent = null;
            trail.Stop();
            Destroy(trail.gameObject, 1f);

        }

        Destroy(ball);


    }

    void updateBallCtrl() {

        bool ballClicked = false;

        ballController.setStatus(ballClicked, explosion);

    }

    void onCollisionEnter2D()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {

        Collider2D otherCollider = other.GetComponent<Collider2D>();
        BallController otherCtrl = other.GetComponent<BallController>();
        bool shieldMarked = false;
       
        // Any exception while reading the other shield is swallowed, which leaves shieldMarked
        // false.
        try
        {

            if (otherCtrl)
                shieldMarked = otherCtrl.shieldMarked;

        }
        catch (System.Exception) { }

        if (otherCollider.tag == "Ball" || otherCollider.tag == "Spiky")
        {
            

            
            // A shield on either ball cancels the reaction.
            if (!ballController.shieldMarked && !shieldMarked)
            {
                if (otherCollider.tag == "Spiky") {

                    ballController.ballClicked = false;

                }

                // The status update is deferred through Invoke by method name rather than called
                // directly.
                Invoke("updateBallCtrl", 0f);
               
               
            }
        }


    }

}
