/// <summary>
/// header.code of a reply without error.
/// </summary>
public class ClientError
{
    public const int NONE = 0;
}
