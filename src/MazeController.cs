using UnityEngine;

/// <summary>
/// Builds GameScene's maze from a MazeGenerator: a wall on each wall slot and the first hazard tile
/// in one cell. Row 0 of the matrix is the bottom row; the maze is centred on the screen, and one
/// slot is the visible width divided by the game controller's column count.
/// </summary>
public class MazeController : MonoBehaviour
{
    public GameObject dangerPrefab;

    protected MazeGenerator mazeGenerator = new MazeGenerator();
    private bool[,] mazeMatrix;
    private LayerMask wallLayer;
    private Vector2 mazeOrigin;

    public virtual void initMaze()
    {
        GameController gameController = GameObject.Find("GameController").GetComponent<GameController>();
        int colCount = gameController.getMazeColCount();
        // The rows fill the visible height, kept odd so that walls close the maze all round.
        int rowCount = (int)(Camera.main.orthographicSize * 2 / getSlotSize(colCount));
        mazeGenerator.mazeWidth = colCount;
        mazeGenerator.mazeLength = rowCount % 2 == 0 ? rowCount - 1 : rowCount;
        buildWalls(mazeGenerator.generate(), colCount, gameController.wallPrefab);
        placeOnSlot(dangerPrefab, 2 * Random.Range(0, mazeGenerator.mazeLength / 2) + 1, 2 * Random.Range(0, mazeGenerator.mazeWidth / 2) + 1);
    }

    protected void buildWalls(bool[,] matrix, int colCount, GameObject wallPrefab)
    {
        mazeMatrix = matrix;
        mazeGenerator.mazeLength = matrix.GetLength(0);
        mazeGenerator.mazeWidth = matrix.GetLength(1);
        mazeGenerator.mazeTileWidthAndLength = getSlotSize(colCount);
        mazeOrigin = new Vector2(-mazeGenerator.mazeWidth, -mazeGenerator.mazeLength) * mazeGenerator.mazeTileWidthAndLength / 2;
        wallLayer = 1 << wallPrefab.layer;
        for (int row = 0; row < mazeGenerator.mazeLength; row++)
        {
            for (int col = 0; col < mazeGenerator.mazeWidth; col++)
            {
                if (matrix[row, col])
                {
                    placeOnSlot(wallPrefab, row, col);
                }
            }
        }
    }

    /// <summary>A copy of the prefab on the slot, scaled to one slot.</summary>
    protected GameObject placeOnSlot(GameObject prefab, int row, int col)
    {
        GameObject placed = Instantiate(prefab, getSlotPosition(row, col), Quaternion.identity);
        placed.transform.localScale = getMazeStep();
        return placed;
    }

    protected Vector2 getSlotPosition(int row, int col)
    {
        return mazeOrigin + new Vector2(col + 0.5f, row + 0.5f) * mazeGenerator.mazeTileWidthAndLength;
    }

    private float getSlotSize(int colCount)
    {
        return Camera.main.orthographicSize * 2 * Screen.width / Screen.height / colCount;
    }

    public Vector3 getMazeStep()
    {
        return new Vector3(mazeGenerator.mazeTileWidthAndLength, mazeGenerator.mazeTileWidthAndLength, 0);
    }

    /// <summary>The row and column of the slot that holds the point.</summary>
    public void getPointOnBoard(Vector2 point, out int row, out int col)
    {
        Vector2 slots = (point - mazeOrigin) / mazeGenerator.mazeTileWidthAndLength;
        row = Mathf.RoundToInt(slots.y - 0.5f);
        col = Mathf.RoundToInt(slots.x - 0.5f);
    }

    public bool[,] getMazeMatrix()
    {
        return mazeMatrix;
    }

    public LayerMask getWallLayer()
    {
        return wallLayer;
    }

    public MazeGenerator getMazeGenerator()
    {
        return mazeGenerator;
    }
}
