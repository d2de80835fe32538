using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Base class for the resources on the map that the players can catch in a bubble.
/// </summary>
[RequireComponent(typeof(Animator), typeof(Rigidbody))]
public abstract class ResourceBehaviour : MonoBehaviour
{

    [Header("Movement variables")]
    [Tooltip("The rigidbody of the resource")]
    [SerializeField] protected Rigidbody rb;
    [Tooltip("The speed at which the resource moves.")]
    [SerializeField] protected float Speed;

    [Header("Animation data")]
    [SerializeField] protected Animator Ani;
    [SerializeField] protected AnimationClip AniClip;

    /// <summary>
    /// Set per prefab; FilledBubbleScript looks up its sprite by this type.
    /// </summary>
    [field: Tooltip("The type of resource the object is.")]
    [field: SerializeField]
    public ResourceType resourceType { get; protected set; }

    [field: Tooltip("The prefab of the resource")]
    [field: SerializeField] public GameObject prefab { get; protected set; }

    /// <summary>
    /// Each resource type supplies its own movement.
    /// </summary>
    protected abstract void Movement();
}
