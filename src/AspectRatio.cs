using UnityEngine;

/// <summary>
/// Screen proportions reduced to lowest terms, e.g. 1024x768 gives (4, 3).
/// </summary>
public static class AspectRatio
{
    /// <summary>
    /// Divides both sides by their greatest common divisor; 0x0 gives (0, 0).
    /// </summary>
    public static Vector2 GetAspectRatio(int width, int height)
    {
        int divisor = Gcd(width, height);
        if (divisor == 0)
        {
            return Vector2.zero;
        }
        return new Vector2(width / divisor, height / divisor);
    }

    private static int Gcd(int a, int b)
    {
        a = System.Math.Abs(a);
        b = System.Math.Abs(b);
        while (b != 0)
        {
            int rest = a % b;
            a = b;
            b = rest;
        }
        return a;
    }
}
