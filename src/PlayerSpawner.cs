using UnityEngine;
using UnityEngine.InputSystem;

//Script that contains an offset algorithm for spawning, teams updates accordingly.
public class PlayerSpawner : MonoBehaviour
{
    private int counter;

    public void SpawnPlayer(PlayerInput pi)
    {
        // Places players 3 units apart along x in join order: 0, 3, 6, 9.
        pi.transform.position += new Vector3(counter * 3, 0, 0);
        counter++;
        // The first two players to join stay on team 1; every later player goes to team 2.
        if (counter > 2)
        {
            pi.GetComponent<PlayerInputScript>().TEAM = 2;
        }
    }
}
