/// <summary>
/// Holds a string array of columns, set only by the one-argument constructor.
/// </summary>
public class CSearchPoint
{
    public string[] Columns;


    public CSearchPoint()
    {

    }

    public CSearchPoint(string[] Col)
    {
        Columns = Col;
    }
}
