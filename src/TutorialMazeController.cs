/*
 * Lays out the tutorial from a fixed text grid rather than a generated maze. Walls are placed
 * first, then a second pass puts seeds, the hazard and hint tiles on their slots and moves the
 * existing actor and mailbox there. Both passes flip the text vertically, so the top line becomes
 * the highest row and row 0 is the bottom. The object named GameController supplies the column
 * count that sizes each slot, along with the prefabs.
 */
using UnityEngine;

/// <summary>
/// The tutorial's fixed maze. Layout, top line first: # wall, A start, S seed, D first hazard,
/// M mailbox, hint cells v ^ &lt; &gt; (swipe down, up, left, right) and T (double tap).
/// </summary>
public class TutorialMazeController : MazeController
{
    public GameObject hintPrefab;

    private static readonly string[] LAYOUT =
    {
        "#########",
        "#.#v...A#",
        "#.#.#####",
        "#..>.S.v#",
        "#.#####.#",
        "#...#v.T#",
        "###.#.###",
        "#D..#.#.#",
        "#.###.#.#",
        "#...#>.v#",
        "#######.#",
        "#######M#",
        "#########",
    };

    // Hint layers follow the order of these letters, from 13.
    private const string HINTS = "v^<>T";

    public override void initMaze()
    {
        TutorialGameController gameController = GameObject.Find("GameController").GetComponent<TutorialGameController>();
        int rowCount = LAYOUT.Length;
        int colCount = LAYOUT[0].Length;
        bool[,] matrix = new bool[rowCount, colCount];
        for (int row = 0; row < rowCount; row++)
        {
            for (int col = 0; col < colCount; col++)
            {
                // Line index rowCount-1-row flips the grid. For example, A on the second line ends
                // up at row 11, col 7.
                matrix[row, col] = LAYOUT[rowCount - 1 - row][col] == '#';
            }
        }
        // buildWalls sets the origin and slot size that getSlotPosition uses below, so it has to
        // run before the placement pass.
        buildWalls(matrix, gameController.getMazeColCount(), gameController.wallPrefab);
        for (int row = 0; row < rowCount; row++)
        {
            for (int col = 0; col < colCount; col++)
            {
                char slot = LAYOUT[rowCount - 1 - row][col];
                if (slot == 'S')
                {
                    placeOnSlot(gameController.itemPrefab, row, col);
                }
                else if (slot == 'D')
                {
                    placeOnSlot(dangerPrefab, row, col);
                }
                else if (slot == 'A')
                {
                    gameController.actor.transform.position = getSlotPosition(row, col);
                }
                else if (slot == 'M')
                {
                    Transform mailbox = GameObject.Find("Mailbox").transform;
                    mailbox.position = getSlotPosition(row, col);
                    mailbox.localScale = getMazeStep();
                }
                else if (HINTS.IndexOf(slot) >= 0)
                {
                    // Layers follow the letter's index: v is 13, ^ 14, < 15, > 16 and T 17. Dots
                    // match no letter and are skipped.
                    placeOnSlot(hintPrefab, row, col).layer = 13 + HINTS.IndexOf(slot);
                }
            }
        }
    }
}
