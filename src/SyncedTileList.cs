/*
 * A serializable group of maze tiles that flash together and rotate together, with the index
 * choosing the turn direction.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SyncedTileList
{
    [SerializeField] List<TerrainMazeTile> tileList;
    [SerializeField] int index;

    public SyncedTileList(List<TerrainMazeTile> newList, int newIndex)
    {
        tileList = newList;
        index = newIndex;
    }

    public void RotateAll()
    {
        foreach(TerrainMazeTile tile in tileList)
        {
            tile.ToggleFlash(false);
            // Flashing is cleared before turning; an even index turns 90 and an odd one -90, so
            // index 3, for example, turns -90.
            tile.Rotate(index % 2 == 0 ? 90 : -90);
        }
    }

    public void StartBlinking()
    {
        foreach (TerrainMazeTile tile in tileList)
            tile.ToggleFlash(true);
    }

    public void StopBlinking()
    {
        foreach (TerrainMazeTile tile in tileList)
           tile.ToggleFlash(false);
    }
}
