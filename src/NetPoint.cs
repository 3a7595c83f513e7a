/// <summary>
/// Integer x and y coordinates, both set by the constructor.
/// </summary>
public class NetPoint
{

    public int mXCoord;

    public int mYCoord;

    public NetPoint(int x, int y)
    {
        mXCoord = x;
        mYCoord = y;
    }
}
