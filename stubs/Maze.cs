// Stand-in for the maze builder plug-in: carves a perfect maze at random and builds it from wall and node clones.
using System.Collections.Generic;
using UnityEngine;

namespace SixBySeven { internal class Placeholder { } }

public class NodeObject
{
    public Transform @object;
    public int number;
    public Vector3 Position, Rotation;
}

public class Maze : MonoBehaviour
{
    public int w, l;
    public GameObject Wall;
    NodeObject[] nodes = new NodeObject[0];

    public void SetNodeObject(NodeObject[] nodes) => this.nodes = nodes;

    // int[w, l]: 1 wall, 0 path, -2 the start room [1, 1], k + 2 node k; rooms on odd indices, walls all round.
    public int[,] CreateMazeArray()
    {
        int[,] maze = new int[w, l];
        for (int i = 0; i < w; i++)
            for (int j = 0; j < l; j++) maze[i, j] = 1;
        var path = new Stack<(int i, int j)>();
        maze[1, 1] = 0;
        path.Push((1, 1));
        while (path.Count > 0)
        {
            var (i, j) = path.Peek();
            var next = new List<(int i, int j)>();
            foreach (var (di, dj) in new[] { (2, 0), (-2, 0), (0, 2), (0, -2) })
                if (i + di > 0 && j + dj > 0 && i + di < w - 1 && j + dj < l - 1 && maze[i + di, j + dj] == 1) next.Add((i + di, j + dj));
            if (next.Count == 0)
            {
                path.Pop();
                continue;
            }
            var room = next[Random.Range(0, next.Count)];
            maze[(i + room.i) / 2, (j + room.j) / 2] = 0;
            maze[room.i, room.j] = 0;
            path.Push(room);
        }
        maze[1, 1] = -2;
        var free = new List<(int i, int j)>();
        for (int i = 0; i < w; i++)
            for (int j = 0; j < l; j++)
                if (maze[i, j] == 0) free.Add((i, j));
        for (int k = 0; k < nodes.Length; k++)
            for (int n = 0; nodes[k] != null && n < nodes[k].number && free.Count > 0; n++)
            {
                int cell = Random.Range(0, free.Count);
                maze[free[cell].i, free[cell].j] = k + 2;
                free.RemoveAt(cell);
            }
        return maze;
    }

    // Cell (i, j) is centred at (2.5 + 5i, 0, 2.5 + 5j).
    public void GenerateFromArray(int[,] array)
    {
        for (int i = 0; i < array.GetLength(0); i++)
            for (int j = 0; j < array.GetLength(1); j++)
            {
                Vector3 centre = new Vector3(2.5f + 5 * i, 0, 2.5f + 5 * j);
                if (array[i, j] == 1) Place(Wall, centre, Quaternion.identity);
                if (array[i, j] < 2) continue;
                NodeObject node = nodes[array[i, j] - 2];
                Place(node.@object, centre + node.Position, Quaternion.Euler(node.Rotation));
            }
    }

    void Place(Object original, Vector3 position, Quaternion rotation)
    {
        Object clone = Instantiate(original, position, rotation);
        (clone as GameObject ?? ((Component)clone).gameObject).transform.parent = transform;
    }
}
