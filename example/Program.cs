using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part: builds the scene, runs the frames and feeds the keys typed on standard
/// input, a line at a time.
/// </summary>
public static class Program
{
    //one frame at 60 frames per second
    const float frameTime = 1 / 60f;

    /// <summary>
    /// Registers the builder of scene 0 and loads it through the scene manager, so that R reloads it.
    /// </summary>
    public static void Load()
    {
        SceneManager.builders[0] = Build;
        SceneManager.LoadScene(0);

        //a frame of no time and no keys, at whose end the scene loads
        Engine.RunFrame(0);
    }

    static void Build()
    {
        GameObject player = new GameObject("PlayerController");
        player.transform.position = new Vector3(0, 0.5f, 0);
        PlayerMover mover = player.AddComponent<PlayerMover>();
        player.AddComponent<AudioSource>();
        new GameObject("PlayerCube").transform.parent = player.transform;
        GameObject landingSpeaker = new GameObject("LandingSpeaker");
        landingSpeaker.transform.parent = player.transform;
        landingSpeaker.AddComponent<AudioSource>();
        new GameObject("Instructions");

        GameObject camera = new GameObject("Camera");
        camera.transform.position = player.transform.position + new Vector3(-5, 5, -5);
        camera.AddComponent<CameraMover>();

        //the prefab is a blank object, handed to the serialized field as the scene's loading does
        GameObject square = new GameObject("Square");
        typeof(PlayerMover).GetField("squarePrefab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mover, square);
    }

    public static void Main()
    {
        Load();

        //the first frame starts the scripts
        Engine.RunFrame(0);
        Console.WriteLine(State());
        Console.WriteLine("cursor visible: " + Cursor.visible);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            //a number is how many frames to run, and the keys are held for the first one
            int frames = 60;
            List<KeyCode> keys = new List<KeyCode>();
            string unknown = null;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (int.TryParse(word, out int count))
                {
                    frames = count;
                }
                else if (Enum.TryParse(word, true, out KeyCode key) && Enum.IsDefined(key))
                {
                    keys.Add(key);
                }
                else
                {
                    unknown = word;
                }
            }
            if (unknown != null)
            {
                Console.WriteLine("no such key: " + unknown);
                continue;
            }

            AudioSource.played.Clear();
            bool running = true;
            for (int frame = 0; frame < frames && running; frame++)
            {
                running = Engine.RunFrame(frameTime, frame == 0 ? keys.ToArray() : new KeyCode[0]);
            }
            Console.WriteLine(State());
            if (!running)
            {
                return;
            }
        }
    }

    static string State()
    {
        Transform player = GameObject.Find("PlayerController").transform;
        Transform cube = player.Find("PlayerCube");
        Quaternion facing = player.rotation;
        Quaternion roll = cube.localRotation;
        GameObject[] squares = SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.name == "Square(Clone)").ToArray();
        string sounds = string.Join(", ", AudioSource.played.Select(p => p.source.gameObject.name + " " + Format(p.pitch)));

        return "player " + Format(player.position)
            + " facing " + Format(2 * MathF.Atan2(facing.y, facing.w) * 180 / MathF.PI)
            + " | cube (" + Format(roll.x, roll.y, roll.z, roll.w) + ") height " + Format(cube.localPosition.y)
            + " | scale y " + Format(player.localScale.y)
            + " | squares " + squares.Length + (squares.Length > 0 ? " last " + Format(squares.Last().transform.position) : "")
            + " | instructions " + (GameObject.Find("Instructions") != null ? "shown" : "hidden")
            + " | sounds " + (sounds == "" ? "none" : sounds)
            + " | camera " + Format(GameObject.Find("Camera").transform.position);
    }

    static string Format(Vector3 v) => "(" + Format(v.x, v.y, v.z) + ")";

    static string Format(params float[] values) => string.Join(", ", values.Select(f => f.ToString("0.00", CultureInfo.InvariantCulture)));
}
