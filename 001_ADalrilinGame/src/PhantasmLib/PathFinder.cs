/*
 * A* search over Grid tile indices that returns the list of tiles to step through from start to
 * goal. Grid.getNeighbours supplies the moves and Grid.Distance gives both the step cost and the
 * estimate of the distance still left. It keeps three per-tile arrays: cost (best known cost so
 * far), parent (the tile that cost was reached from) and closed (tiles already expanded). Open
 * tiles are kept in two parallel lists and found by a linear scan.
 */
using System.Collections.Generic;

namespace PhantasmLib
{
    /// <summary>
    /// A* over the Grid's sailable tiles (8 neighbours, no cutting past blocked corners).
    /// </summary>
    internal static class PathFinder
    {
        /// <summary>The tiles after start up to goal (inclusive); [goal] when start==goal; null when unreachable.</summary>
        internal static List<int> FindPath(int start, int goal)
        {
            int count = Grid.getNumberTiles();
            // Only start is range-checked; goal is left to Grid.isSailable, and start itself does
            // not have to be sailable.
            if (start < 0 || start >= count || !Grid.isSailable(goal))
            {
                return null;
            }
            if (start == goal)
            {
                return new List<int> { goal };
            }
            float[] cost = new float[count];
            int[] parent = new int[count];
            bool[] closed = new bool[count];
            for (int i = 0; i < count; i++)
            {
                // MaxValue marks a tile not reached yet, so the first cost found for it always
                // wins the comparison below.
                cost[i] = float.MaxValue;
            }
            // open tiles and their scores; the first lowest score is taken next
            List<int> open = new List<int>();
            List<float> score = new List<float>();
            cost[start] = 0;
            parent[start] = -1;
            open.Add(start);
            score.Add(Grid.Distance(start, goal));
            // A tile can be queued several times with different scores; the older, higher copies
            // are skipped by the closed check once the tile has been expanded.
            while (open.Count > 0)
            {
                int best = 0;
                for (int i = 1; i < open.Count; i++)
                {
                    if (score[i] < score[best])
                    {
                        best = i;
                    }
                }
                int tile = open[best];
                open.RemoveAt(best);
                score.RemoveAt(best);
                if (tile == goal)
                {
                    List<int> path = new List<int>();
                    // Following parents back from goal stops at start, so start is left out: start
                    // 5, then 6, then goal 7 collects [7, 6], which is reversed to [6, 7].
                    for (int t = goal; t != start; t = parent[t])
                    {
                        path.Add(t);
                    }
                    path.Reverse();
                    return path;
                }
                if (closed[tile])
                {
                    continue;
                }
                closed[tile] = true;
                foreach (int next in Grid.getNeighbours(tile))
                {
                    float nextCost = cost[tile] + Grid.Distance(tile, next);
                    // A closed tile is never reopened, even if a cheaper way to it is found later.
                    if (!closed[next] && nextCost < cost[next])
                    {
                        cost[next] = nextCost;
                        parent[next] = tile;
                        open.Add(next);
                        score.Add(nextCost + Grid.Distance(next, goal));
                    }
                }
            }
            // The open list ran out before goal was taken, so goal cannot be reached from start.
            return null;
        }
    }
}
