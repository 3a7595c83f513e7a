/// <summary>
/// header.code of a successful reply.
/// </summary>
public class Code
{
    public const int OK = 0;
}
