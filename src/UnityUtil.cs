using UnityEngine;

/// <summary>
/// Scene helper component that the game controller switches off while a game is built and on again
/// when it may run (GameController.EnableController); it carries no state of its own.
/// </summary>
public class UnityUtil : MonoBehaviour
{
}
