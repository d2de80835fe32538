/*
 * Checks one joined player's controls: the stick walks the player and turns the wand, a press
 * blows a bubble that leaves the wand after a delay and becomes a filled bubble on a resource or
 * ends at a wall, and touching a filled bubble catches it so that a press throws it.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void StickWalksThePlayerAtItsSpeedAndTurnsTheWand()
    {
        Play.Load();
        PlayerInputScript player = Play.Join();
        Play.Move(player, 1, 0);
        Engine.Run(1);
        // From the first player's start at x = -4.5, a full stick right for one second ends at
        // -0.5, so the walk speed is 4 units a second; z reads -5.
        Assert.Equal(-0.5f, player.transform.position.x, 3);
        Assert.Equal(-5f, player.transform.position.z, 3);
        // The wand faces along the stick, here +x.
        Assert.Equal(1f, player.rotatingTransform.forward.x, 3);
    }

    [Fact]
    public void StickInsideTheDeadZoneDoesNotMove()
    {
        Play.Load();
        PlayerInputScript player = Play.Join();
        // A stick of (0.2, 0.2), about 0.28 long, leaves the player at -4.5.
        Play.Move(player, 0.2f, 0.2f);
        Engine.Run(1);
        Assert.Equal(-4.5f, player.transform.position.x);
    }

    [Fact]
    public void BlownBubbleLeavesTheWandAfterTheBlowTowardsTheLastDirection()
    {
        Play.Load();
        PlayerInputScript player = Play.Join();
        // One frame of stick up and then release: the kept direction is +z, which the bullet later
        // flies along.
        Play.Move(player, 0, 1);
        Engine.Step();
        Play.Stop(player);
        Assert.Equal("[sound] shoot", Play.Output(() => Play.Shoot(player)).Trim());
        // The bullet appears between 1.06 s and 1.16 s after the press.
        Engine.Run(1.06f);
        Assert.Empty(Play.All<BulletScript>());
        Engine.Run(0.1f);
        BulletScript bullet = Assert.Single(Play.All<BulletScript>());
        Assert.Equal(1f, bullet.direction.z);
        // Its material is blue, as for this team 1 player.
        Assert.Equal("blue", bullet.GetComponentInChildren<Renderer>().material.name);
        // It starts more than one unit ahead of the player along z.
        Assert.True(bullet.transform.position.z > player.transform.position.z + 1);
    }

    [Fact]
    public void PressWhileABubbleIsOnItsWayIsIgnored()
    {
        Play.Load();
        PlayerInputScript player = Play.Join();
        Play.Shoot(player);
        Engine.Run(0.5f);
        // A second press half a second after the first makes no sound, and 1.2 s later, past the
        // first bullet's appearance, still only one bullet exists.
        Assert.Equal("", Play.Output(() => Play.Shoot(player)));
        Engine.Run(1.2f);
        Assert.Single(Play.All<BulletScript>());
    }

    [Fact]
    public void BulletTurnsAResourceIntoAFilledBubbleHoldingIt()
    {
        Play.Load();
        PlayerInputScript player = Play.Join();
        // The seaweed lies where the bullet from the first player's start meets it within 1.6 s.
        SeaweedBehaviour seaweed = Play.Resource<SeaweedBehaviour>(ResourceType.Seaweed, new Vector3(-2, -0.5f, -3.8f));
        Play.Shoot(player);
        string sounds = Play.Output(() => Engine.Run(1.6f));
        Assert.Contains("[sound] hitResource", sounds);
        // The hit removes both the resource and the bullet and leaves one filled bubble holding
        // the seaweed, its sprite on the solo image and its material blue.
        Assert.True(seaweed == null);
        Assert.Empty(Play.All<BulletScript>());
        FilledBubbleScript bubble = Assert.Single(Play.All<FilledBubbleScript>());
        Assert.Equal(new[] { ResourceType.Seaweed }, bubble.resourcesInBubble);
        Assert.Equal("Seaweed", bubble.solo.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("blue", bubble.GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void BulletEndsAtAWall()
    {
        Play.Load();
        PlayerInputScript player = Play.Join();
        Play.Shoot(player);
        // The bullet still flies after 2 s and is gone by 4 s, once it reaches a wall.
        Engine.Run(2);
        Assert.Single(Play.All<BulletScript>());
        Engine.Run(2);
        Assert.Empty(Play.All<BulletScript>());
    }

    [Fact]
    public void TouchCatchesABubbleThenMergesAnotherAndShootThrowsItForwards()
    {
        Play.Load();
        PlayerInputScript player = Play.Join();
        // The bubble is placed 0.8 ahead of the player's start at z = -5, close enough that one
        // frame catches it.
        FilledBubbleScript first = Play.Bubble(new Vector3(-4.5f, 0, -4.2f), 1, ResourceType.Fish);
        Engine.Step();
        Assert.Same(first.gameObject, player.currentlyHeldBubble);
        Assert.Equal("blue", first.GetComponent<Renderer>().material.name);
        Play.Move(player, 1, 0);
        Engine.Run(0.5f);
        // While held, the bubble sits exactly at bubbleHoldLocation as the player walks.
        Assert.True(first.transform.position == player.bubbleHoldLocation.position);

        // Unlike two loose bubbles, where the newer takes the older's ingredients, the held bubble
        // keeps its own and takes this one's, though this one has the later creationtime.
        FilledBubbleScript second = Play.Bubble(player.transform.position, 2, ResourceType.Shrimp);
        Assert.Contains("[sound] merge", Play.Output(Engine.Step));
        Assert.True(second == null);
        Assert.Equal(new[] { ResourceType.Fish, ResourceType.Shrimp }, first.resourcesInBubble);

        Play.Stop(player);
        // Throwing empties the hand and puts the player on layer 11; 0.6 s later it is back on
        // layer 6.
        Assert.Contains("[sound] throwSound", Play.Output(() => Play.Shoot(player)));
        Assert.Null(player.currentlyHeldBubble);
        Assert.Equal(11, player.gameObject.layer);
        float thrownFrom = first.transform.position.x;
        Engine.Run(0.6f);
        Assert.Equal(6, player.gameObject.layer);
        // The throw goes right, the way the earlier stick input turned the wand, moving the bubble
        // more than half a unit.
        Assert.True(first.transform.position.x > thrownFrom + 0.5f);
    }
}
