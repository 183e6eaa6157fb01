/*
 * Serializable maze data: MazeTile holds an X,Y grid coordinate, and MazeArea bundles a tile with
 * its state, type, list of opened tiles, and integer id, team and treasure fields.
 */
using WELRINOR;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = System.Random;

namespace WELRINOR
{
#region 地块结构

[System.Serializable]
public struct MazeTile
{
    public int X;
    public int Y;
    public MazeTile(int x, int y)
    {
        X = x;
        Y = y;
    }
}

#endregion

#region 地块数组状态类

[System.Serializable]
public class MazeArea
{
    public MazeTile Tile;
    public MazeAreaState AreaState;
    public MazeAreaType AreaType;
    public List<MazeTile> OpenTileArea = new List<MazeTile>();

    public int AreaId;
    public int Team;
    public int RandTrea;

    public MazeArea()
    {
    }
}

#endregion
}
