/*
 * Holds the chosen game mode and difficulty in one object that survives scene loads. Static
 * methods read and write it through the most recently awakened instance, so Awake must have run
 * before any of them is called.
 */
using UnityEngine;


public class GameSystem : MonoBehaviour
{


    public GameEnum Game;
    public DifficultyEnum Difficulty;
    public GameEnum FirstGame;
    public static GameSystem instance;
	private bool isSelectFirstGameMode = false;

    public enum DifficultyEnum
    {
        Easy,
        Normal,
        Hardcore
    }

    public enum GameEnum
    {
        Singleplayer,
        Multiplayer
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
		instance = this;
    }

    public static void SetGameMode(GameEnum game, DifficultyEnum Difficulty)
    {
		instance.Game = game;
        instance.Difficulty = Difficulty;
		
		// Only the first call records FirstGame, so later mode changes leave it as the mode picked
		// at the start.
		if (instance.isSelectFirstGameMode == false)
		{
			instance.isSelectFirstGameMode = true;
			instance.FirstGame = game;
		}
    }

    public static GameEnum GetGame()
    {
        return instance.Game;
    }

    public static GameEnum GetFirstGame()
    {
        return instance.FirstGame;
    }

    public static DifficultyEnum GetDifficulty()
    {
        return instance.Difficulty;
    }

    public static void DeleteGameObject()
    {
        Destroy(instance.gameObject);
    }

    /// <summary>
    /// Maps difficulty to a square size: Easy gives 10 by 10, Normal 15 by 15 and Hardcore 20 by
    /// 20, while any other value returns zero.
    /// </summary>
    public static Vector2 GetSizeMaze()
    {
        Vector2 result = Vector2.zero;
        switch (instance.Difficulty)
        {
            case DifficultyEnum.Easy:
                result = new Vector2(10, 10);
                break;


            case DifficultyEnum.Normal:
                result = new Vector2(15, 15);
                break;


            case DifficultyEnum.Hardcore:
                result = new Vector2(20, 20);
                break;
        }
        return result;


    }
}
