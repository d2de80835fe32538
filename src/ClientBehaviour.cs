/*
 * Runs one customer at a time: it draws a random order, walks from the start point to the end
 * point, and only then shows the order and accepts deliveries. A delivered bubble earns or loses
 * points for the deliverer's team through the team manager and is consumed either way. After a
 * match the client walks back, and the end of that walk tells Update to start the next order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ClientBehaviour : MonoBehaviour
{
    /// <summary>
    /// Pool the orders draw from; entries must be the same prefab objects that bubbles store as
    /// ingredients, because delivery compares references, not names.
    /// </summary>
    [SerializeField] private GameObject[] _allIngredients;
    [SerializeField] private List<GameObject> _wantedIngredients;

    [SerializeField] private Transform _endPos;
    [SerializeField] private Transform _startPos;
    
    [SerializeField] private Canvas _canvas;
    /// <summary>
    /// Order icons are filled by index, so at least three are needed for the largest order.
    /// </summary>
    [SerializeField] private Image[] _images;

    [SerializeField] private bool _isAtCounter;
    [SerializeField] private int _basePointGiven = 10;

    /// <summary>
    /// Starts true so the first Update launches a client; LeaveBar sets it true again to queue the
    /// next one.
    /// </summary>
    public bool HasBeenReset { get; private set; } = true;

    private TeamManager _manager;

    public Sprite[] possibleClients;

    public void Start()
    {
        _manager = FindAnyObjectByType<TeamManager>();
        transform.position = _startPos.position;
        _canvas.worldCamera = Camera.main;
        _canvas.enabled = false;
    }
    public void Update()
    {
        if (!HasBeenReset) { return; }
        StartClient();
        HasBeenReset = false;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!_isAtCounter) { return; }
        Debug.Log(other.gameObject.name);
        if (other.gameObject.TryGetComponent<PlayerInputScript>(out PlayerInputScript playerInputScript))
        {
            if (playerInputScript.currentlyHeldBubble == null) return;
            FilledBubbleScript currentBubbleScript = playerInputScript.currentlyHeldBubble.GetComponent<FilledBubbleScript>();
            // Both lists are sorted by name so the check below can go index by index: an order of
            // A, B matches a bubble holding B, A.
            currentBubbleScript.ingeredients = currentBubbleScript.ingeredients.OrderBy(a => a.name).ToList();
            bool areContentsTheSame = false;
            // An empty bubble never enters the loop, so it counts as a mismatch; a difference in
            // count fails on the first pass.
            for (int i = 0; i < currentBubbleScript.ingeredients.Count; i++)
            {
                if (currentBubbleScript.ingeredients.Count != _wantedIngredients.Count)
                {
                    areContentsTheSame = false;
                    break;
                }
                if (currentBubbleScript.ingeredients[i] != _wantedIngredients[i])
                {
                    areContentsTheSame = false;
                    break;
                }
                areContentsTheSame = true;
            }

            if (areContentsTheSame)
            {
                _manager.GivePoints(playerInputScript.TEAM, _basePointGiven);
                _isAtCounter = false;
                // HasBeenReset becomes true only when the walk back ends, so the next client
                // cannot start while this one is still leaving.
                StartCoroutine(LeaveBar((bool returnValue) => { HasBeenReset = returnValue; }));
                Destroy(playerInputScript.currentlyHeldBubble);
                playerInputScript.currentlyHeldBubble = null;


            } else
            {
                _manager.GivePoints(playerInputScript.TEAM, -_basePointGiven);
                SoundManager.Instance.PlayAngryClientSound();
                Destroy(playerInputScript.currentlyHeldBubble);
                playerInputScript.currentlyHeldBubble = null;
            }

        }
    }

    public void StartClient()
    {
        GenerateOrder();
        GetComponentInChildren<SpriteRenderer>().sprite = possibleClients[UnityEngine.Random.Range(0, possibleClients.Length)];
        GetComponentInChildren<MeshRenderer>().enabled = true;
        StartCoroutine(MoveToBar((bool returnValue) => { _isAtCounter = returnValue; }));
    }

    private IEnumerator MoveToBar(Action<bool> callBack = null)
    {
        // MoveTowards lands exactly on the target, so this equality test does end the loop; speed
        // is one unit per second.
        while( _endPos.position != transform.position)
        {
            transform.position = Vector3.MoveTowards(transform.position, _endPos.position, 1 * Time.deltaTime);  
            yield return null;  
        }
        _canvas.enabled = true;
        callBack?.Invoke(true);
    }


    public IEnumerator LeaveBar( Action<bool> callBack = null)
    {

        // The order is cleared before walking away, so the canvas and icons vanish at once and the
        // next GenerateOrder starts from an empty list.
        ClearOrder();
        while (_startPos.position != transform.position)
        {
            transform.position = Vector3.MoveTowards(transform.position, _startPos.position, 1 * Time.deltaTime);
            yield return null;
        }
        gameObject.GetComponentInChildren<MeshRenderer>().enabled = false;
        callBack?.Invoke(true);
    }

    private void GenerateOrder()
    {
        // Integer Range excludes the upper bound, giving one to three ingredients; the same
        // ingredient may be drawn more than once.
        int amountIngredients = UnityEngine.Random.Range(1, 4);
        for (int i = 0; i < amountIngredients; i++)
        {
            int randomIngredient = UnityEngine.Random.Range(0, _allIngredients.Length);
            _wantedIngredients.Add(_allIngredients[randomIngredient]);
            _images[i].enabled = true;
            _images[i].sprite = _allIngredients[randomIngredient].GetComponentInChildren<SpriteRenderer>().sprite;
        }
        _wantedIngredients = _wantedIngredients.OrderBy(a => a.name).ToList();
    }

    private void ClearOrder()
    {
        _canvas.enabled = false;
        _wantedIngredients.Clear();
        foreach (Image img in _images)
        {
            img.enabled = false;
        }
    }
}
