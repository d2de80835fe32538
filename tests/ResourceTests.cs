/*
 * Checks the ResourceManager's spawning and the three resource kinds' movement: spawn count,
 * place, parent and cap, the weighted choice of kind, refusal to spawn onto another resource, the
 * error for a map with no collider, and how fish, shrimp and seaweed move.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ResourceTests
{
    static ResourceManager Manager() => Object.FindAnyObjectByType<ResourceManager>();

    [Fact]
    public void ResourcesSpawnOneATickInsideTheMapUpToTheCap()
    {
        Play.Load();
        Play.StartMatch();
        // At 2.5 s after the match starts three resources exist, one per spawn tick, all within
        // 8.5 of the centre along x and parented under Scene.Resources.
        Engine.Run(2.5f);
        ResourceBehaviour[] spawned = Play.All<ResourceBehaviour>();
        Assert.Equal(3, spawned.Length);
        Assert.All(spawned, r => Assert.InRange(r.transform.position.x, -8.5f, 8.5f));
        Assert.All(spawned, r => Assert.Same(Scene.Resources, r.transform.parent));
        // Ten more seconds fill Scene.Resources up to maxItems children.
        Engine.Run(10);
        Assert.Equal(Manager().maxItems, Scene.Resources.childCount);
    }

    [Fact]
    public void KindIsChosenByCumulativeRarity()
    {
        Play.Load();
        // Weights 1, 1 and 8 stack to thresholds 1, 2 and 10, so a roll picks the third prefab
        // about eight times in ten; Random.InitState(1) in Play.Load makes the rolls the same on
        // each run.
        Scene.Set(Manager(), "_resources", new[]
        {
            new Resource { ResourcePrefab = Scene.Ingredients[0], Rarity = 1 },
            new Resource { ResourcePrefab = Scene.Ingredients[1], Rarity = 1 },
            new Resource { ResourcePrefab = Scene.Ingredients[2], Rarity = 8 },
        });
        // The cap is raised to 100 and the manager switched on without a match, so neither limits
        // 40 s of spawning.
        Manager().maxItems = 100;
        Manager().enabled = true;
        Engine.Run(40);
        var counts = Play.All<ResourceBehaviour>().GroupBy(r => r.resourceType).ToDictionary(g => g.Key, g => g.Count());
        // All three kinds appear, and the weight-8 kind outnumbers the other two together.
        Assert.Equal(3, counts.Count);
        Assert.True(counts[ResourceType.Seaweed] > counts[ResourceType.Fish] + counts[ResourceType.Shrimp]);
    }

    [Fact]
    public void NoResourceSpawnsOnTopOfAnother()
    {
        Play.Load();
        SeaweedBehaviour cover = Play.Resource<SeaweedBehaviour>(ResourceType.Seaweed, new Vector3(0, -0.5f, 0));
        // Grown to 20 by 20, this seaweed covers every spawn spot, so in 3 s nothing else spawns
        // and its own child slot is the only one.
        cover.GetComponent<Collider>().size = new Vector3(20, 1, 20);
        cover.transform.parent = Scene.Resources;
        Manager().enabled = true;
        Engine.Run(3);
        Assert.Equal(1, Scene.Resources.childCount);
    }

    [Fact]
    public void MapWithoutAColliderLogsAnError()
    {
        Play.Load();
        Object.Destroy(Scene.Map.GetComponent<Collider>());
        // A frame passes after Destroy before the manager is switched on; the frame after that
        // logs the error and spawns nothing.
        Engine.Step();
        Manager().enabled = true;
        Assert.Contains("Error: Map (UnityEngine.GameObject) does not have a collider", Play.Output(Engine.Step));
        Assert.Equal(0, Scene.Resources.childCount);
    }

    [Fact]
    public void FishSwimsAtAConstantSpeedAndBounces()
    {
        Play.Load();
        FishBehaviour fish = Play.Resource<FishBehaviour>(ResourceType.Fish, new Vector3(8, -0.5f, 0));
        Engine.Step();
        // Set right after the first frame, the fish swims right from x = 8; a squared speed of 4
        // means speed 2.
        Scene.Set(fish, "_moveDirection", Vector3.right);
        Engine.Run(0.5f);
        Assert.Equal(4f, fish.GetComponent<Rigidbody>().linearVelocity.sqrMagnitude, 3);
        Engine.Run(1.5f);
        // By 2 s it has turned back left of 8.5 at the same speed, -2 along x.
        Assert.True(fish.transform.position.x < 8.5f);
        Assert.Equal(-2f, fish.GetComponent<Rigidbody>().linearVelocity.x, 3);
    }

    [Fact]
    public void ShrimpTurnsEveryFewSecondsAndStopsOnACollision()
    {
        Play.Load();
        ShrimpBehaviour shrimp = Play.Resource<ShrimpBehaviour>(ResourceType.Shrimp, new Vector3(0, -0.5f, 0));
        Engine.Run(0.1f);
        Rigidbody body = shrimp.GetComponent<Rigidbody>();
        Vector3 first = body.linearVelocity;
        // The velocity is unchanged from 0.1 s to 1.6 s and has changed by 2.1 s, so a turn falls
        // in that window.
        Engine.Run(1.5f);
        Assert.True(first == body.linearVelocity);
        Engine.Run(0.5f);
        Assert.True(first != body.linearVelocity);

        Scene.Set(shrimp, "_moveDirection", Vector3.right);
        // Sent right from x = 9.3, near the right-hand wall, the shrimp meets it within 0.2 s, and
        // afterwards it neither moves nor has velocity.
        shrimp.transform.position = new Vector3(9.3f, -0.5f, 0);
        Engine.Run(0.2f);
        Vector3 stopped = shrimp.transform.position;
        Engine.Run(0.5f);
        Assert.True(body.linearVelocity == Vector3.zero && shrimp.transform.position == stopped);
    }

    [Fact]
    public void SeaweedStays()
    {
        Play.Load();
        SeaweedBehaviour seaweed = Play.Resource<SeaweedBehaviour>(ResourceType.Seaweed, new Vector3(3, -0.5f, 3));
        Engine.Run(2);
        // Two seconds on, the seaweed is exactly where it was made.
        Assert.True(seaweed.transform.position == new Vector3(3, -0.5f, 3));
    }
}
