/*
 * Builds scene ss3 with Ss3.Open and advances it frame by frame with Ss3.Play, then checks cannon
 * turning and firing, ring sizes, guide shots, gravity and checker zones, the gate, the win and
 * loss screens, music layers, UI panels, the satellite and background waves. Ss3.Play takes a
 * frame count, a turn input and any keys held during those frames. The constructor reopens the
 * scene before every test. The helpers look objects up again on every call, so they still find the
 * current objects after a restart. Until plays single idle frames and fails the test if its
 * condition never comes true.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of src/, then the rules they rest on: each played through scene ss3 as the example
/// builds and plays it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test; Som is static and
    /// would otherwise carry over, as the note in the gate test shows.
    /// </summary>
    public JobTests()
    {
        // A fresh start, as a new process of the game would have.
        maskControl.Som = false;
        Ss3.Open();
    }

    /// <summary>
    /// These properties look the object up on every access, so they keep working after Open or a
    /// Backspace restart rebuilds the scene; Shot is null whenever no object tagged bullet exists.
    /// </summary>
    static Cannon Starter => GameObject.Find("Cannon").GetComponent<Cannon>();
    static Cannon Goal => GameObject.Find("Goal").GetComponent<Cannon>();
    static CameraBehav View => Camera.main.GetComponent<CameraBehav>();
    static GameManager Manager => GameObject.Find("GameManagar").GetComponent<GameManager>();
    static GameObject Shot => GameObject.FindGameObjectWithTag("bullet");

    /// <summary>
    /// Reads only the x scale and treats it as the size of a ring or panel.
    /// </summary>
    static float Scale(GameObject g)
    {
        return g.transform.localScale.x;
    }

    /// <summary>
    /// Builds the mixer parameter name from the layer, for example layer 3 gives "03_Vol"; the
    /// success flag from GetFloat is ignored.
    /// </summary>
    static float Volume(int layer)
    {
        GameObject.Find("sound").GetComponent<SorManagar>().mixer.GetFloat("0" + layer + "_Vol", out float volume);
        return volume;
    }

    static bool Present(GameObject g)
    {
        // Checks whether g is still among the live objects with its own tag, which is how the
        // tests detect removal.
        return GameObject.FindGameObjectsWithTag(g.tag).Contains(g);
    }

    static void Until(Func<bool> done)
    {
        // The condition is checked before each frame, so nothing is played if it already holds;
        // the 600-frame limit keeps a broken scene from hanging the run, and the assert below
        // makes that limit a failure.
        for (int i = 0; i < 600 && !done(); i++)
        {
            Ss3.Play(1, 0);
        }
        Assert.True(done());
    }

    // Plays frames until g is removed, and gives its age in the last frame it was there.
    static float AgeAtRemoval(GameObject g, Func<float> age)
    {
        // Starts at -1, so if g is already gone on the first check the result falls outside any
        // age range the tests accept.
        float last = -1;
        Until(() =>
        {
            if (Present(g))
            {
                last = age();
            }
            return !Present(g);
        });
        return last;
    }

    static void AssertPulled(GameObject shot, Func<float> age)
    {
        // Waits until the shot is within 4 units of Planet, then checks that one frame adds 50/60
        // toward the planet, taking the direction from the position after that frame, and that age
        // reads 0.
        Vector3 planet = GameObject.Find("Planet").transform.position;
        Until(() => (shot.transform.position - planet).magnitude < 4);
        Rigidbody body = shot.GetComponent<Rigidbody>();
        Vector3 before = body.velocity;
        Ss3.Play(1, 0);
        Vector3 pull = (planet - shot.transform.position).normalized * (50 / 60f);
        Assert.Equal(before.x + pull.x, body.velocity.x, 3);
        Assert.Equal(before.y + pull.y, body.velocity.y, 3);
        Assert.Equal(0, age());
    }

    [Fact]
    public void CameraEasesToItsTargetsAndZoomsOnTheirSpread()
    {
        // After 30 idle frames the camera still sits at its rest position and size; one fired shot
        // then leads it, over 180 frames, to settle near y 21.
        Camera cam = Camera.main;
        Ss3.Play(30, 0);
        Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
        Assert.Equal(5, cam.orthographicSize);
        Ss3.Play(1, 0, KeyCode.Space);
        Until(() => Shot == null);
        Ss3.Play(180, 0);
        Assert.Equal(21, cam.transform.position.y, 1);
        Assert.Equal(-10, cam.transform.position.z, 1);
        Ss3.Play(1, 0, KeyCode.Space);
        float size = cam.orthographicSize;
        Ss3.Play(1, 0);
        float spread = 21 - Shot.transform.position.y;
        // The zoom eases by 1/60 per frame toward a size between 10 and 20 set by the spread over
        // 40; a spread of 20, for example, gives a target of 15.
        Assert.Equal(Mathf.Lerp(size, Mathf.Lerp(10, 20, spread / 40), 1 / 60f), cam.orthographicSize, 4);
    }

    [Fact]
    public void OnlyTheCannonInControlTurns()
    {
        // 45 frames at turn input 1 give 45 degrees, so forward reaches (0.7071, 0.7071), while
        // Goal still faces straight up.
        Ss3.Play(45, 1);
        Assert.Equal(0.7071, Starter.transform.forward.x, 3);
        Assert.Equal(0.7071, Starter.transform.forward.y, 3);
        Assert.Equal(1, Goal.transform.forward.y, 3);
    }

    [Fact]
    public void LeftShiftTurnsTwiceAsFast()
    {
        // With LeftShift held the same 45 frames give 90 degrees, so forward lies along x.
        Ss3.Play(45, 1, KeyCode.LeftShift);
        Assert.Equal(1, Starter.transform.forward.x, 3);
        Assert.Equal(0, Starter.transform.forward.y, 3);
    }

    [Fact]
    public void SpaceFiresAlongForwardAndStepsTheRingDown()
    {
        Ss3.Play(45, 1);
        Ss3.Play(1, 0, KeyCode.Space);
        GameObject shot = Shot;
        Vector3 velocity = shot.GetComponent<Rigidbody>().velocity;
        // The shot leaves at speed 25 along forward; its x equals a spawn point 2 units out plus
        // one frame of travel, 25/60, both along forward.
        Assert.Equal(25 * 0.7071, velocity.x, 2);
        Assert.Equal(25 * 0.7071, velocity.y, 2);
        Assert.Equal((2 + 25 / 60f) * 0.7071, shot.transform.position.x, 2);
        Assert.Contains(shot.transform, View.camTarget);
        float most = 0;
        for (int i = 0; i < 60; i++)
        {
            Ss3.Play(1, 0);
            most = Math.Max(most, Scale(Starter.MarkBrown));
        }
        // Within 60 frames the ring overshoots past 3.2 and then settles at 2.4.
        Assert.True(most > 3.2f);
        Assert.Equal(2.4, Scale(Starter.MarkBrown), 0.02);
    }

    [Fact]
    public void SpaceWhileAShotLivesFiresNothing()
    {
        Ss3.Play(1, 0, KeyCode.Space);
        GameObject first = Shot;
        Ss3.Play(1, 0, KeyCode.Space);
        // The second Space fires nothing: there is still one bullet and one camera target.
        Assert.Same(first, Assert.Single(GameObject.FindGameObjectsWithTag("bullet")));
        Assert.Single(View.camTarget);
    }

    [Fact]
    public void GuideShotFollowsEachSecondWithoutAShotAndExpires()
    {
        Ss3.Play(1, 0, KeyCode.Space);
        Until(() => Shot == null);
        // Frames 2 to 59 after the shot ends show no guide shot; by frame 62 there is exactly one.
        Ss3.Play(58, 0);
        Assert.Empty(GameObject.FindGameObjectsWithTag("GuideBullet"));
        Ss3.Play(3, 0);
        GameObject guide = Assert.Single(GameObject.FindGameObjectsWithTag("GuideBullet"));
        Ss3.Play(10, 0);
        Transform paring = GameObject.FindGameObjectWithTag("Paring").transform;
        // The paring lags the guide by one frame of travel, 25/60 in y; both trails sit at z 190.
        Assert.Equal(guide.transform.position.y - 25 / 60f, paring.position.y, 3);
        Assert.Equal(190, paring.position.z);
        Assert.Equal(190, GameObject.FindGameObjectWithTag("GuideTrail").transform.position.z);
        Assert.InRange(AgeAtRemoval(guide, () => guide.GetComponent<guideCon>().myLife), 1.98f, 2);
        // Each guide shot has exactly one paring.
        Assert.Equal(GameObject.FindGameObjectsWithTag("GuideBullet").Length, GameObject.FindGameObjectsWithTag("Paring").Length);
    }

    [Fact]
    public void LiveShotLeavesATrailAndExpires()
    {
        // Turns the cannon with input -2 for 45 frames before firing, so the shot runs until it
        // expires instead of following the straight-up path of other tests.
        Ss3.Play(45, -2);
        Ss3.Play(1, 0, KeyCode.Space);
        GameObject shot = Shot;
        Ss3.Play(10, 0);
        Assert.Equal(190, GameObject.FindGameObjectWithTag("Trail").transform.position.z);
        // A 2-second life sampled in 1/60 steps ends with a last age between 1.98 and 2, after
        // which the shot is no longer a camera target.
        Assert.InRange(AgeAtRemoval(shot, () => shot.GetComponent<PlayerBehav>().myLife), 1.98f, 2);
        Assert.DoesNotContain(shot.transform, View.camTarget);
    }

    [Fact]
    public void FieldPullsShotsAndKeepsThemFromAgeing()
    {
        // Aims at 45 degrees, the path that brings the shot near Planet.
        Ss3.Play(45, 1);
        Ss3.Play(1, 0, KeyCode.Space);
        GameObject shot = Shot;
        AssertPulled(shot, () => shot.GetComponent<PlayerBehav>().myLife);
        GravityZone field = GameObject.Find("Field").GetComponent<GravityZone>();
        Transform satellite = GameObject.Find("Satellite").transform;
        for (int i = 0; i < 2; i++)
        {
            // The first two satellite children share the field's matt_not_mask materials.
            Assert.Same(field.matt_not_mask[i], satellite.GetChild(i).GetComponent<Renderer>().sharedMaterial);
        }
        // A guide shot past x 5 takes the same path, so it is checked against the same pull.
        Until(() => GameObject.FindGameObjectsWithTag("GuideBullet").Any(g => g.transform.position.x > 5));
        GameObject guide = GameObject.FindGameObjectsWithTag("GuideBullet").First(g => g.transform.position.x > 5);
        AssertPulled(guide, () => guide.GetComponent<guideCon>().myLife);
    }

    [Fact]
    public void CheckerZoneDrawsTheShotInWhileAPlainZoneStopsAgeing()
    {
        Ss3.Play(1, 0, KeyCode.Space);
        GameObject shot = Shot;
        Until(() => shot.transform.position.y > 17);
        float y = shot.transform.position.y;
        Ss3.Play(1, 0);
        // Above y 17 the shot's velocity is zeroed and it moves 10/60 per frame, being drawn in at
        // 10 per second.
        Assert.Equal(Vector3.zero, shot.GetComponent<Rigidbody>().velocity);
        Assert.Equal(y + 10 / 60f, shot.transform.position.y, 3);

        // A guide shot above y 31 is in the plain zone, where its age holds for 3 frames.
        Until(() => GameObject.FindGameObjectsWithTag("GuideBullet").Any(g => g.transform.position.y > 31));
        guideCon guide = GameObject.FindGameObjectWithTag("GuideBullet").GetComponent<guideCon>();
        float guideAge = guide.myLife;
        Ss3.Play(3, 0);
        Assert.Equal(guideAge, guide.myLife);

        Ss3.Play(1, 0, KeyCode.Space);
        PlayerBehav live = Shot.GetComponent<PlayerBehav>();
        // A live shot holds its age above y 31 and ages again above y 39.
        Until(() => live.transform.position.y > 31);
        float age = live.myLife;
        Ss3.Play(5, 0);
        Assert.Equal(age, live.myLife);
        Until(() => live.transform.position.y > 39);
        age = live.myLife;
        Ss3.Play(5, 0);
        Assert.True(live.myLife > age);
    }

    [Fact]
    public void ShotOpensTheGate()
    {
        // Holding Space for 60 frames fires one shot, which hits the gate and is gone.
        Ss3.Play(60, 0, KeyCode.Space);
        Transform gate = GameObject.Find("Gate").transform;
        Assert.Null(Shot);
        Assert.Contains(gate, View.camTarget);
        // Layer 1 rises above its starting volume once the gate opens.
        Assert.True(Volume(1) > -80);
        Assert.Null(gate.GetComponent<Collider>());
        Assert.Equal(new[] { "Path", "Open" }, Enumerable.Range(0, gate.childCount).Select(i => gate.GetChild(i).gameObject.name));
        Assert.True(gate.GetChild(1).gameObject.activeSelf);
        Ss3.Play(60, 0);
        // One second later the Path child has shrunk to 0.5 and the ring is back at 3.
        Assert.Equal(0.5, Scale(GameObject.Find("Path")), 0.02);
        Assert.Equal(3, Scale(Starter.MarkBrown), 0.02);
    }

    [Fact]
    public void ShotTakesTheNextCannonThroughTheOpenGate()
    {
        Ss3.Play(1, 0, KeyCode.Space);
        Until(() => Shot == null);
        // Lets the ring settle first: two steps at once fight over it and keep maskControl.Som set.
        Ss3.Play(40, 0);
        Ss3.Play(1, 0, KeyCode.Space);
        GameObject shot = Shot;
        Until(() => shot.transform.position.y > 22);
        // Past y 22 the shot still climbs at 25, so the open gate no longer stops it; Gate stays a
        // camera target exactly once.
        Assert.Equal(25, shot.GetComponent<Rigidbody>().velocity.y, 3);
        Assert.Single(View.camTarget, t => t.gameObject.name == "Gate");
        Until(() => Shot == null);
        // Control passes to Goal: it now holds the bullet, layer 2 is audible, the background wave
        // moves up to y 46, and the camera targets are Goal then Gate, in that order.
        Assert.True(Goal.haveBullet);
        Assert.False(Starter.haveBullet);
        Assert.True(Volume(2) > -80);
        Assert.Equal(new Vector3(0, 46, 100), Manager.BGWave.transform.position);
        Assert.Equal(3, Goal.transform.childCount);
        Assert.Equal(new[] { Goal.transform, GameObject.Find("Gate").transform }, View.camTarget);
        Ss3.Play(60, 0);
        // After 60 frames the new active ring reaches 3 and the old one has nearly vanished.
        Assert.Equal(3, Scale(Goal.MarkBrown), 0.02);
        Assert.True(Scale(Starter.MarkBrown) < 0.1f);
    }

    [Fact]
    public void EmptyRingEndsTheGameAndBackspaceRestartsOnceItShows()
    {
        Ss3.Play(30, 0);
        // Y grows Goal's ring before the starter is turned with input -2 and its five shots are
        // used up.
        Ss3.Play(1, 0, KeyCode.Y);
        Ss3.Play(45, -2);
        for (int i = 0; i < 5; i++)
        {
            Ss3.Play(1, 0, KeyCode.Space);
            Until(() => Shot == null);
        }
        float goalRing = Scale(Goal.MarkBrown);
        Assert.True(goalRing > 0.5f);
        Ss3.Play(1, 0);
        // The frame after the last shot ends, the camera targets are cleared and the game-over
        // fade begins at alpha 0.01.
        Assert.Empty(View.camTarget);
        Assert.Equal(0.01f, Manager.GOver.alpha, 4);
        Ss3.Play(30, 0);
        Assert.True(Scale(Goal.MarkBrown) < 0.1f);
        Ss3.Play(60, 0);
        int built = Ss3.built;
        // Backspace is ignored before the screen is fully shown, so built does not change; once
        // alpha reaches 1 it rebuilds the scene and resets the fade to 0.
        Ss3.Play(1, 0, KeyCode.Backspace);
        Assert.Equal(built, Ss3.built);
        Ss3.Play(10, 0);
        Assert.Equal(1, Manager.GOver.alpha);
        Ss3.Play(1, 0, KeyCode.Backspace);
        Assert.Equal(built + 1, Ss3.built);
        Assert.Equal(0, Manager.GOver.alpha);
    }

    [Fact]
    public void GoalCannonWinsAndBackspaceRestartsOnceItShows()
    {
        // Two shots through the gate reach Goal and win; 50 frames later the win screen is halfway
        // faded in.
        Ss3.Play(1, 0, KeyCode.Space);
        Until(() => Shot == null);
        Ss3.Play(40, 0);
        Ss3.Play(1, 0, KeyCode.Space);
        Until(() => Shot == null);
        Ss3.Play(50, 0);
        Assert.Equal(0.5f, Manager.GWin.alpha, 2);
        Ss3.Play(40, 0);
        int built = Ss3.built;
        // As on game over, Backspace is ignored until the screen shows; after the restart the
        // starter holds the bullet again.
        Ss3.Play(1, 0, KeyCode.Backspace);
        Assert.Equal(built, Ss3.built);
        Ss3.Play(10, 0);
        Ss3.Play(1, 0, KeyCode.Backspace);
        Assert.Equal(built + 1, Ss3.built);
        Assert.True(Starter.haveBullet);
    }

    [Fact]
    public void YGrowsRingsBelowTheirStartAndVTheActiveOne()
    {
        Ss3.Play(45, 1);
        float goalRing = Scale(Goal.MarkBrown);
        float most = 0;
        // Y grows Goal's ring by 0.6 above its start, overshooting by more than 5% within 40
        // frames before settling, while the starter's ring stays at 3.
        Ss3.Play(1, 0, KeyCode.Y);
        for (int i = 0; i < 40; i++)
        {
            Ss3.Play(1, 0);
            most = Math.Max(most, Scale(Goal.MarkBrown));
        }
        Assert.Equal(goalRing + 0.6f, Scale(Goal.MarkBrown), 0.02);
        Assert.True(most > (goalRing + 0.6f) * 1.05f);
        Assert.Equal(3, Scale(Starter.MarkBrown), 3);

        Ss3.Play(1, 0, KeyCode.Space);
        Ss3.Play(50, 0);
        goalRing = Scale(Goal.MarkBrown);
        // After a shot, V holds the active starter ring at 3 and leaves Goal's ring unchanged.
        Ss3.Play(40, 0, KeyCode.V);
        Assert.Equal(3, Scale(Starter.MarkBrown), 0.02);
        Assert.Equal(goalRing, Scale(Goal.MarkBrown));
    }

    [Fact]
    public void RingHoldsItsShrinkWhileAnotherStepsDown()
    {
        Ss3.Play(1, 0, KeyCode.Space);
        float goalRing = Scale(Goal.MarkBrown);
        Ss3.Play(10, 0);
        // Goal's ring keeps its size for 10 frames while the starter's ring steps down, then
        // shrinks below 0.1.
        Assert.Equal(goalRing, Scale(Goal.MarkBrown));
        Ss3.Play(60, 0);
        Assert.True(Scale(Goal.MarkBrown) < 0.1f);
    }

    [Fact]
    public void KeysFadeInTheSixMusicLayers()
    {
        // The six keys together start all six fades; each rises 0.2 per frame, so 10 frames give
        // -78 and 400 frames reach the top of the 0 to 0.2 range.
        Ss3.Play(1, 0, KeyCode.Z, KeyCode.X, KeyCode.C, KeyCode.V, KeyCode.B, KeyCode.N);
        Ss3.Play(9, 0);
        for (int layer = 1; layer <= 6; layer++)
        {
            Assert.Equal(-78, Volume(layer), 3);
        }
        Ss3.Play(391, 0);
        for (int layer = 1; layer <= 6; layer++)
        {
            Assert.InRange(Volume(layer), 0, 0.2f);
        }
    }

    [Fact]
    public void FadeInOfAnIndexOutsideOneToSixChangesNothing()
    {
        SorManagar sound = GameObject.Find("sound").GetComponent<SorManagar>();
        // Indices 0 and 7 leave every layer at -80 after 5 frames.
        sound.FadeIn(0);
        sound.FadeIn(7);
        Ss3.Play(5, 0);
        Assert.All(Enumerable.Range(1, 6), layer => Assert.Equal(-80, Volume(layer)));
    }

    [Fact]
    public void UIPanelsPopInOneAfterAnotherAndSpaceShrinksThem()
    {
        // Each panel may start growing only once the previous one has reached 0.95; waiting on
        // index 7 requires at least eight panels.
        var panels = GameObject.Find("UI").GetComponent<UIManager>().seque.Select(p => p.rectTransform).ToList();
        Until(() =>
        {
            for (int i = 1; i < panels.Count; i++)
            {
                Assert.True(panels[i].localScale.x == 0 || panels[i - 1].localScale.x >= 0.95f);
            }
            return panels[7].localScale.x >= 0.95f;
        });
        // The pop-in ends a frame later.
        Ss3.Play(1, 0);
        // Holding Space for 40 frames shrinks every panel to zero.
        Ss3.Play(40, 0, KeyCode.Space);
        Assert.All(panels, p => Assert.Equal(Vector3.zero, p.localScale));
    }

    [Fact]
    public void SatelliteTurnsAFifthOfADegreeAFrame()
    {
        Transform satellite = GameObject.Find("Satellite").transform;
        Ss3.Play(1, 0);
        Quaternion before = satellite.rotation;
        Ss3.Play(10, 0);
        Quaternion after = satellite.rotation;
        // The angle between the two rotations is 2·acos(|dot|); Min stops rounding above 1 from
        // making Acos return NaN. Ten frames at 0.2 degrees give 2 degrees.
        double dot = Math.Abs(before.x * after.x + before.y * after.y + before.z * after.z + before.w * after.w);
        Assert.Equal(2, 2 * Math.Acos(Math.Min(dot, 1)) * 180 / Math.PI, 2);
    }

    [Fact]
    public void BackgroundWavesGrowFadeAndGo()
    {
        // No wave exists for the first 55 frames; the first one spawns at BGWave's position.
        Ss3.Play(55, 0);
        Assert.Null(GameObject.FindGameObjectWithTag("Wave"));
        Until(() => GameObject.FindGameObjectWithTag("Wave") != null);
        GameObject ring = GameObject.FindGameObjectWithTag("Wave");
        Assert.Equal(Manager.BGWave.transform.position, ring.transform.position);
        Ss3.Play(1, 0);
        // One frame after spawning, a wave has scale 1.1 and alpha 1 - 1/30, and it is gone after
        // 30 to 32 frames.
        Assert.Equal(1.1f, Scale(ring), 4);
        Assert.Equal(1 - 1 / 30f, ring.GetComponent<Renderer>().material.color.a, 4);
        int frames = 1;
        for (; Present(ring) && frames < 100; frames++)
        {
            Ss3.Play(1, 0);
        }
        Assert.InRange(frames, 30, 32);
        Until(() => GameObject.FindGameObjectWithTag("Wave") != null);
        Ss3.Play(1, 0);
        // The next wave starts from the same alpha, so the fading of one wave does not carry over
        // to the next.
        Assert.Equal(1 - 1 / 30f, GameObject.FindGameObjectWithTag("Wave").GetComponent<Renderer>().material.color.a, 4);
    }
}
