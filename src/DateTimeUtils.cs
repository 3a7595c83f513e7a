/*
 * Keeps a shared application clock in the static appTime, so static helpers can read it without an
 * instance. initDefaultDateTime seeds the clock from a millisecond timestamp, and Update advances
 * it every frame. The conversion helpers map between DateTime and a millisecond count measured
 * from the Unix epoch in local time. The comparisons and isNewDay all measure against appTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DateTimeUtils : MonoBehaviour
{

    public static DateTimeUtils instance;
    private Text timeTxt;
    private Button Btn, Btn1;

    DateTime dTime;
    public static DateTime appTime;
    private void Awake()
    {
        instance = this;
    }

    void OnClick()
    {
        // Snapshots the clock so diff can later report the time elapsed since this moment.
        dTime = appTime;
    }
    void diff()
    {
        int s = compareDateTimeDifferSeconds(dTime);

        string str = "初始时间:" + appTime.ToString("yyyy-MM-dd HH:mm:ss") + "  \n";
        str += "相差" + s + "秒 \n";
        // Integer division truncates each unit: 3725 seconds prints as 62 minutes and 1 hour.
        str += "相差" + s / 60 + "分 \n";
        str += "相差" + s / 60 / 60 + "小时";
        timeTxt.text = str;
    }
    public void initDefaultDateTime(long appStartLongMillis)
    {
        // Sub-second precision is dropped, so 1500 ms becomes 1 second. The parsed epoch has
        // unspecified kind, which ToLocalTime treats as UTC before shifting it to local time.
        long startTime = appStartLongMillis / 1000;
        DateTime time = DateTime.Parse(DateTime.Now.ToString("1970-01-01 00:00:00")).AddSeconds(startTime);
        appTime = time.ToLocalTime();
    }
    void Start()
    {


    }
    /// <summary>
    /// 比较服务器时间返回相差秒数
    /// </summary>
    /// <param name="beforeDateTime">传入服务器DateTime</param>
    /// <returns></returns>
    public int compareDateTimeDifferSeconds(DateTime beforeDateTime)
    {
        // The result is positive when the argument is earlier than appTime. The long overload
        // subtracts the other way round.
        TimeSpan ts = appTime - beforeDateTime.ToLocalTime(); //	相差获取	

        return (int)ts.TotalSeconds;  	//相差秒数 
    }
    public int compareDateTimeDifferSeconds(long _time)
    {
        DateTime beforeDateTime = ConvertLongDateTime(_time);
        // Here the sign is reversed: the result is positive when the timestamp lies after appTime.
        TimeSpan ts = beforeDateTime.ToLocalTime() - appTime;  //	相差获取	

        return (int)ts.TotalSeconds;  	//相差秒数 
    }
    public string getDayString()
    {
        return appTime.ToString("yyyy-MM-dd");
    }
    public DateTime getCurrentDateTime()
    {
        return appTime;
    }
    public long getCurrentDateTimeLong()
    {
        return DateTimeUtils.ConvertDataTimeLong(appTime);
    }
    public static long getCurrentDateTimeLongStatic()
    {
        return DateTimeUtils.ConvertDataTimeLong(appTime);
    }
    void Update()
    {
        // Unscaled delta keeps the clock running while timeScale is zero or slowed. Added as ticks,
        // since AddSeconds rounds each step to whole milliseconds on Unity's runtime.
        appTime = appTime.AddTicks((long)(Time.unscaledDeltaTime * TimeSpan.TicksPerSecond));
    }
    /// <summary>
    /// 获取DateTime时间戳
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static long ConvertDataTimeLong(DateTime dt)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        TimeSpan toNow = dt.Subtract(dtStart);
        long timeStamp = toNow.Ticks;
        // Dropping the last four digits divides the ticks by 10,000, giving milliseconds: one
        // second is 10,000,000 ticks, which becomes 1000.
        timeStamp = long.Parse(timeStamp.ToString().Substring(0, timeStamp.ToString().Length - 4));
        return timeStamp;
    }
    //服务器与本地时间本地化
    public static DateTime ConvertLongDateTime(long d)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending four zeros multiplies by 10,000, turning milliseconds back into ticks, the
        // inverse of ConvertDataTimeLong.
        long lTime = long.Parse(d + "0000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }
    /// <summary>
    /// 判断是否是新的一天
    /// </summary>
    /// <param name="_buyTime"></param>
    /// <returns></returns>
    public static bool isNewDay(long _buyTime)
    {
        DateTime buytime = DateTimeUtils.ConvertLongDateTime(_buyTime);
        Debug.Log(">>>>>" + buytime + " " + appTime);
        Debug.Log(">>>" + buytime.Day + " " + appTime.Day);
        // Compares calendar dates only and ignores the time of day. An earlier year, month or day
        // returns true; the same date or a later one returns false.
        if (buytime.Year < appTime.Year)
        {
            return true;
        }
        if (buytime.Year == appTime.Year)
        {

            if (buytime.Month < appTime.Month)
            {
                return true;
            }
            if (buytime.Month == appTime.Month)
            {
                if (buytime.Day < appTime.Day)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}
