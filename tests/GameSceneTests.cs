/*
 * Checks that, on the generated maze level, the hazard starts sooner, grows faster and covers more
 * cells as activeLevel rises, and that it spreads only through open wall slots. Both tests read
 * the maze as a bool grid: odd row and column indices are cells, the even indices between them are
 * wall slots, and true means a wall.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class GameSceneTests
{
    /// <summary>
    /// Reads the grid from the first MazeController in the running scene, so it can only be used
    /// after Play.Fresh has started a scene.
    /// </summary>
    static bool[,] Matrix => Play.One<MazeController>().getMazeMatrix();

    [Fact]
    public void TheHazardFloodsTheMazeSoonerAndWiderOnHigherLevels()
    {
        Play.Fresh("GameScene");
        // The default level has 9 columns, while level 30 below has 13; after 4 seconds only the
        // default level still has a single hazard tile.
        Assert.Equal(9, Matrix.GetLength(1));
        Play.Run("wait 4");
        Assert.Single(Play.Hazard<DangerController>());

        Play.Fresh("GameScene", d => d.activeLevel = 30);
        bool[,] matrix = Matrix;
        Assert.Equal(13, matrix.GetLength(1));
        Play.Run("wait 4");
        Assert.True(Play.Hazard<DangerController>().Length > 1);
        Play.Run("wait 100");
        var cells = new List<(int, int)>();
        // Lists every cell in row-major order, which is the same (row, col) order that Hazard
        // sorts into. With 13 columns, each odd row contributes columns 1, 3, 5, 7, 9 and 11.
        for (int row = 1; row < matrix.GetLength(0); row += 2)
            for (int col = 1; col < matrix.GetLength(1); col += 2) cells.Add((row, col));
        Assert.Equal(cells, Play.Hazard<DangerController>());
        // Each tile's idle object must be a direct child of that tile.
        Assert.All(UnityEngine.Object.FindObjectsOfType<DangerController>(), tile => Assert.Same(tile.transform, tile.idle.transform.parent));
    }

    [Fact]
    public void TilesSpreadOnlyThroughOpenWallsIntoFreeCells()
    {
        Play.Fresh("GameScene", d => { d.activeLevel = 30; d.theme = 2; });
        Play.Run("wait 12");
        bool[,] matrix = Matrix;
        var tiles = Play.Hazard<DangerController>();
        // No two tiles may share a cell.
        Assert.Equal(tiles.Distinct().Count(), tiles.Length);
        // Every tile is reached from the others through open wall slots only.
        var reached = new HashSet<(int, int)> { tiles[0] };
        // Grows the reached set from the first tile until a pass adds nothing. A tile joins when a
        // reached tile lies two steps away in the same row or column and the wall slot between
        // them is false. For example, (3, 1) and (5, 1) are joined through the slot (4, 1).
        for (bool grew = true; grew;)
        {
            grew = false;
            foreach (var (row, col) in tiles.Where(t => !reached.Contains(t)).ToList())
                if (reached.Any(r => System.Math.Abs(r.Item1 - row) + System.Math.Abs(r.Item2 - col) == 2 && (r.Item1 == row || r.Item2 == col) && !matrix[(r.Item1 + row) / 2, (r.Item2 + col) / 2]))
                    grew = reached.Add((row, col));
        }
        Assert.Equal(tiles.Length, reached.Count);
        Assert.True(tiles.Length > 3);
    }
}
