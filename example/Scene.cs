// The scene "Bar" as the engine would load it from its scene file: its objects, prefabs and the values
// set in the inspector. Art and sound are blank placeholders: named sprites, materials and clips.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Scene
{
    // What the example and the tests reach in the scene last built.
    public static GameObject Player, FilledBubble, Map;
    public static GameObject[] Ingredients, Slots;
    public static Transform Resources;
    public static GameObject StartScreen, WinScreen;
    public static TMP_Text TeamOne, TeamTwo, Timer, StartText, WinText;
    public static ClientBehaviour Client;
    public static Image[] Order;
    public static Canvas OrderCanvas;

    public static void Bar()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        Map = Box("Map", new Vector3(0, -2, 0), new Vector3(20, 1, 20));
        Box("Wall", new Vector3(10.5f, 0, 0), new Vector3(1, 2, 22)).tag = "wall";
        Box("Wall", new Vector3(-10.5f, 0, 0), new Vector3(1, 2, 22)).tag = "wall";
        Box("Wall", new Vector3(0, 0, 10.5f), new Vector3(22, 2, 1)).tag = "wall";
        Box("Wall", new Vector3(0, 0, -10.5f), new Vector3(22, 2, 1)).tag = "wall";

        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        foreach (string clip in "shoot merge hit throwSound score scoreTeam2 noScore hitResource bubblePop startScreen duringGame endScreen".Split(' '))
            Set(soundManager, clip, new AudioClip(clip));
        Set(soundManager, "angryClientSounds", new[] { new AudioClip("angryClient1"), new AudioClip("angryClient2") });

        Ingredients = new[] { Resource<FishBehaviour>(ResourceType.Fish, 2), Resource<ShrimpBehaviour>(ResourceType.Shrimp, 2), Resource<SeaweedBehaviour>(ResourceType.Seaweed, 0) };
        ResourceManager resources = new GameObject("ResourceManager").AddComponent<ResourceManager>();
        Set(resources, "_resources", new[]
        {
            new Resource { ResourcePrefab = Ingredients[0], Rarity = 3 },
            new Resource { ResourcePrefab = Ingredients[1], Rarity = 2 },
            new Resource { ResourcePrefab = Ingredients[2], Rarity = 1 },
        });
        Set(resources, "_tickRate", 1f);
        Set(resources, "_mapObj", Map);
        Set(resources, "_parentTransform", Resources = new GameObject("Resources").transform);
        resources.maxItems = 6;

        FilledBubble = Box("FilledBubble", Vector3.zero, Vector3.one);
        FilledBubble.layer = 10;
        FilledBubble.AddComponent<Rigidbody>();
        FilledBubble.AddComponent<MeshRenderer>().material = new Material("bubble");
        FilledBubbleScript filled = FilledBubble.AddComponent<FilledBubbleScript>();
        filled.solo = Sprite(FilledBubble, "Solo");
        filled.duo = new[] { Sprite(FilledBubble, "Duo1"), Sprite(FilledBubble, "Duo2") };
        filled.tripple = new[] { Sprite(FilledBubble, "Tripple1"), Sprite(FilledBubble, "Tripple2"), Sprite(FilledBubble, "Tripple3") };
        filled.Speed = 1.5f;
        filled.filledBubblePrefab = FilledBubble;
        filled.possibleIngeredients = new List<GameObject>(Ingredients);
        Engine.Prefab(FilledBubble);

        GameObject bullet = Box("Bubble", Vector3.zero, Vector3.one * 0.5f);
        bullet.GetComponent<Collider>().isTrigger = true;
        bullet.AddComponent<Rigidbody>().isKinematic = true;
        Child(bullet, "Mesh", Vector3.zero).AddComponent<MeshRenderer>();
        BulletScript bulletScript = bullet.AddComponent<BulletScript>();
        bulletScript.bulletSpeed = 6;
        bulletScript.filledBubblePrefab = FilledBubble;
        Engine.Prefab(bullet);

        Player = Box("Player", new Vector3(-4.5f, 0, -5), Vector3.one);
        Player.layer = 6;
        Player.AddComponent<PlayerInput>();
        Player.AddComponent<Rigidbody>();
        PlayerInputScript input = Player.AddComponent<PlayerInputScript>();
        input.speed = 4;
        input.bubble = bullet;
        input.blueBubble = new Material("blue");
        input.redBubble = new Material("red");
        input.team1color = new Color32(0, 0, 255, 255);
        input.team2color = new Color32(255, 0, 0, 255);
        GameObject look = Child(Player, "Sprite", Vector3.zero);
        input.playerSprite = look.AddComponent<SpriteRenderer>();
        input.playerSprite.sprite = new Sprite("player");
        look.AddComponent<Animator>();
        GameObject wand = Child(Player, "Wand", Vector3.zero);
        input.rotatingTransform = wand.transform;
        input.bubbleSpawnLocation = Child(wand, "BubbleSpawn", new Vector3(0, 0, 1.2f));
        input.bubbleHoldLocation = Child(wand, "BubbleHold", new Vector3(0, 0, 1.5f)).transform;
        input.shootBubbleLocation = Child(wand, "ShootBubble", new Vector3(0, 0, 2)).transform;
        Engine.Prefab(Player);

        new GameObject("PlayerSpawner").AddComponent<PlayerSpawner>();

        GameObject client = Box("Client", new Vector3(0, 0, 13), new Vector3(2, 2, 2));
        client.GetComponent<Collider>().isTrigger = true;
        Sprite(client, "Sprite");
        Child(client, "Mesh", Vector3.zero).AddComponent<MeshRenderer>();
        GameObject canvas = Child(client, "Canvas", new Vector3(0, 2, 0));
        Order = new Image[3];
        for (int i = 0; i < Order.Length; i++)
        {
            Order[i] = Child(canvas, $"Image{i + 1}", Vector3.zero).AddComponent<Image>();
            Order[i].enabled = false;
        }
        Client = client.AddComponent<ClientBehaviour>();
        Set(Client, "_allIngredients", Ingredients.Clone());
        Set(Client, "_wantedIngredients", new List<GameObject>());
        Set(Client, "_startPos", Place("ClientStart", new Vector3(0, 0, 13)).transform);
        Set(Client, "_endPos", Place("ClientAtBar", new Vector3(0, 0, 8.5f)).transform);
        Set(Client, "_canvas", OrderCanvas = canvas.AddComponent<Canvas>());
        OrderCanvas.enabled = false;
        Set(Client, "_images", Order);
        Set(Client, "_basePointGiven", 10);
        Client.possibleClients = new[] { new Sprite("client1"), new Sprite("client2") };

        TeamManager team = new GameObject("TeamManager").AddComponent<TeamManager>();
        Set(team, "_teamOneText", TeamOne = new GameObject("TeamOneText").AddComponent<TMP_Text>());
        Set(team, "_teamTwoText", TeamTwo = new GameObject("TeamTwoText").AddComponent<TMP_Text>());
        Set(team, "_timerText", Timer = new GameObject("TimerText").AddComponent<TMP_Text>());
        Set(team, "_startScreen", StartScreen = new GameObject("StartScreen"));
        Set(team, "_startText", StartText = Child(StartScreen, "StartText", Vector3.zero).AddComponent<TMP_Text>());
        Set(team, "_winScreen", WinScreen = new GameObject("WinScreen"));
        Set(team, "_winText", WinText = Child(WinScreen, "WinText", Vector3.zero).AddComponent<TMP_Text>());
        Slots = new GameObject[4];
        for (int i = 0; i < Slots.Length; i++)
        {
            Slots[i] = Child(StartScreen, $"PlayerSlot{i + 1}", Vector3.zero);
            Slots[i].AddComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
            Slots[i].AddComponent<TMP_Text>().text = "";
        }
        Set(team, "_playerUiObjects", Slots);
    }

    /// <summary>
    /// Sets a serialized field by name, private ones and those of base classes included, as the
    /// engine's loader does.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, any) ?? type.GetField($"<{field}>k__BackingField", any);
            if (info == null) continue;
            info.SetValue(target, value);
            return;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    static GameObject Resource<T>(ResourceType type, float speed) where T : ResourceBehaviour
    {
        GameObject resource = Box(type.ToString(), Vector3.zero, Vector3.one);
        resource.tag = "resource";
        T behaviour = resource.AddComponent<T>();
        Sprite(resource, "Sprite").GetComponent<SpriteRenderer>().sprite = new Sprite(type.ToString());
        Set(behaviour, "rb", resource.GetComponent<Rigidbody>());
        Set(behaviour, "Speed", speed);
        Set(behaviour, "Ani", resource.GetComponent<Animator>());
        Set(behaviour, "resourceType", type);
        Set(behaviour, "prefab", resource);
        return Engine.Prefab(resource);
    }

    static GameObject Place(string name, Vector3 position)
    {
        GameObject place = new GameObject(name);
        place.transform.position = position;
        return place;
    }

    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject box = Place(name, position);
        box.AddComponent<Collider>().size = size;
        return box;
    }

    static GameObject Sprite(GameObject parent, string name)
    {
        GameObject sprite = Child(parent, name, Vector3.zero);
        sprite.AddComponent<SpriteRenderer>();
        return sprite;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }
}
