using UnityEngine;

// Multiplayer manager: only fetched by GameController; the multiplayer handlers are empty, so it holds nothing.
public class MultiManager : MonoBehaviour
{
}
