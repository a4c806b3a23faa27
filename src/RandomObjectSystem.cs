/*
 * Fills a maze with node objects: page transforms in the first slots, then randomly chosen
 * elements. Awake records the static instance. In single player it generates placements locally;
 * otherwise it rebuilds them from the JSON held by MultiplayerSystem.instance. Both paths pass the
 * array to Maze.SetNodeObject and, outside the menu, notify FirstPersonMainScript.
 * CreateNewRandomObjectSystem builds the same kind of layout and also writes it into the keys
 * RandomObjectMultiplayer reads. It uses instance, so Awake must have run first.
 */
using UnityEngine;

public class RandomObjectSystem : MonoBehaviour
{
    public Maze m_Maze;
    public bool isMenu = false;
    public ObjectClass[] Elements;
    public PageClass[] Pages;
    /// <summary>
    /// Slot count for the node array, recomputed from maze width and length by each build method.
    /// </summary>
    private int MaxElements;

    public static RandomObjectSystem instance;

    /// <summary>
    /// Per-page placement: Position and Rotation are the upper bounds and the Min fields the lower
    /// bounds of the random range.
    /// </summary>
    [System.Serializable]
    public class PageClass
    {
        public Transform Page;
        public Vector3 Position;
        public Vector3 MinPosition;
        public Vector3 Rotation;
        public Vector3 MinRotation;
    }

    /// <summary>
    /// A candidate element. When RandomPosition or RandomRotation is false, Position or Rotation is
    /// used as given instead of as a range bound.
    /// </summary>
    [System.Serializable]
    public class ObjectClass
    {
        public string Name;
        public Transform Target;
        public bool RandomPosition;
        public Vector3 Position;
        public Vector3 MinPosition;
        public bool RandomRotation;
        public Vector3 Rotation;
        public Vector3 MinRotation;
    }

    void Awake()
    {
        instance = this;
        if (GameSystem.GetGame() == GameSystem.GameEnum.Singleplayer)
        {
            RandomObject();
        }
        else
        {
            RandomObjectMultiplayer();
        }
    }

    public void RandomObject()
    {
        Vector2 Size = GameSystem.GetSizeMaze();
        m_Maze.w = Mathf.FloorToInt(Size.x);
        m_Maze.l = Mathf.FloorToInt(Size.y);
        // Integer division rounds w + l down to an even number before the pages and one extra slot
        // are added. With w = 10 and l = 6 the count is 16 + Pages.Length + 1; with w = 9 and l =
        // 6 it is 14 + Pages.Length + 1.
        MaxElements = (((m_Maze.w + m_Maze.l) / 2) * 2) + Pages.Length + 1;
        NodeObject[] info = new NodeObject[MaxElements];
        for (int i = 0; i < Pages.Length; i++)
        {
            NodeObject node = new NodeObject();
            node.@object = Pages[i].Page;
            node.number = 1;
            node.Position = RandomVector3(Pages[i].MinPosition, Pages[i].Position);
            node.Rotation = RandomVector3(Pages[i].MinRotation, Pages[i].Rotation);
            info[i] = node;
        }
        for (int i = Pages.Length; i < info.Length; i++)
        {
            // Each remaining slot draws an element index uniformly, so elements can repeat.
            // Elements must be non-empty whenever slots remain after the pages.
            int element = Random.Range(0, Elements.Length);
            NodeObject node = new NodeObject();
            node.@object = Elements[element].Target;
            node.number = 1;
            if (Elements[element].RandomPosition)
            {
                node.Position = RandomVector3(Elements[element].MinPosition, Elements[element].Position);
            }
            else
            {
                node.Position = Elements[element].Position;
            }
            if (Elements[element].RandomRotation)
            {
                node.Rotation = RandomVector3(Elements[element].MinRotation, Elements[element].Rotation);
            }
            else
            {
                node.Rotation = Elements[element].Rotation;
            }
            info[i] = node;
        }
        m_Maze.SetNodeObject(info);
        if (!isMenu)
        {
            FirstPersonMainScript.instance.OnSingleplayer();
        }
    }

