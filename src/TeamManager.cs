/*
 * Runs the match lifecycle: a lobby phase that marks each found PlayerInputScript's UI slot ready
 * and counts down once enough are present, a timed match phase, and an end phase showing the
 * winner. Awake disables the ResourceManager and every ClientBehaviour found, and Update
 * re-enables them when the countdown reaches zero. Points arrive through GivePoints, and Update
 * redraws score and timer text each frame until the game ends. ReloadScene restarts by reloading
 * the active scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class TeamManager : MonoBehaviour
{
    [SerializeField]
    private int _pointsTeam1;
    [SerializeField]
    private int _pointsTeam2;
    private SoundManager _soundManager;

    [Header("UI")]
    [SerializeField]
    private TMP_Text _teamOneText;
    [SerializeField]
    private TMP_Text _teamTwoText;
    [SerializeField]
    private TMP_Text _timerText;
    [SerializeField]
    private GameObject _winScreen;
    [SerializeField]
    private TMP_Text _winText;
    [SerializeField]
    private GameObject _startScreen;
    [SerializeField]
    private TMP_Text _startText;
    [SerializeField]
    private GameObject[] _playerUiObjects;
    private bool _gameEnded;
    private bool _gameStarted;

    private ResourceManager _resourceManager;

    //The needed amount of players
    [SerializeField]
    private int _playersRequired = 4;
    [SerializeField]
    //The  timer will be 11 minutes
    private float _timer = 600 + 60;
    //Set the time until the game starts
    private float startTimer = 5f;
    private List<ClientBehaviour> _clients = new List<ClientBehaviour>();
    public void Awake()
    {
        _soundManager = FindAnyObjectByType<SoundManager>();
        _resourceManager = FindFirstObjectByType<ResourceManager>();
        _resourceManager.enabled = false;
        // Inactive clients are included so they are also held disabled until the match starts.
        _clients = FindObjectsByType<ClientBehaviour>(FindObjectsInactive.Include, FindObjectsSortMode.None).ToList();
        _clients.ForEach(a => a.enabled = false);
    }
    public void Start()
    {
        _startText.text = "";
        _winScreen.SetActive(false);
        _soundManager.SwitchBackgroundMusic(0);      
    }
    public void Update()
    {
        if (_gameEnded)
        {
            return;
        }

        _teamOneText.text = $"Team 1: {_pointsTeam1}";
        _teamTwoText.text = $"Team 2: {_pointsTeam2}";
        _timerText.text = GetTimeString();

        if (!_gameStarted)
        {
            // Searched every frame in the lobby; the count drives both the ready slots and the
            // start check.
            List<PlayerInputScript> players = FindObjectsByType<PlayerInputScript>(FindObjectsInactive.Include, FindObjectsSortMode.None).ToList();
            int count = players.Count;
            for (int i = 0; i < count; i++)
            {
                _playerUiObjects[i].GetComponentInChildren<Image>().color = Color.white;
                _playerUiObjects[i].GetComponentInChildren<TMP_Text>().text = $"Player {i + 1} is ready!";

            }

            // If the count drops below the requirement, the countdown pauses rather than
            // resetting.
            if (count < _playersRequired) return;
            startTimer -= Time.deltaTime;

            _startText.text = startTimer.ToString("F1");
            // With startTimer at 5, the match begins after about five seconds with enough players.
            if (startTimer > 0) return;

            // The search included inactive players, so this makes sure all of them are active for
            // the match.
            players.ForEach(a => a.gameObject.SetActive(true));
            _clients.ForEach(a => a.enabled = true);
            _resourceManager.enabled = true;
            _startScreen.SetActive(false);
            _soundManager.SwitchBackgroundMusic(1);
            _gameStarted = true;
        }

        // On the frame the match starts, control falls through to here and the match timer begins
        // ticking.
        if(_timer > 0)
        {
            _timer -= Time.deltaTime;
            return;
        }

        // Reached only once _timer is at or below zero; setting _gameEnded afterwards freezes all
        // further updates, including the UI text.
        if(_pointsTeam1 > _pointsTeam2) _winText.text = "Team 1 won!";
        else if(_pointsTeam1 < _pointsTeam2) _winText.text = "Team 2 won!";
        else _winText.text = "Tie!";
        _winScreen.SetActive(true);
        _soundManager.SwitchBackgroundMusic(2);
        _gameEnded = true;
    }

    public void GivePoints(int team, int amount)
    {
        Debug.Log(team);
        // Any team number other than 1 or 2 is only logged and gets no points.
        if(team == 1)
        {
            SoundManager.Instance.PlayScoreSound();
            _pointsTeam1 += amount;
        }
        else if (team == 2)
        {
            SoundManager.Instance.PlayScore2Sound();
            _pointsTeam2 += amount;

        }
    }
    string GetTimeString()
    {
        string text;

        float seconds = _timer;

        // For example, 8.37 shows "8.4" and 42.6 shows "43"; exactly 60 falls to the last branch
        // and shows "60.0".
        if (seconds < 60)
        {
            if (seconds <= 10)
                text = seconds.ToString("F1");
            else
                text = seconds.ToString("F0");
        }
        else if (seconds > 60)
        {
            // Rounded to whole seconds first. For 125.4 seconds this gives "2 : 5", with no zero padding on the seconds.
            seconds = Mathf.Round(seconds);
            text = $"{Mathf.Floor(seconds / 60)} : {(seconds - Mathf.Floor(seconds / 60) * 60).ToString("F0")}";
        }
        else
            text = seconds.ToString("F1");


        return text;
    }

    public void ReloadScene()
    {
        // Reloading restores every field to its serialized value, returning to the lobby phase.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
