/*
 * Builds small object trees by hand for each decorative or effect script, such as eyes, arrows,
 * fish, swirls, trails and spells. Each test adds the script, advances simulated time and checks
 * the motion or state it produces. The Signed and Eyes helpers provide what several tests share,
 * and Host.Watch samples a value every step over a period so an assertion can cover the whole run,
 * not only its end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The decorative and effect scripts, each on an object made with what it reads.
public class ScreenTests
{
    /// <summary>
    /// Maps a 0 to 360 Euler angle to the range -180 to 180, so swings on either side of zero
    /// compare as numbers: 350 becomes -10, while 30 and 180 stay the same.
    /// </summary>
    static float Signed(float degrees) => degrees > 180f ? degrees - 360f : degrees;

    /// <summary>
    /// Reuses a ballImg or eye_white child that is already there, as on a level monster, and
    /// creates it otherwise. In both cases an Image and a pupil_1 child are added to the eyes.
    /// </summary>
    static GameObject Eyes(GameObject ball)
    {
        GameObject image = ball.transform.Find("ballImg")?.gameObject ?? SceneRoots.Child<Image>(ball, "ballImg").gameObject;
        GameObject eyes = image.transform.Find("eye_white")?.gameObject ?? SceneRoots.Child(image, "eye_white");
        eyes.AddComponent<Image>();
        SceneRoots.Child(eyes, "pupil_1");
        return eyes;
    }

    [Fact]
    public void FrontPageBallSwingsAndBlinksUntilReleased()
    {
        // Before release, the eye alpha dips below 1 while blinking but stays within 0 to 1, and
        // the ball is not rotated.
        Host.Boot();
        GameObject ball = SceneRoots.Child(SceneRoots.Child(new GameObject("Canvas"), "TitlePanel"), "FrontPageBall");
        GameObject eyes = Eyes(ball);
        FrontPageBall front = ball.AddComponent<FrontPageBall>();
        BlinkingEyes blinking = ball.AddComponent<BlinkingEyes>();
        blinking.frontPage = true;
        List<float> alphas = Host.Watch(8f, () => eyes.GetComponent<Image>().color.a);
        Assert.Contains(alphas, a => a < 1f);
        Assert.All(alphas, a => Assert.InRange(a, 0f, 1f));
        Assert.Equal(0f, ball.transform.rotation.z);

        front.OnMouse1Down();
        front.onMouseUp();
        // After the release the ball shows its smile sprite and hides its eyes. It swings between
        // about -31 and 29 degrees, with a spread of more than 20 degrees, so it is really moving.
        List<float> angles = Host.Watch(6f, () => Signed(ball.transform.eulerAngles.z));

        Assert.True(front.ballClicked);
        Assert.Equal(front.ballImageSmile, ball.transform.Find("ballImg").GetComponent<Image>().sprite);
        Assert.All(angles, a => Assert.InRange(a, -31.01f, 29.01f));
        Assert.True(angles.Max() - angles.Min() > 20f);
        Assert.False(eyes.activeSelf);
        Host.NoErrors();
    }

    [Fact]
    public void LevelMonsterEyesLookAtTheirNeighbourAndCloseOnRelease()
    {
        Play.Level(10, 9);
        BallController ball = Play.Balls[0];
        // The neighbour Balls[2] is placed 200 units to the right, at the same height, so the
        // pupils should look to positive x.
        ball.transform.parent.position = new Vector3(-100f, 30f, 0f);
        Play.Balls[2].transform.parent.position = new Vector3(100f, 30f, 0f);
        Transform pupil = Eyes(ball.gameObject).transform.Find("pupil_1");
        BlinkingEyes blinking = ball.gameObject.AddComponent<BlinkingEyes>();
        EngineHost.Run(0.05f);
        Assert.Equal(Play.Balls[2].transform.parent.gameObject, blinking.objToLookAt);
        // Over 5.5 s the pupil stays between x 0 and 4 and reaches 4, the far side toward the
        // neighbour. Tapping the monster then closes the half eyes and disables blinking.
        List<Vector3> glances = Host.Watch(5.5f, () => pupil.localPosition);
        Assert.Equal(4f, glances.Max(p => p.x), 3);
        Assert.All(glances, p => Assert.InRange(p.x, 0f, 4f));

        Play.Tap(ball);
        EngineHost.Run(0.05f);

        Assert.False(blinking.halfEyes.activeSelf);
        Assert.True(blinking.blinkingEyesDisabled);
    }

    [Fact]
    public void DirectionArrowShowsInItsWindowAndHidesOnRelease()
    {
        Play.Level(10, 9);
        BallController ball = Play.Balls[0];
        DirectionHighlight arrow = SceneRoots.Child<DirectionHighlight>(ball.transform.parent.gameObject, "Arrow");
        Image arrowImage = SceneRoots.Child<Image>(arrow.gameObject, "ArrowImage");
        // The arrow starts fully transparent. The first 100 samples must stay at 0, which is the
        // waiting window, and a later sample must reach full alpha, with the arrow turned.
        arrowImage.color = new Color(1f, 1f, 1f, 0f);

        List<float> alphas = Host.Watch(10f, () => arrowImage.color.a);
        Assert.Contains(alphas, a => a >= 1f);
        Assert.Equal(0f, alphas.Take(100).Max());
        Assert.NotEqual(0f, arrow.transform.rotation.z);

        Play.Tap(ball);
        EngineHost.Run(0.1f);
        Assert.Equal(0f, arrowImage.color.a);
    }

    [Fact]
    public void DecorationsMove()
    {
        Host.Boot();
        GameObject Fish(string name)
        {
            var fish = new GameObject(name);
            GameObject bubbles = SceneRoots.Child(fish, "bubbles");
            for (int i = 0; i < 3; i++) SceneRoots.Child<Image>(bubbles, "bubble" + i);
            fish.AddComponent<FishManager>();
            return fish;
        }
        // Over the first 2 s, fish and fish3 move right into their ranges, fish2 stays at x 0 and
        // the bubbles switch off at least once. By 6.8 s fish2 has moved left.
        GameObject fish1 = Fish("fish"), fish2 = Fish("fish2"), fish3 = Fish("fish3");
        var swirl = new GameObject("Swirl");
        swirl.transform.position = new Vector3(10f, 0f, 0f);
        swirl.AddComponent<SwirlScript>();
        var star = new GameObject("Star");
        GameObject shine = SceneRoots.Child(SceneRoots.Child(star, "Shine"), "ShineImage");
        shine.AddComponent<StarShineEffect>();
        var rotated = new GameObject("Rotated");
        rotated.AddComponent<SpriteRotate>();
        float start = Time.time;

        List<bool> bubbles = Host.Watch(2f, () => fish1.transform.GetChild(0).gameObject.activeSelf);
        Assert.InRange(fish1.transform.position.x, 1f, 399f);
        Assert.InRange(fish3.transform.position.x, 1f, 499f);
        Assert.Equal(0f, fish2.transform.position.x);
        Assert.Contains(false, bubbles);
        Assert.Equal(270f, rotated.transform.eulerAngles.z, 3);
        // The swirl turns 20 degrees per second, and the expected angle comes from the time
        // actually elapsed. Its y is 10 times the sine of that angle, 10 being its starting x:
        // after 2 s the angle is 40 degrees and y is about 6.43.
        float turned = 20f * (Time.time - start);
        Assert.Equal(turned, swirl.transform.eulerAngles.z, 1);
        Assert.Equal(10f * Mathf.Sin(turned * 3.14159265f / 180f), swirl.transform.position.y, 2);
        EngineHost.Run(4.8f);
        Assert.InRange(fish2.transform.position.x, -399f, -1f);
        Assert.True(star.transform.localScale.x > 1f);
        Assert.NotEqual(0f, shine.transform.position.x);
        Host.NoErrors();
    }

    [Fact]
    public void TrailAndBackgroundTakeTheirLayersAndSize()
    {
        Host.Boot();
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().orthographicSize = 5f;
        var ball = new GameObject("Ball");
        ball.AddComponent<SpriteRenderer>();
        var trail = new GameObject("Trail");
        TrailRenderer renderer = trail.AddComponent<TrailRenderer>();
        trail.AddComponent<TrailScript>().ballObj = ball;
        var background = new GameObject("Background");
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<BackgroundStretch>();

        EngineHost.Run(0.05f);
        // The expected scale comes from the first orthographic size, 5. The height is 2 × 5 = 10
        // and the width is 10 × 1080 / 1920 = 5.625. The later change to size 8 must leave both
        // unchanged.
        camera.GetComponent<Camera>().orthographicSize = 8f;
        EngineHost.Run(0.05f);

        Assert.Equal("Background", renderer.sortingLayerName);
        Assert.Equal(2, renderer.sortingOrder);
        Assert.Equal(1080f * 10f / 1920f, background.transform.localScale.x, 3);
        Assert.Equal(10f, background.transform.localScale.y, 3);
        Host.NoErrors();
    }

    [Fact]
    public void DontDestroyKeepsItsObjectAcrossALoad()
    {
        Host.Boot();
        var kept = new GameObject("Kept");
        kept.AddComponent<DontDestroy>();
        var dropped = new GameObject("Dropped");

        // Loading the level map destroys ordinary objects, while the one carrying DontDestroy
        // survives.
        new Utility().loadLevelMap();
        EngineHost.Run(0.05f);

        Assert.True(kept);
        Assert.False(dropped);
    }

    [Fact]
    public void HelpAndErrorPanelsShowTheirMessageAndClose()
    {
        GameManager game = Play.Level(10, 9);
        Canvas canvas = Play.Manager.levelComponents.GetComponent<Canvas>();
        // The error panel is parented to the same canvas as the help panel. After cleanup, the
        // help panel slides left within 0.3 s, and both panels are gone by 0.6 s.
        Play.Manager.createHelpPanel("Tap to release", canvas);
        HelpManager help = Host.Find<HelpManager>("HelpPanel_new");
        GameManager.Instance.loadErrorPanel("Something failed");
        ErrorPanelManager error = Host.Find<ErrorPanelManager>("ErrorPanel");
        Assert.Equal("Tap to release", help.msg.text);
        Assert.Equal("Something failed", error.GetComponentInChildren<Text>().text);
        Assert.Equal(canvas.transform, error.transform.parent);

        help.cleanup();
        error.cleanup();
        EngineHost.Run(0.3f);
        Assert.True(help.GetComponent<RectTransform>().anchoredPosition.x < 0f);
        EngineHost.Run(0.3f);

        Assert.False(help);
        Assert.False(error);
        Host.NoErrors();
    }

    [Fact]
    public void LevelHelpScreenHoldsTheLevelUntilTouched()
    {
        // On level 16 the help screen keeps the map hidden and the particles stopped. Touching it
        // starts the particles, marks the screen closed, shows the snail and sets overrideSorting
        // on the HelpSort canvas.
        GameManager game = Play.Level(16, 15);
        Assert.False(game.ppmScript.levelMap.activeSelf);
        Assert.False(game.ppmScript.activeParticleSystem.isPlaying);

        Host.Find<HelpScreenManager>("HelpScreen").panelTouched();
        Assert.True(game.ppmScript.activeParticleSystem.isPlaying);

        Assert.True(game.ppmScript.helpScreenClosed);
        Assert.True(game.ppmScript.snail.activeSelf);
        Assert.True(Host.Find<Canvas>("HelpSort").overrideSorting);
    }

    [Fact]
    public void AClickOnTheGroundSpawnsTheSpellThere()
    {
        Host.Boot();
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        // The camera looks down at the origin from (0, 10, -10), so a click at (540, 960), the
        // centre of a 1080 by 1920 screen, hits the ground at the origin.
        camera.transform.position = new Vector3(0f, 10f, -10f);
        camera.transform.LookAt(new GameObject("Origin").transform);
        var ground = new GameObject("Ground") { tag = "Ground" };
        ground.AddComponent<MeshCollider>();
        var spawner = new GameObject("Spawner");
        SC_SpawnSpellLocationGround spawn = spawner.AddComponent<SC_SpawnSpellLocationGround>();
        spawn.spellPrefab = new GameObject("Spell");
        spawn.spellPrefab.transform.position = new Vector3(7f, 0.5f, 7f);
        SC_OnClickGround click = new GameObject("Clicks").AddComponent<SC_OnClickGround>();
        click.callbackReceiver = spawner;
        click.callbackName = "SpawnSpell";
        EngineHost.Run(0.05f);

        EngineHost.Click(new Vector3(540f, 960f, 0f));
        EngineHost.Run(0.02f);

        // The spell is cloned under the spawner at the hit point's x and z, while keeping the
        // prefab's own height of 0.5.
        Transform spell = spawner.transform.GetChild(0);
        Assert.Equal("Spell(Clone)", spell.name);
        Assert.Equal(0f, spell.position.x, 3);
        Assert.Equal(0.5f, spell.position.y, 3);
        Assert.Equal(0f, spell.position.z, 3);
        Host.NoErrors();
    }

    [Fact]
    public void SpellsMoveTurnFaceTheCameraPulseAndExpire()
    {
        Host.Boot();
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 0f, -10f);
        var spell = new GameObject("Spell");
        SC_Projectile projectile = spell.AddComponent<SC_Projectile>();
        spell.AddComponent<SC_SpellDuration>().spellDuration = 1.5f;
        GameObject spinner = SceneRoots.Child(spell, "Spinner");
        spinner.AddComponent<SC_Rotation>();
        spinner.tag = "Finish";
        Assert.Equal(spinner, SC_Helper.FindChildWithTag(spell, "Finish"));
        GameObject sprite = SceneRoots.Child(spell, "Sprite");
        sprite.transform.localPosition = new Vector3(0f, 0f, 5f);
        sprite.AddComponent<SC_Billboard>();
        SC_Siny siny = SceneRoots.Child<SC_Siny>(spell, "Glow");
        siny.rate = 2f;
        siny.midScale = 1f;
        siny.ratio = 2f;

        // The spell starts at the origin. After 1 s it has moved to z 5, the spinner has turned 50
        // degrees around y, and the billboard faces the camera, so its forward is close to -z.
        projectile.FireProjectile(camera.transform);
        EngineHost.Run(1f);

        Assert.Equal(5f, spell.transform.position.z, 1);
        Assert.Equal(50f, spinner.transform.eulerAngles.y, 0);
        Assert.True(sprite.transform.forward.z < -0.99f);
        // With midScale 1, ratio 2 and rate 2, the glow's scale is 2 raised to sin(2t), so it
        // pulses between 0.5 and 2.
        Assert.Equal(Mathf.Pow(2f, Mathf.Sin(Time.time * 2f)), siny.transform.localScale.x, 3);
        Assert.True(spell);
        // A 1.5 s duration means the spell still exists at 1 s and has destroyed itself by 1.6 s.
        EngineHost.Run(0.6f);
        Assert.False(spell);
        Host.NoErrors();
    }
}