    public void RandomObjectMultiplayer()
    {
        print("RandomObjectMultiplayer");
        Vector2 Size = GameSystem.GetSizeMaze();
        m_Maze.w = Mathf.FloorToInt(Size.x);
        m_Maze.l = Mathf.FloorToInt(Size.y);
        Boomlagoon.JSON.JSONObject RandomObject = MultiplayerSystem.instance.RandomObject;
        Boomlagoon.JSON.JSONObject Page = MultiplayerSystem.instance.Pages;
        MaxElements = (((m_Maze.w + m_Maze.l) / 2) * 2) + Pages.Length + 1;
        NodeObject[] info = new NodeObject[MaxElements];
        for (int i = 0; i < Pages.Length; i++)
        {
            NodeObject node = new NodeObject();
            node.@object = Pages[i].Page;
            node.number = 1;
            // Only page rotations come from the shared data; page positions are set to zero here.
            node.Position = Vector3.zero;
            node.Rotation = ByteConverter.ConvertStringToVector3(Page.GetString("Rotation" + i));
            info[i] = node;
        }
        for (int i = Pages.Length; i < info.Length; i++)
        {
            // Element indices are read from the keys "Elements" + i, starting at Pages.Length,
            // which are the keys CreateNewRandomObjectSystem writes. They are clamped, so an
            // out-of-range number still picks a valid element.
            int element = Mathf.Clamp((int)RandomObject.GetNumber("Elements" + i), 0, Elements.Length - 1);
            NodeObject node = new NodeObject();
            node.@object = Elements[element].Target;
            node.number = 1;
            node.Position = ByteConverter.ConvertStringToVector3(RandomObject.GetString("Position" + i));
            node.Rotation = ByteConverter.ConvertStringToVector3(RandomObject.GetString("Rotation" + i));
            info[i] = node;
        }
        m_Maze.SetNodeObject(info);
        if (!isMenu)
        {
            FirstPersonMainScript.instance.OnMultiplayer();
        }
    }

    private Vector3 RandomVector3(Vector3 min, Vector3 max)
    {
        // Each axis is drawn on its own with Unity's float Random.Range, so the result lies in the
        // box between min and max.
        return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
    }

    public static Boomlagoon.JSON.JSONObject CreateNewRandomObjectSystem(Vector2 Size)
    {
        Boomlagoon.JSON.JSONObject Page = new Boomlagoon.JSON.JSONObject();
        Boomlagoon.JSON.JSONObject Elementsin = new Boomlagoon.JSON.JSONObject();
        instance.m_Maze.w = Mathf.FloorToInt(Size.x);
        instance.m_Maze.l = Mathf.FloorToInt(Size.y);
        instance.MaxElements = (((instance.m_Maze.w + instance.m_Maze.l) / 2) * 2) + instance.Pages.Length + 1;
        NodeObject[] info = new NodeObject[instance.MaxElements];
        for (int i = 0; i < instance.Pages.Length; i++)
        {
            NodeObject node = new NodeObject();
            node.@object = instance.Pages[i].Page;
            node.number = 1;
            node.Position = instance.RandomVector3(instance.Pages[i].MinPosition, instance.Pages[i].Position);
            node.Rotation = instance.RandomVector3(instance.Pages[i].MinRotation, instance.Pages[i].Rotation);
            // Page rotations are stored as Vector3 text, the form ConvertStringToVector3 parses
            // back in RandomObjectMultiplayer.
            Page.Add("Rotation" + i, node.Rotation.ToString());
            info[i] = node;
        }
        for (int i = instance.Pages.Length; i < info.Length; i++)
        {
            int element = Random.Range(0, instance.Elements.Length);
            NodeObject node = new NodeObject();
            node.@object = instance.Elements[element].Target;
            node.number = 1;
            if (instance.Elements[element].RandomPosition)
            {
                node.Position = instance.RandomVector3(instance.Elements[element].MinPosition, instance.Elements[element].Position);
            }
            else
            {
                node.Position = instance.Elements[element].Position;
            }
            if (instance.Elements[element].RandomRotation)
            {
                node.Rotation = instance.RandomVector3(instance.Elements[element].MinRotation, instance.Elements[element].Rotation);
            }
            else
            {
                node.Rotation = instance.Elements[element].Rotation;
            }
            // Each element slot writes three keys with the same index suffix i, which
            // RandomObjectMultiplayer reads back over the same loop range.
            Elementsin.Add("Elements" + i, element);
            Elementsin.Add("Position" + i, node.Position.ToString());
            Elementsin.Add("Rotation" + i, node.Rotation.ToString());
            info[i] = node;
        }
        instance.m_Maze.SetNodeObject(info);
        // The maze array is built after the node objects are set on the maze. It is sent as text
        // alongside the two objects, which are nested as strings rather than as JSON objects.
        int[,] MazeArray = instance.m_Maze.CreateMazeArray();
        print(MazeArray.Length);
        return new Boomlagoon.JSON.JSONObject
        {
            { "Maze", ByteConverter.ConvertInt2DToString(MazeArray) },
            { "Pages", Page.ToString() },
            { "RandomObject", Elementsin.ToString() }
        };
    }
}
