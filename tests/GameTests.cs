using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test loads the scene with the start's own method and runs frames through the engine's
/// frame loop. The engine's state is shared, so these run one at a time in this one class.
/// </summary>
public class GameTests
{
    const float frameTime = 1 / 60f;

    //each arrow key with its step, its facing about y and the base pitch of its step sound
    static readonly (KeyCode key, Vector3 step, float facing, float pitch)[] directions =
    {
        (KeyCode.LeftArrow, -Vector3.right, -90, 1.1f),
        (KeyCode.RightArrow, Vector3.right, 90, 1.0f),
        (KeyCode.UpArrow, Vector3.forward, 0, 1.2f),
        (KeyCode.DownArrow, -Vector3.forward, 180, 0.9f)
    };

    static Transform Player => GameObject.Find("PlayerController").transform;
    static Transform Cube => Player.Find("PlayerCube");
    static GameObject[] Squares => SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.name == "Square(Clone)").ToArray();

    public GameTests()
    {
        Program.Load();
        AudioSource.played.Clear();
    }

    //runs frames with the keys held for the first one, as the start does for a line
    static void Run(int frames, params KeyCode[] keys)
    {
        Engine.RunFrame(frameTime, keys);
        for (int frame = 1; frame < frames; frame++)
        {
            Engine.RunFrame(frameTime);
        }
    }

    //runs frames until a sound plays, the landing's after a jump
    static void RunUntilLanded()
    {
        for (int frame = 0; AudioSource.played.Count == 0; frame++)
        {
            Assert.True(frame < 20, "the cube did not land");
            Run(1);
        }
    }

    //jumps at the given frame time and returns the cube's highest point, once it is back to rest
    static float JumpPeak(float deltaTime)
    {
        float peak = 0;
        Engine.RunFrame(deltaTime, KeyCode.Space);
        for (int frame = 0; frame * deltaTime < 1; frame++)
        {
            Engine.RunFrame(deltaTime);
            peak = Math.Max(peak, Cube.localPosition.y);
        }
        return peak;
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    [Fact]
    public void EachArrowRollsOneCellThatWayFacingIt()
    {
        Vector3 expected = Player.position;
        Quaternion roll = Quaternion.identity;
        foreach ((KeyCode key, Vector3 step, float facing, float _) in directions)
        {
            //a roll takes 30 frames, then the cube is idle for the next key
            Run(40, key);
            expected = expected + step;
            roll = roll * Quaternion.Euler(new Vector3(90, 0, 0));
            AssertNear(expected, Player.position);
            Assert.True(Player.rotation == Quaternion.Euler(new Vector3(0, facing, 0)), key + " facing");
            Assert.True(Cube.localRotation == roll, key + " roll");
        }
    }

    [Fact]
    public void EachStepLeavesASquareOnTheCellItLeftAndSoundsItsPitch()
    {
        AudioSource stepSound = Player.gameObject.GetComponent<AudioSource>();
        Assert.NotNull(GameObject.Find("Instructions"));
        foreach ((KeyCode key, Vector3 step, float facing, float pitch) in directions)
        {
            Vector3 cell = Player.position;
            AudioSource.played.Clear();
            Run(40, key);
            Assert.Null(GameObject.Find("Instructions"));
            AssertNear(new Vector3(cell.x, 0.05f, cell.z), Squares.Last().transform.position);
            (AudioSource source, float playedPitch) = Assert.Single(AudioSource.played);
            Assert.Same(stepSound, source);
            Assert.InRange(playedPitch, pitch - 0.025f, pitch + 0.025f);
        }
        Assert.Equal(4, Squares.Length);
    }

    [Fact]
    public void SpaceJumpsTheCubeAndItLandsWithAThudAndASquash()
    {
        Vector3 start = Player.position;
        AudioSource landingSound = Player.Find("LandingSpeaker").gameObject.GetComponent<AudioSource>();
        Run(6, KeyCode.Space);
        Assert.True(Cube.localPosition.y > 0.5f);
        AssertNear(start, Player.position);

        RunUntilLanded();
        Assert.Same(landingSound, Assert.Single(AudioSource.played).source);
        Assert.Equal(0, Cube.localPosition.y);
        Run(1);
        float scale = Player.localScale.y;
        Assert.True(scale < 1);
        //lowered by half the lost height, so the bottom stays on the ground
        AssertNear(start - new Vector3(0, (1 - scale) / 2, 0), Player.position);

        Run(20);
        Assert.Equal(1, Player.localScale.y);
        AssertNear(start, Player.position);
        Assert.Empty(Squares);
    }

    [Fact]
    public void TheJumpIsAsHighAtAHigherFrameRate()
    {
        float peak = JumpPeak(frameTime);
        Assert.InRange(peak, 1, 2);
        Assert.InRange(JumpPeak(frameTime / 4), peak - 0.25f, peak);
    }

    [Fact]
    public void NoStepOrJumpStartsWhileARollAJumpOrASquashIsUnderWay()
    {
        Vector3 start = Player.position;
        Run(10, KeyCode.LeftArrow);
        Run(30, KeyCode.UpArrow, KeyCode.Space);
        Vector3 rolled = start - Vector3.right;
        AssertNear(rolled, Player.position);
        Assert.Equal(0, Cube.localPosition.y);

        Run(5, KeyCode.Space);
        Run(1, KeyCode.RightArrow);
        AudioSource.played.Clear();
        RunUntilLanded();
        //the squash is under way in the next frame
        Run(30, KeyCode.DownArrow, KeyCode.Space);
        AssertNear(rolled, Player.position);
        Assert.Equal(1, Player.localScale.y);
        Assert.Equal(0, Cube.localPosition.y);
        Assert.Single(Squares);
        Assert.Single(AudioSource.played);
    }

    [Fact]
    public void RReloadsTheSceneAsItStarted()
    {
        Vector3 start = Player.position;
        Run(40, KeyCode.LeftArrow);
        Run(1, KeyCode.R);
        AssertNear(start, Player.position);
        Assert.Empty(Squares);
        Assert.NotNull(GameObject.Find("Instructions"));
    }

    [Fact]
    public void EscapeStopsThePlayer()
    {
        Assert.True(Engine.RunFrame(frameTime));
        Assert.False(Engine.RunFrame(frameTime, KeyCode.Escape));
    }

    [Fact]
    public void TheCameraEasesAfterThePlayer()
    {
        Transform camera = GameObject.Find("Camera").transform;
        Vector3 offset = new Vector3(-5, 5, -5);
        //halfway through a roll, the camera lags behind the player
        Run(16, KeyCode.LeftArrow);
        Vector3 before = camera.position;
        Run(1);
        //one frame closes 10 x deltaTime of the gap
        AssertNear(before + 10 * frameTime * (Player.position + offset - before), camera.position);
        Run(200);
        AssertNear(Player.position + offset, camera.position);
    }

    [Fact]
    public void StartHidesTheCursor()
    {
        Cursor.visible = true;
        Run(1);
        Assert.False(Cursor.visible);
    }
}
