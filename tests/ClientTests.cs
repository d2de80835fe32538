/*
 * Checks deliveries to the client at the bar: each test starts a four-player match, lets the
 * client walk in, hands the first player a bubble and moves that player next to the client, then
 * reads the sound, the team score text, the held bubble and the order images.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ClientTests
{
    // The match runs and the first client has walked to the bar.
    static PlayerInputScript AtTheBar()
    {
        Play.Load();
        PlayerInputScript player = Play.StartMatch()[0];
        // At 4.6 s after the countdown the first client has reached the bar; the last test shows
        // that at 4 s it has not.
        Engine.Run(4.6f);
        return player;
    }

    /// <summary>
    /// The order is the enabled images of Scene.Order, each read back by parsing its sprite name as
    /// a ResourceType, so sprite names must match the enum's names.
    /// </summary>
    static ResourceType[] Order() => Scene.Order.Where(i => i.enabled).Select(i => Enum.Parse<ResourceType>(i.sprite.name)).ToArray();

    // The player catches a bubble holding these, then steps up to the client.
    static string Deliver(PlayerInputScript player, params ResourceType[] contents)
    {
        // The bubble is made on the player so the next frame puts it in the player's hand; with no
        // contents the player stays empty-handed.
        if (contents.Length > 0) Play.Bubble(player.transform.position, 1, contents);
        Engine.Step();
        // Setting the position directly puts the player next to the client; the frame after is
        // when the delivery happens, and its output is returned.
        player.transform.position = new Vector3(0, 0, 8);
        return Play.Output(Engine.Step);
    }

    [Fact]
    public void RightBubbleScoresForTheTeamAndTheNextClientComes()
    {
        PlayerInputScript player = AtTheBar();
        Assert.True(Scene.OrderCanvas.enabled);
        ResourceType[] order = Order();
        Assert.InRange(order.Length, 1, 3);
        // The contents are given in reverse, so a delivery matches regardless of ingredient order.
        Assert.Contains("[sound] score", Deliver(player, order.Reverse().ToArray()));
        Engine.Step();
        Assert.Equal("Team 1: 10", Scene.TeamOne.text);
        Assert.Null(player.currentlyHeldBubble);
        Assert.False(Scene.OrderCanvas.enabled);
        Assert.Empty(Order());
        Engine.Run(5);
        // Five seconds after scoring, the served client has walked away past z = 12, and five more
        // bring a new one with a fresh order.
        Assert.True(Scene.Client.transform.position.z > 12);
        Engine.Run(5);
        Assert.True(Scene.OrderCanvas.enabled);
        Assert.NotEmpty(Order());
    }

    [Fact]
    public void WrongBubbleCostsTheTeamAndAngersTheClient()
    {
        PlayerInputScript player = AtTheBar();
        ResourceType[] order = Order();
        // Dropping the first item of a longer order, or swapping a single item for another kind,
        // always gives contents unlike the order.
        ResourceType[] wrong = order.Length > 1 ? order.Skip(1).ToArray() : new[] { order[0] == ResourceType.Fish ? ResourceType.Shrimp : ResourceType.Fish };
        Assert.Contains("[sound] angryClient", Deliver(player, wrong));
        Engine.Step();
        Assert.Equal("Team 1: -10", Scene.TeamOne.text);
        Assert.Null(player.currentlyHeldBubble);
        // A wrong bubble is used up as well, and the client keeps the same order.
        Assert.Empty(Play.All<FilledBubbleScript>());
        Assert.Equal(order, Order());
    }

    [Fact]
    public void EmptyHandsOrAClientStillWalkingDoNothing()
    {
        PlayerInputScript player = AtTheBar();
        Deliver(player);
        Engine.Step();
        Assert.Equal("Team 1: 0", Scene.TeamOne.text);

        Play.Load();
        player = Play.StartMatch()[0];
        // Four seconds after the countdown the client is still walking, so the bubble stays in
        // hand and no points change.
        Engine.Run(4);
        Deliver(player, ResourceType.Fish);
        Engine.Step();
        Assert.Equal("Team 1: 0", Scene.TeamOne.text);
        Assert.NotNull(player.currentlyHeldBubble);
    }
}
