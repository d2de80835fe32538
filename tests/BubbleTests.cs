/*
 * Checks filled bubbles on their own: one shot towards a wall drifts out and comes back, two that
 * overlap merge into the one with the larger creationtime, and a merge that would pass three
 * ingredients pops into single-ingredient bubbles.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BubbleTests
{
    [Fact]
    public void FilledBubbleDriftsAndBouncesOffAWall()
    {
        Play.Load();
        FilledBubbleScript bubble = Play.Bubble(new Vector3(8, 0, 0), 1, ResourceType.Fish);
        // One frame passes before the shot, so the bubble is not shot on the frame it was made.
        Engine.Step();
        bubble.ShootInDirection(Vector3.right, 0);
        Engine.Run(0.5f);
        // From x = 8, half a second of drift ends between 8.7 and 8.8, so the bubble has moved
        // right but not yet come back.
        Assert.InRange(bubble.transform.position.x, 8.7f, 8.8f);
        Engine.Run(2);
        // Two seconds later it is left of 7.5, behind where it started, which it can only reach by
        // turning at the wall on the right.
        Assert.True(bubble.transform.position.x < 7.5f);
    }

    [Fact]
    public void NewerOfTwoMeetingBubblesTakesTheOldersIngredients()
    {
        Play.Load();
        FilledBubbleScript older = Play.Bubble(new Vector3(0, 0, 0), 1, ResourceType.Fish);
        // Half a unit apart, the two overlap on the first frame; creationtime 2 against 1 makes
        // this one the newer.
        FilledBubbleScript newer = Play.Bubble(new Vector3(0.5f, 0, 0), 2, ResourceType.Shrimp);
        Assert.Contains("[sound] merge", Play.Output(Engine.Step));
        Assert.True(older == null);
        // The newer bubble keeps its own ingredient first and appends the older one's.
        Assert.Equal(new[] { ResourceType.Shrimp, ResourceType.Fish }, newer.resourcesInBubble);
        // With two ingredients the scale is 1.5; with three in the next test it is 2 and with one
        // it is 1, so each ingredient past the first adds 0.5.
        Assert.Equal(1.5f, newer.transform.localScale.x);
        // Both ingredients show on the duo sprites, named after their kinds, while the
        // single-ingredient sprite is hidden.
        Assert.Equal(new[] { "Shrimp", "Fish" }, newer.duo.Select(d => d.GetComponent<SpriteRenderer>().sprite.name));
        Assert.True(newer.duo.All(d => d.GetComponent<SpriteRenderer>().enabled));
        Assert.False(newer.solo.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void FourthIngredientSplitsIntoSingleBubblesProtectedForASecond()
    {
        Play.Load();
        Play.Bubble(new Vector3(0, 0, 0), 1, ResourceType.Fish, ResourceType.Seaweed);
        // Merging these two would give five ingredients, more than the three this one already
        // holds.
        FilledBubbleScript full = Play.Bubble(new Vector3(0.5f, 0, 0), 2, ResourceType.Fish, ResourceType.Shrimp, ResourceType.Seaweed);
        Assert.Equal(2f, full.transform.localScale.x);
        Assert.Contains("[sound] bubblePop", Play.Output(Engine.Step));
        Assert.True(full == null);
        FilledBubbleScript[] split = Play.All<FilledBubbleScript>();
        // The split bubbles come out in the merged order: the newer's three, then the older's two.
        Assert.Equal(new[] { ResourceType.Fish, ResourceType.Shrimp, ResourceType.Seaweed, ResourceType.Fish, ResourceType.Seaweed }, split.Select(b => b.resourcesInBubble.Single()));
        // Layer 11 marks the split bubbles at first; 1.1 s later they are on layer 10.
        Assert.All(split, b => Assert.Equal(11, b.gameObject.layer));
        Assert.All(split, b => Assert.Equal(1f, b.transform.localScale.x));
        Engine.Run(1.1f);
        Assert.All(split, b => Assert.Equal(10, b.gameObject.layer));
    }
}
