using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A maze matrix of mazeLength rows and mazeWidth columns, both odd: cells at odd indices, wall slots
/// between them, true for a wall. One slot is mazeTileWidthAndLength world units wide.
/// </summary>
public class MazeGenerator
{
    public int mazeWidth;
    public int mazeLength;
    public float mazeTileWidthAndLength;

    /// <summary>A random perfect maze: every cell is reached from every other by exactly one path.</summary>
    public bool[,] generate()
    {
        bool[,] maze = new bool[mazeLength, mazeWidth];
        for (int row = 0; row < mazeLength; row++)
        {
            for (int col = 0; col < mazeWidth; col++)
            {
                maze[row, col] = true;
            }
        }
        // Depth-first: carve from the cell on top of the stack into a random unvisited neighbour.
        Stack<Vector2> path = new Stack<Vector2>();
        maze[1, 1] = false;
        path.Push(new Vector2(1, 1));
        while (path.Count > 0)
        {
            int col = (int)path.Peek().x;
            int row = (int)path.Peek().y;
            List<Vector2> free = new List<Vector2>();
            foreach (Vector2 step in new[] { Vector2.up, Vector2.down, Vector2.left, Vector2.right })
            {
                int nextCol = col + 2 * (int)step.x;
                int nextRow = row + 2 * (int)step.y;
                if (nextRow > 0 && nextRow < mazeLength - 1 && nextCol > 0 && nextCol < mazeWidth - 1 && maze[nextRow, nextCol])
                {
                    free.Add(step);
                }
            }
            if (free.Count == 0)
            {
                path.Pop();
                continue;
            }
            Vector2 chosen = free[Random.Range(0, free.Count)];
            maze[row + (int)chosen.y, col + (int)chosen.x] = false;
            maze[row + 2 * (int)chosen.y, col + 2 * (int)chosen.x] = false;
            path.Push(new Vector2(col + 2 * chosen.x, row + 2 * chosen.y));
        }
        return maze;
    }
}
