// The start: loads the scene "Bar" and does the engine's part. Gamepads join, move and shoot as typed
// commands, one a line; frames pass; after each command it prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

const string commands = "commands: join | move N X Y | stop N | shoot N | wait S | replay";
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Engine.Scenes["Bar"] = Scene.Bar;
SceneManager.LoadScene("Bar");
Engine.Step();
Show();
Console.WriteLine(commands);
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string command = words.FirstOrDefault();
    PlayerInputScript[] players = Object.FindObjectsByType<PlayerInputScript>(FindObjectsInactive.Include, FindObjectsSortMode.None);
    PlayerInputScript player = words.Length > 1 && int.TryParse(words[1], out int n) && n >= 1 && n <= players.Length ? players[n - 1] : null;
    if (command == "join" && players.Length < 4)
    {
        // As the engine's player input manager does when a gamepad joins.
        GameObject joined = Object.Instantiate(Scene.Player, Scene.Player.transform.position, Quaternion.identity);
        Object.FindAnyObjectByType<PlayerSpawner>().SpawnPlayer(joined.GetComponent<PlayerInput>());
    }
    else if (command == "move" && player != null && words.Length == 4 && float.TryParse(words[2], out float x) && float.TryParse(words[3], out float y))
        player.Move(new InputAction.CallbackContext(InputActionPhase.Performed, new Vector2(x, y)));
    else if (command == "stop" && player != null)
        player.Move(new InputAction.CallbackContext(InputActionPhase.Canceled, new Vector2(0, 0)));
    else if (command == "shoot" && player != null)
        player.Shoot(new InputAction.CallbackContext(InputActionPhase.Performed, 1f));
    else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds) && seconds >= 0)
        Engine.Run(seconds);
    else if (command == "replay" && Shown(Scene.WinText))
        Object.FindAnyObjectByType<TeamManager>().ReloadScene();
    else
    {
        Console.WriteLine(command == "join" ? "Four players are in already." : command == "replay" ? "The win screen is not shown." : commands);
        continue;
    }
    if (command != "wait") Engine.Step();
    Show();
}

// Only objects that are shown can be found.
static T[] OnScreen<T>() where T : Object => Object.FindObjectsByType<T>(FindObjectsInactive.Exclude, FindObjectsSortMode.None);

static bool Shown(TMP_Text text) => OnScreen<TMP_Text>().Contains(text);

static string Place(Vector3 v) => $"({v.x:0.0}, {v.z:0.0})";

static string Contents(GameObject bubble) => bubble == null ? "nothing" : string.Join(", ", bubble.GetComponent<FilledBubbleScript>().resourcesInBubble);

static void Show()
{
    Console.WriteLine($"{Scene.TeamOne.text} | {Scene.TeamTwo.text} | time {Scene.Timer.text}");
    if (Shown(Scene.StartText)) Console.WriteLine($"start screen: {Scene.StartText.text} | {string.Join(" | ", Scene.Slots.Select(s => s.GetComponent<TMP_Text>().text))}");
    if (Shown(Scene.WinText)) Console.WriteLine($"win screen: {Scene.WinText.text}");
    int number = 0;
    foreach (PlayerInputScript p in Object.FindObjectsByType<PlayerInputScript>(FindObjectsInactive.Include, FindObjectsSortMode.None))
    {
        Color c = p.playerSprite.color;
        Console.WriteLine($"player {++number}: team {p.TEAM}, colour ({c.r}, {c.g}, {c.b}), at {Place(p.transform.position)}, facing {Place(p.rotatingTransform.forward)}, holding {Contents(p.currentlyHeldBubble)}");
    }
    foreach (BulletScript shot in OnScreen<BulletScript>())
        Console.WriteLine($"blown bubble at {Place(shot.transform.position)}");
    foreach (FilledBubbleScript bubble in OnScreen<FilledBubbleScript>())
        Console.WriteLine($"filled bubble at {Place(bubble.transform.position)}: {Contents(bubble.gameObject)}");
    foreach (ResourceBehaviour resource in OnScreen<ResourceBehaviour>())
        Console.WriteLine($"{resource.resourceType} at {Place(resource.transform.position)}");
    string order = string.Join(", ", Scene.Order.Where(i => i.enabled).Select(i => i.sprite.name));
    Console.WriteLine($"client at {Place(Scene.Client.transform.position)}" + (Scene.OrderCanvas.enabled ? $", at the bar, wants {order}" : ""));
}
