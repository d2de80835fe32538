using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scene as the example does: gamepads join, move and shoot, frames pass.
/// </summary>
static class Play
{
    public static void Load()
    {
        UnityEngine.Random.InitState(1);
        Engine.Scenes["Bar"] = Scene.Bar;
        SceneManager.LoadScene("Bar");
        Engine.Step();
    }

    public static PlayerInputScript Join()
    {
        GameObject joined = Object.Instantiate(Scene.Player, Scene.Player.transform.position, Quaternion.identity);
        Object.FindAnyObjectByType<PlayerSpawner>().SpawnPlayer(joined.GetComponent<PlayerInput>());
        Engine.Step();
        return joined.GetComponent<PlayerInputScript>();
    }

    // Four players join and the countdown runs out.
    public static PlayerInputScript[] StartMatch()
    {
        PlayerInputScript[] players = Enumerable.Range(0, 4).Select(_ => Join()).ToArray();
        Engine.Run(5);
        return players;
    }

    public static void Move(PlayerInputScript player, float x, float y) => player.Move(new InputAction.CallbackContext(InputActionPhase.Performed, new Vector2(x, y)));

    public static void Stop(PlayerInputScript player) => player.Move(new InputAction.CallbackContext(InputActionPhase.Canceled, new Vector2(0, 0)));

    public static void Shoot(PlayerInputScript player) => player.Shoot(new InputAction.CallbackContext(InputActionPhase.Performed, 1f));

    // A filled bubble made as a bullet makes one.
    public static FilledBubbleScript Bubble(Vector3 at, float creationtime, params ResourceType[] contents)
    {
        FilledBubbleScript bubble = Object.Instantiate(Scene.FilledBubble, at, Quaternion.identity).GetComponent<FilledBubbleScript>();
        foreach (ResourceType content in contents) bubble.addIngeredient(content);
        bubble.creationtime = creationtime;
        return bubble;
    }

    public static T Resource<T>(ResourceType type, Vector3 at) => Object.Instantiate(Scene.Ingredients[(int)type], at, Quaternion.identity).GetComponent<T>();

    public static T[] All<T>() where T : Object => Object.FindObjectsByType<T>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);

    // What the game writes on the console (its sounds among it) while it acts.
    public static string Output(Action act)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { act(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
