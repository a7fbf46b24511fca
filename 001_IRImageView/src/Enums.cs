/*
 * Named values for the view: mouse phases, the kind of object to draw, which kinds to show,
 * temperature unit, max/min/mid markers and the part of an object under the pointer.
 */
namespace IRImageView
{
    internal enum MouseType
    {
        None,
        Down,
        Up,
        Move
    }

    public enum IRObjType
    {
        None,
        Point,
        Line,
        Rect,
        PointToPoint
    }

    public enum IRObjShowType
    {
        None,
        All,
        Point,
        Line,
        Rect,
        PointToPoint
    }

    /// <summary>
    /// Values are powers of two so options combine, e.g. SHOW_MAX | SHOW_MIN is 3.
    /// </summary>
    [System.Flags]
    public enum IRShowTempMaxMin
    {
        SHOW_MAX = 1, SHOW_MIN = 2, SHOW_MID = 4
    }

    public enum TempType
    {
        C, F, K
    }

    public enum PointRect
    {
        None, Move, Point1, Point2, Point3, Point4,
        PointRecLeft, PointRecRight, PointRecTop, PointRecBottom
    }
}
