/*
 * Builds a fixed 7 by 7 maze at start, then lays a grid of floor and ceiling tiles covering an
 * area 1.2 times the maze size in each direction, rounded up.
 */
using UnityEngine;
using SixBySeven;
public class MenuMaze : MonoBehaviour
{
    public Maze maze;
    public GameObject Floor, Celling;
    // Use this for initialization
    void Start()
    {
        maze.w = 7; //maze width (x-direction)
        maze.l = 7; //maze length (z-direction)
        int[,] mazearray = maze.CreateMazeArray();
        maze.GenerateFromArray(mazearray);

        float x = maze.w * 1.2f;
        // Ceiling of 7 * 1.2 gives 9 tiles in each direction.
        int newX = Mathf.CeilToInt(x);
        float z = maze.l * 1.2f;
        int newZ = Mathf.CeilToInt(z);

        // Empty parent objects gather all floor tiles under one node and all ceiling tiles under
        // another in the hierarchy, and each tile is named by its grid indices, for example Floor
        // 3_4.
        GameObject floorObj = new GameObject("Floors");
        GameObject cellingObj = new GameObject("Celling");
        for (int i = 0; i < newX; i++)
        {
            for (int j = 0; j < newZ; j++)
            {
                // Tiles sit 5 units apart with centres at 2.5 plus 5 times the index, so 9 tiles
                // span 0 to 45. Floors are placed at height -2 and ceilings at height 2.
                GameObject floor = Instantiate(Floor, new Vector3(2.5f + (5 * i), -2f, 2.5f + (5 * j)), Floor.transform.rotation) as GameObject;
                GameObject celling = Instantiate(Celling, new Vector3(2.5f + (5 * i), 2f, 2.5f + (5 * j)), Celling.transform.rotation) as GameObject;
                celling.transform.parent = cellingObj.transform;
                celling.name = "Celling" + i + "_" + j;
                floor.transform.parent = floorObj.transform;
                floor.name = "Floor " + i + "_" + j;
            }
        }
    }
}
