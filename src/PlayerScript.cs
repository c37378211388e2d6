using UnityEngine;

/// <summary>
/// On each car. Counts the coins the car drives through into TotalGetCoins, which PlaySceneController
/// shows, adds to the saved cash when the level is won and clears when it is lost.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public static int TotalGetCoins;

    void OnTriggerEnter(Collider other)
    {
        // Only a trigger tagged "Coin" counts, and the coin is taken away so it counts once.
        if (other.gameObject.tag == "Coin")
        {
            TotalGetCoins++;
            Destroy(other.gameObject);
        }
    }
}
