/*
 * Publishes itself in a static on Awake, exposing the per-car prefabs.
 */
using UnityEngine;

public class GameContext : MonoBehaviour
{
    public static GameContext gameContext;
    public GameObject[] prefabs;    // one per car id

    private void Awake()
    {
        gameContext = this;
    }
}
