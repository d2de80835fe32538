/*
 * Global sound player: the first instance becomes Instance and plays effect clips as one-shots on
 * its AudioSource, while background music is set as that same source's own clip.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager Instance;
    private AudioSource audioSource;
    [SerializeField] private AudioClip shoot;
    [SerializeField] private AudioClip merge;
    [SerializeField] private AudioClip hit;
    [SerializeField] private AudioClip throwSound;
    [SerializeField] private AudioClip score;
    [SerializeField] private AudioClip scoreTeam2;
    [SerializeField] private AudioClip noScore;
    [SerializeField] private AudioClip hitResource;
    [SerializeField] private AudioClip bubblePop;
    [SerializeField] private AudioClip startScreen;
    [SerializeField] private AudioClip duringGame;
    [SerializeField] private AudioClip endScreen;

    [SerializeField] private AudioClip[] angryClientSounds;

   
    void Awake() {
        // A later duplicate removes only this component, leaving its GameObject in place.
        if (Instance != null && Instance != this) {
            Destroy(this);
        } else {
            Instance = this;
            this.audioSource = this.GetComponent<AudioSource>();
        }
    }

    public void PlayMergeSound() {
        audioSource.PlayOneShot(merge);
    }

    public void PlayShootSound() {
        // Shooting plays at a quarter of full volume.
        audioSource.PlayOneShot(shoot, 0.25f);
    }

    public void PlayThrowSound() {
        audioSource.PlayOneShot(throwSound);
    }

    public void PlayScoreSound() {
        audioSource.PlayOneShot(score);
    }

    public void PlayScore2Sound() {
        audioSource.PlayOneShot(scoreTeam2);
    }

    public void PlayHitResourceSound() {
        audioSource.PlayOneShot(hitResource);
    }

    public void PlayBubblePopSound() {
        audioSource.PlayOneShot(bubblePop);
    }
    public void PlayAngryClientSound()
    {
        // Picks one clip at random; the array needs at least one entry, or the indexing fails.
        this.audioSource.PlayOneShot(this.angryClientSounds[UnityEngine.Random.Range(0, this.angryClientSounds.Length)]);
    }

    /// <summary>
    /// 0 is the start screen, 1 in-game and 2 the end screen; any other value falls back to the
    /// in-game track. Stopping first makes the chosen track restart from its beginning.
    /// </summary>
    public void SwitchBackgroundMusic(int i)
    {
        audioSource.Stop();
        switch (i)
        { case 0: audioSource.clip = startScreen; audioSource.Play(); break;
            case 1: audioSource.clip = duringGame; audioSource.Play(); break;
            case 2: audioSource.clip = endScreen; audioSource.Play(); break;
            default: audioSource.clip = duringGame; audioSource.Play(); break;
        }
    }
}
