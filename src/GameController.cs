using UnityEngine;

/// <summary>
/// GameScene's controller: works out the level's maze width, danger speed and start delay as
/// TutorialGameController does, then has the maze built. No actor plays this scene here, so nothing
/// finishes it.
/// </summary>
public class GameController : MonoBehaviour
{
    public GameObject wallPrefab;
    public LayerMask dangerLayer;

    private float dangerStartDelay;
    private float dangerSpeed;
    private int mazeColCount;
    private bool gameFinished = false;

    void Start()
    {
        int[] rooms = { DataManager.Instance.difficulty1rooms, DataManager.Instance.difficulty2rooms, DataManager.Instance.difficulty3rooms };
        int activeLevel = DataManager.Instance.activeLevel;
        int difficulty = 0;
        while (activeLevel > rooms[difficulty] && difficulty < rooms.Length - 1)
        {
            difficulty++;
        }
        mazeColCount = DataManager.Instance.mazeColCountMin + difficulty * 2;
        int maxLevel = rooms[rooms.Length - 1];
        float additionalParam = (float)Mathf.Min(maxLevel, activeLevel) / maxLevel;
        dangerSpeed = (1 + 4 * additionalParam) / 3;
        dangerStartDelay = 3.5f - 2 * additionalParam;
        GameObject.Find("MazeController").GetComponent<MazeController>().initMaze();
    }

    public int getMazeColCount()
    {
        return mazeColCount;
    }

    public float getDangerSpeed()
    {
        return dangerSpeed;
    }

    public float getDangerStartDelay()
    {
        return dangerStartDelay;
    }

    public LayerMask getDangerLayer()
    {
        return dangerLayer;
    }

    public bool isGameFinished()
    {
        return gameFinished;
    }
}
