/// <summary>
/// One tournament player: user id, points, sitid and nickname.
/// </summary>
public class TournamentsPlayer
{
    public long uid;
    public int points;
    public int sitid;
    public string nickname;
}
