/*
 * Chooses the computer's move from the pearl count of each row. MovePC drops empty rows, sorts the
 * rest ascending and, by mode, tries fixed rules for one to four rows, a strategy table loaded
 * once from data.json, or a random take. The harder the mode, the less often it falls back to
 * random. Helpers return a Step that indexes the sorted array, and MovePC maps it back to a real
 * row as a Move; index -1 or count 0 means no move.
 */
using UnityEngine;

[System.Serializable]
public class Strategy
{
    public int[] state;
    public int index;
    public int count;

    public Strategy()
    {
        this.state = new int[0];
        this.index = 0;
        this.count = 0;
    }
}

[System.Serializable]
public class Strategies
{
    public Strategy[] strategies;

    public Strategies()
    {
        this.strategies = new Strategy[0];
    }
}

public class PcAI
{
    public static Strategies data;

    static PcAI()
    {
        string path = System.IO.Path.Combine(Application.streamingAssetsPath, "data.json");
        string json = "{\"strategies\":[]}";
        // On Android, streaming assets sit inside the package and cannot be read with File, so WWW
        // fetches them. The empty loop spins until the request finishes, blocking the first use of
        // PcAI.
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW www = new WWW(path);
            while (!www.isDone)
            {

            }
            json = www.text;
        }
        else
        {
            if (System.IO.File.Exists(path))
            {
                json = System.IO.File.ReadAllText(path);
            }
        }
        data = JsonUtility.FromJson<Strategies>(json);
    }

    public PcAI() { }

    public static Move MovePC(GameMode mode, int[] counts)
    {
        // Player mode and all have no case, so res stays null and MovePC returns NullMove.
        Step res = new Step(-1, 0);
        // Only rows with pearls take part: counts {0,5,2,5} becomes {2,5,5}, and every rule below
        // reads this sorted form.
        int[] sortedCounts = System.Array.FindAll(counts, c => c > 0);
        System.Array.Sort(sortedCounts);
        switch (mode)
        {
            case GameMode.easy:
                res = MoveRandom(sortedCounts);
                break;
            case GameMode.medium:
                res = CheckBaseCase(sortedCounts);
                if (IsNullStep(res))
                {
                    // With no base rule, this yields 0 or 1, so medium plays randomly half the
                    // time. Otherwise it tries the advanced rules and falls back to random.
                    int random = Random.Range(0, 2);
                    if (random == 0)
                    {
                        res = MoveRandom(sortedCounts);
                    }
                    else
                    {
                        res = CheckAdvancedCase(sortedCounts);
                        if (IsNullStep(res) && IsNullStep(res))
                        {
                            res = MoveRandom(sortedCounts);
                        }
                    }
                }
                break;
            case GameMode.hard:
                res = CheckBaseCase(sortedCounts);
                if (IsNullStep(res))
                {
                    // 0, 1 or 2: one time in three this plays randomly; otherwise it tries the
                    // advanced rules, then the table, then random.
                    int random = Random.Range(0, 3);
                    if (random == 0)
                    {
                        res = MoveRandom(sortedCounts);
                    }
                    else
                    {
                        res = CheckAdvancedCase(sortedCounts);
                        if (IsNullStep(res))
                        {
                            res = FindData(sortedCounts);
                            if (IsNullStep(res))
                            {
                                res = MoveRandom(sortedCounts);
                            }
                        }
                    }
                }
                break;
            case GameMode.extreme:
                res = CheckBaseCase(sortedCounts);
                if (IsNullStep(res))
                {
                    res = CheckAdvancedCase(sortedCounts);
                    if (IsNullStep(res))
                    {
                        res = FindData(sortedCounts);
                        if (IsNullStep(res))
                        {
                            res = MoveRandom(sortedCounts);
                        }
                    }
                }
                break;
        }
        if (IsValidStep(res))
        {
            // Rows with equal counts are interchangeable, so the first row holding that count is
            // enough. Every value in sortedCounts comes from counts, so a row is always found.
            int index = FindRowByCount(sortedCounts[res.index], counts);
            return new Move(index, res.count);
        }
        return NullMove();
    }

    private static Step MoveRandom(int[] counts)
    {
        // Picks a non-empty row slot, then takes 1 to all of its pearls, since the int Range
        // excludes the upper bound. Equal counts each get a slot, so {2,5,5} picks 5 two times in
        // three. It needs at least one non-empty row.
        int index = Random.Range(0, counts.Length);
        int value = Random.Range(1, counts[index] + 1);
        return new Step(index, value);
    }

    private static Step FindData(int[] counts)
    {
        if (data != null)
        {
            foreach (Strategy strategy in data.strategies)
            {
                // A match needs the same length and order, so table states must be stored sorted
                // ascending without zeros. The first match with an in-range index wins.
                if (CompareArray(strategy.state, counts))
                {
                    if (strategy.index < strategy.state.Length)
                    {
                        return new Step(strategy.index, strategy.count);
                    }
                }
            }
        }
        return NullStep();
    }

    private static Step CheckBaseCase(int[] counts)
    {
        Step res = CheckLineCase(counts);
        if (IsValidStep(res))
        {
            return res;
        }
        res = CheckRectangleCase(counts);
        if (IsValidStep(res))
        {
            return res;
        }
        res = CheckTriangleCase(counts);
        if (IsValidStep(res))
        {
            return res;
        }
        return NullStep();
    }

    private static Step CheckAdvancedCase(int[] counts)
    {
        Step res = CheckThreeLine(counts);
        if (IsValidStep(res))
        {
            return res;
        }
        res = CheckFourLine(counts);
        if (IsValidStep(res))
        {
            return res;
        }
        return NullStep();
    }

    private static Step CheckLineCase(int[] counts)
    {
        if (counts.Length == 1)
        {
            // Leaves one pearl in the only row: {6} takes 5. For {1} the count is 0, which counts
            // as no move, so callers go on to other rules.
            return new Step(0, counts[0] - 1);
        }
        return NullStep();
    }

    private static Step CheckRectangleCase(int[] counts)
    {
        if (counts.Length == 2)
        {
            // A single row makes this take the whole other row: {1,4} takes 4. {2,2} gets no rule.
            if (counts[0] == 1)
            {
                return new Step(1, counts[1]);
            }
            else if (counts[0] == 2 && counts[1] == 2)
            {

            }
            else
            {
                // Evens the rows: {3,7} takes 4 from the larger. Equal rows such as {3,3} give
                // count 0, so no move.
                return new Step(1, counts[1] - counts[0]);
            }
        }
        return NullStep();
    }

    private static Step CheckTriangleCase(int[] counts)
    {
        if (counts.Length == 3)
        {
            // {1,2,2} takes the single, leaving {2,2}. {1,2,n} with n above 3 cuts the last row to
            // 3. {1,2,3} gets no rule.
            if (counts[0] == 1 && counts[1] == 2)
            {
                if (counts[2] == 2)
                {
                    return new Step(0, 1);
                }
                else if (counts[2] > 3)
                {
                    return new Step(2, counts[2] - 3);
                }
            }
            else if (counts[0] == 1 && counts[1] == 3)
            {
                // {1,3,n} cuts the last row to 2, and {2,3,n} cuts it to 1: {2,3,5} takes 4.
                return new Step(2, counts[2] - 2);
            }
            else if (counts[0] == 2 && counts[1] == 3)
            {
                return new Step(2, counts[2] - 1);
            }
        }
        return NullStep();
    }

    private static Step CheckThreeLine(int[] counts)
    {
        if (counts.Length == 3)
        {
            // {1,1,n} leaves three singles: {1,1,5} takes 4. {1,1,1} gives count 0, no move.
            if (counts[0] == 1 && counts[1] == 1)
            {
                return new Step(2, counts[2] - 1);
            }
            else if (counts[0] == 1 && counts[1] > 3)
            {
                // Equal larger rows drop the single. Otherwise the last row drops to one below the
                // middle: {1,4,6} takes 3, leaving 1, 4 and 3.
                if (counts[1] == counts[2])
                {
                    return new Step(0, 1);
                }
                return new Step(2, counts[2] - counts[1] + 1);
            }
            else if (counts[0] > 1)
            {
                // {3,3,5} takes the last row whole, {2,4,4} takes the first whole, {2,4,5} cuts
                // the first row to 1, and {3,4,6} takes 1 from the first.
                if (counts[0] == counts[1])
                {
                    return new Step(2, counts[2]);
                }
                else if (counts[1] == counts[2])
                {
                    return new Step(0, counts[0]);
                }
                else if (counts[1] > 3 && counts[1] == counts[2] - 1)
                {
                    return new Step(0, counts[0] - 1);
                }
                else if (counts[0] == 3 && counts[1] == 4 && counts[2] == 6)
                {
                    return new Step(0, 1);
                }
            }
        }
        return NullStep();
    }

    private static Step CheckFourLine(int[] counts)
    {
        if (counts.Length == 4)
        {
            // Three singles take the whole last row. {1,1,2,2} gets no rule. Other {1,1,a,b} even
            // the last two: {1,1,2,5} takes 3.
            if (counts[0] == 1 && counts[1] == 1)
            {
                if (counts[2] == 1)
                {
                    return new Step(3, counts[3]);
                }
                else if (counts[2] == 2 && counts[3] == 2)
                {

                }
                else
                {
                    return new Step(3, counts[3] - counts[2]);
                }
            }
            else if (counts[0] == 1 && counts[1] == counts[2])
            {
                // {1,k,k,n} cuts the last row to 1: {1,3,3,6} takes 5.
                return new Step(3, counts[3] - 1);
            }
            else if (counts[0] == 1 && counts[1] == 2 && counts[2] == 3)
            {
                // {1,2,3,n} removes the last row whole.
                return new Step(3, counts[3]);
            }
            else
            {
                // When the first row f is 2 or 3, the same patterns apply. If the first two rows
                // are equal, the last row drops to the third. If the second and third are equal,
                // the last drops to f: {2,4,4,7} takes 5. If the last two are equal, the second
                // drops to f: {3,5,7,7} takes 2.
                if (counts[0] == 2 && counts[1] == 2)
                {
                    if (counts[3] > counts[2])
                    {
                        return new Step(3, counts[3] - counts[2]);
                    }
                }
                else if (counts[0] == 2 && counts[1] == counts[2])
                {
                    return new Step(3, counts[3] - 2);
                }
                else if (counts[0] == 2 && counts[1] > 2 && counts[2] == counts[3])
                {
                    return new Step(1, counts[1] - 2);
                }
                else
                {
                    if (counts[0] == 3 && counts[1] == 3)
                    {
                        if (counts[3] > counts[2])
                        {
                            return new Step(3, counts[3] - counts[2]);
                        }
                    }
                    else if (counts[0] == 3 && counts[1] == counts[2])
                    {
                        return new Step(3, counts[3] - 3);
                    }
                    else if (counts[0] == 3 && counts[1] > 3 && counts[2] == counts[3])
                    {
                        return new Step(1, counts[1] - 3);
                    }
                }
            }
        }
        return NullStep();
    }

    private static Step NullStep()
    {
        return new Step(-1, 0);
    }

    private static Move NullMove()
    {
        return new Move(-1, 0);
    }

    private static bool IsNullStep(Step step)
    {
        // Count 0 counts as no move, so a rule that computes a zero take falls through instead of
        // returning an empty move.
        return (step.index == -1 || step.count == 0);
    }

    private static bool IsValidStep(Step step)
    {
        return !IsNullStep(step);
    }

    private static int FindRowByCount(int count, int[] counts)
    {
        for (int i = 0; i < counts.Length; i++)
        {
            if (counts[i] == count)
            {
                return i;
            }
        }
        return -1;
    }

    private static bool CompareArray(int[] array1, int[] array2)
    {
        if (array1.Length != array2.Length)
        {
            return false;
        }
        for (int i = 0; i < array1.Length; i++)
        {
            if (array1[i] != array2[i])
            {
                return false;
            }
        }
        return true;
    }
}
