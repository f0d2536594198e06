using System;

/// <summary>
/// Measures how alike two words are, for suggesting an alternative search term.
/// </summary>
public static class CSoundsLike
{
    /// <summary>The number of single-character insertions, deletions and substitutions that turn one word into the other.</summary>
    public static int LevenshteinDistance(string source, string target)
    {
        source = source ?? "";
        target = target ?? "";

        int[] previous = new int[target.Length + 1];
        int[] current = new int[target.Length + 1];

        for (int j = 0; j <= target.Length; j++)
        {
            previous[j] = j;
        }

        for (int i = 1; i <= source.Length; i++)
        {
            current[0] = i;
            for (int j = 1; j <= target.Length; j++)
            {
                int cost = source[i - 1] == target[j - 1] ? 0 : 1;
                current[j] = Math.Min(Math.Min(current[j - 1] + 1, previous[j] + 1), previous[j - 1] + cost);
            }

            int[] swap = previous;
            previous = current;
            current = swap;
        }

        return previous[target.Length];
    }
}
