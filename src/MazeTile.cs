using UnityEngine;

/// <summary>
/// Base of every tile of the maze.
/// </summary>
public abstract class MazeTile : MonoBehaviour
{

}
