using System.Linq;
using UnityEngine;

// Plays a level as a player would: starts it from a booted game, taps monsters, and sends
// OnTriggerEnter2D where physics would.
static class Play
{
    // Starts the level and waits until its monsters swing (or, with a shorter wait, just after).
    public static GameManager Level(int level, int maxLevelAchieved, float wait = 2.5f)
    {
        GameManager game = Host.Boot();
        game.maxLevelAchieved = maxLevelAchieved;
        game.setLevel(level);
        game.LoadScene();
        EngineHost.Run(wait);
        return game;
    }

    public static LevelManager Manager => GameManager.Instance.ppmScript.levelManager ?? Host.Find<LevelManager>("LevelScene");

    public static BallController[] Balls => Manager.balls.Select(b => b.GetComponent<BallController>()).ToArray();

    public static void Tap(BallController ball)
    {
        TriggerManager trigger = ball.GetComponentInChildren<TriggerManager>();
        trigger.onTriggerDown();
        trigger.onTriggerUp();
    }

    public static void TapAll()
    {
        foreach (BallController ball in Balls) Tap(ball);
    }

    public static void Meet(GameObject a, GameObject b)
    {
        a.SendMessage("OnTriggerEnter2D", b.GetComponent<Collider2D>());
        b.SendMessage("OnTriggerEnter2D", a.GetComponent<Collider2D>());
    }

    // Taps each monster in turn; the first ones meet their star point, so the level ends with
    // that many stars.
    public static void TapAllThroughTheirStars(int stars = 3)
    {
        StarManager manager = Host.Find<StarManager>("StarPoints_Panel");
        GameObject[] points = { manager.starpoint1, manager.starpoint2, manager.starpoint3 };
        for (int i = 0; i < 3; i++)
        {
            Tap(Balls[i]);
            if (i < stars) points[i].SendMessage("OnTriggerEnter2D", Balls[i].GetComponent<Collider2D>());
            EngineHost.Run(0.1f);
        }
    }

    public static AlertManager Alert => Host.Find<AlertManager>("AlertPanel");
}
