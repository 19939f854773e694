using UnityEngine;

/// <summary>
/// A move on PcAI's sorted copy of the counts: take count pearls from the row at index.
/// </summary>
public struct Step
{
    public int index;
    public int count;

    public Step(int index_val, int count_val) : this()
    {
        index = index_val;
        count = count_val;
    }
}

/// <summary>
/// A PC move: take count pearls from row.
/// </summary>
public struct Move
{
    public int row;
    public int count;

    public Move(int row_val, int count_val) : this()
    {
        row = row_val;
        count = count_val;
    }
}
