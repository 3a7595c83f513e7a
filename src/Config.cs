/*
 * Holds process-wide settings: server endpoints, session values such as token and uid, diamond
 * costs for task purchases, and size and timing values for game videos.
 */
using UnityEngine;

public class Config
{
	public const string TEXT_PLAYER = "user_hp11";

	public static string cpUrl = "http://game.example:19888";

	/// <summary>
	/// Const values such as VERSION and ServerIP are copied into callers at compile time, so
	/// changing them needs the callers rebuilt, unlike the static fields.
	/// </summary>
	public const string VERSION = "3.1";
    
    /// <summary>
    /// The URL fields start empty and token, uid and appid start at 0 or "0"; this class only
    /// declares them.
    /// </summary>
    public static string loginURL = string.Empty;

    public static string gameURL = string.Empty;

    public static string downLoadURL = string.Empty;

	public static string onlineVideoUrl = string.Empty;

	public static string localhost = "http://localhost:8888/";

    public static string runningURL = string.Empty;

	public static bool isGetUfileUrl = false;

    public static string token = "0";

    public static int channelid = 1000;

    public static string appid = "0";

    //服务器信息

    public const string ServerIP = "203.0.113.10";

    /// <summary>
    /// The port is kept as a string and must be parsed wherever a number is needed.
    /// </summary>
    public const string ServerPort = "9093";

    //设置心跳包发送额率 /S
    public static float HEART_BEAT_RATE = 3;
    
    public static long ptime = 0;

    public static long uid = 0;

    public static int type = 0;

    public static int TaskBuyTiLiUseDiamond = 20;

    public static int TaskBuyStaminaUseDiamond = 20;

	public static float GameVideoSize_finger = 1.1f;
	public static float GameVideoSize_coin = 2.0f;
	public static float GameVideoSize_dice = 1.36f;
	public static float GameInitTime = 0.8f;
	public static float GameHideTime = 0.6f;
}
