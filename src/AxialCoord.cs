using System;

/// <summary>
/// A hex-grid coordinate in axial form. s is always -q - r, so q + r + s == 0 for every coordinate
/// built from two numbers; two coordinates are equal when all three parts match.
/// </summary>
[Serializable]
public struct AxialCoord : IEquatable<AxialCoord>
{
    public readonly int q;
    public readonly int r;
    public readonly int s;

    public AxialCoord(int q, int r)
    {
        this.q = q;
        this.r = r;
        this.s = -q - r;
    }

    public AxialCoord(int q, int r, int s)
    {
        this.q = q;
        this.r = r;
        this.s = s;
    }

    /// <summary>
    /// Adds part by part, e.g. (1, 0, -1) + (0, -1, 1) gives (1, -1, 0).
    /// </summary>
    public static AxialCoord operator +(AxialCoord a, AxialCoord b)
    {
        return new AxialCoord(a.q + b.q, a.r + b.r, a.s + b.s);
    }

    public bool Equals(AxialCoord other)
    {
        return q == other.q && r == other.r && s == other.s;
    }

    public override bool Equals(object obj)
    {
        return obj is AxialCoord && Equals((AxialCoord)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(q, r, s);
    }

    /// <summary>
    /// Reads as "(q, r, s)", e.g. "(1, -1, 0)".
    /// </summary>
    public override string ToString()
    {
        return "(" + q + ", " + r + ", " + s + ")";
    }
}
