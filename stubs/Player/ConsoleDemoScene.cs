// Stand-in for the touch console's demo scene (a build of its own: `dotnet run --project stubs/Player -- ConsoleDemo`):
// the main camera, walls on three screen edges, ball spawners and the controller that registers spawn_balls and
// clear_balls. The demo's classes are internal to the game's assembly, so their serialized fields are set by name.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    public static void BuildConsoleDemoScene()
    {
        var camera = Obj("Main Camera", null, "MainCamera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 0f, -10f);

        foreach (var edge in new[] { "LEFT", "RIGHT", "BOTTOM" })
        {
            var wall = Obj("Wall " + edge);
            wall.AddComponent<BoxCollider2D>();
            var attach = wall.AddComponent(DemoType("AttachToScreenEdge"));
            SetField(attach, "_edge", Enum.Parse(attach.GetType().GetField("_edge", Hidden).FieldType, edge));
        }

        var ball = Engine.CreateAsset("Ball");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<CircleCollider2D>();
        ball.AddComponent(DemoType("DemoBall"));
        ball.SetActive(false);

        float[] fractions = { 0.25f, 0.5f, 0.75f };
        var spawners = Array.CreateInstance(DemoType("BallSpawner"), fractions.Length);
        for (int i = 0; i < fractions.Length; i++)
        {
            var spawner = Obj("BallSpawner" + (i + 1));
            spawner.transform.position = new Vector3(0f, 4f, 0f);
            var component = spawner.AddComponent(DemoType("BallSpawner"));
            SetField(component, "_xFraction", fractions[i]);
            spawners.SetValue(component, i);
        }

        var controller = Obj("BallGameController").AddComponent(DemoType("BallGameController"));
        SetField(controller, "_ballSpawners", spawners);
        SetField(controller, "_ballPrefab", ball);
    }

    const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

    static Type DemoType(string name)
    {
        return typeof(GameBalance).Assembly.GetType("Opencoding.Console.Demo." + name, true);
    }

    static void SetField(Component component, string field, object value)
    {
        component.GetType().GetField(field, Hidden).SetValue(component, value);
    }
}
