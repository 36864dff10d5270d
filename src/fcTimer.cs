/*
 * Keeps a game clock built from a server timestamp. Init stores server-local and UTC times along
 * with the device's DateTime.Now at that moment, and Now and GetUTCTime add the device time
 * elapsed since then. Other methods convert between Unix milliseconds and DateTime and format
 * durations as text, mostly through fcGameText templates with a {time} placeholder. Clear only
 * resets the initialised flag; the stored times are kept and still returned.
 */
using UnityEngine;
using System;
using System.Text;
using System.Globalization;

public class fcTimer : fcSingleton<fcTimer>
{
    private DateTime _utc_time;
    private DateTime _serverTime;
    private DateTime _setInterval;
    private bool _isInit;
    /// <summary>
    /// Whole hours added to UTC to get server-local time; GetUTCLabel also shows it.
    /// </summary>
    private int _timeZoneOffset;
    /// <summary>
    /// Reused by every GetTimeString(int) call instead of allocating a new builder.
    /// </summary>
    private StringBuilder _str_builder = new StringBuilder();

    public bool IsInit()
    {
        return _isInit;
    }

    public void Clear()
    {
        _isInit = false;
    }

    public void Init(long unixTime, int timeZoneOffset)
    {
        _isInit = true;
        _timeZoneOffset = timeZoneOffset;
        _setInterval = DateTime.Now;

        // The years, months, or days parameter is negative or greater than 10,000 years.
        _serverTime = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds((unixTime / 1000) + (_timeZoneOffset * 60 * 60)); // unix -> normal
        // unixTime is in milliseconds, and integer division drops the sub-second part, so
        // 1,700,000,000,999 ms becomes 1,700,000,000 s.
        _utc_time = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds((unixTime / 1000)); // unix -> normal
    }
    public void Init(DateTime serverTime)
    {
        _isInit = true;
        _utc_time = GetUTCTime();
        _setInterval = DateTime.Now;
        // This overload keeps the offset from the earlier Init and carries its UTC time forward
        // to now.
        _serverTime = serverTime;

    }

    /// <summary>
    /// Same conversion as Init; pass false to get UTC. With offset 9, 0 ms gives 09:00 on the epoch
    /// day.
    /// </summary>
    public DateTime MakeTime(long unixTime, bool is_include_timeZoneOffset = true)
    {
        if(is_include_timeZoneOffset)
            return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds((unixTime / 1000) + (_timeZoneOffset * 60 * 60));
        else
            return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds((unixTime / 1000));
    }

    public long MakeUnixTime(DateTime destTime)
    {
        // Returns milliseconds, with any fraction cut off by the cast; a DateTime already shifted
        // by the offset gives a value that many hours later.
        var timeSpan = (destTime - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds;

        return (long)timeSpan;
    }

    public DateTime Now()
    {
        // Advances with the device clock since Init, so changing the device clock moves this value
        // too.
        return _serverTime.AddSeconds((DateTime.Now - _setInterval).TotalSeconds);
    }

    //00:00:00
    public string GetTimeString(int time)
    {
        // Leading zero units are left out: 3725 gives "1 : 2 : 5", 65 gives "1 : 5", 3600 gives "1
        // : 0 : 0", and 0 or a negative value gives an empty string.
        int hour = 0;
        int minute = 0;
        int second = 0;

        int oneHour = 3600;
        if (time >= oneHour)
        {
            hour = time / oneHour;
            time %= oneHour;
        }

        int oneMinute = 60;
        if (time >= oneMinute)
        {
            minute = time / oneMinute;
            time %= oneMinute;
        }
        second = time;

        string_Expension.Reset(_str_builder) ;
        if (hour > 0)
        {
            _str_builder.Append(hour.ToString());
            _str_builder.Append(" : ");
        }
        if (minute > 0 || hour > 0)
        {
            _str_builder.Append(minute.ToString());
            _str_builder.Append(" : ");
        }

        if (second > 0 || minute > 0 || hour > 0)
        {
            _str_builder.Append(second.ToString());
        }
        return _str_builder.ToString();
    }
    public string GetTimeString(TimeSpan time, bool is_include_prev_time_char)
    {
        // Only the largest non-zero unit is shown, so 1 day 5 hours uses the days text with 1. A
        // span under a minute, including zero, falls through to seconds.
        string result = string.Empty;

        if (time.Days >= 1)
        {
            result = fcGameText.Instance.GetText("GT_Time_Days").Replace("{time}", time.Days.ToString());
        }
        else if (time.Hours >= 1)
        {
            result = fcGameText.Instance.GetText("GT_Time_Hours").Replace("{time}", time.Hours.ToString());
        }
        else if(time.Minutes >= 1)
        {
            result = fcGameText.Instance.GetText("GT_Time_Minutes").Replace("{time}", time.Minutes.ToString());
        }
        else
        {
            result = fcGameText.Instance.GetText("GT_Time_Seconds").Replace("{time}", time.Seconds.ToString());
        }

        return  is_include_prev_time_char ? fcGameText.Instance.GetText("GT_Prev_Time").Replace("{time}", result) : result; 
    }
    public string GetMaintanenceTImeString(TimeSpan time)
    {
        double total_seconds = time.TotalSeconds;
        string result = string.Empty;

        // Under 60 s still shows 1 minute, and under an hour shows whole minutes rounded down, so
        // 150 s gives 2. Longer spans show hours including days times 24 plus minutes, so 1 day 2
        // h 5 min gives 26 hours and 5 minutes.
        if (total_seconds < 60)
        {
            result = fcGameText.Instance.GetText("GT_Time_Minutes").Replace("{time}", ((int)1).ToString());
        }
        else if (total_seconds < 3600)
        {
            total_seconds -= (total_seconds % 60);
            result = fcGameText.Instance.GetText("GT_Time_Minutes").Replace("{time}", ((int)(total_seconds / 60)).ToString());
        }
        else
        {
            double hours = (time.Days * 24) + time.Hours;
            double minutes = time.Minutes;

            result = fcGameText.Instance.GetText("GT_Time_Hours").Replace("{time}", hours.ToString()) + " " + fcGameText.Instance.GetText("GT_Time_Minutes").Replace("{time}", minutes.ToString());
        }

        return result;
    }
    //HH:mm:ss
    public string GetTimeString2(int time)
    {
        // After splitting, the parts go to the TimeSpan formatter, so only one unit appears. 3725
        // gives the hours text with 1, and 90000 s becomes 25 hours, which TimeSpan turns into 1
        // day.
        int hour = 0;
        int minute = 0;
        int second = 0;

        int oneHour = 3600;
        if (time >= oneHour)
        {
            hour = time / oneHour;
            time %= oneHour;
        }

        int oneMinute = 60;
        if (time >= oneMinute)
        {
            minute = time / oneMinute;
            time %= oneMinute;
        }
        second = time;

        return GetTimeString(new TimeSpan(hour, minute, second), false);        
    }

    //00:00:00
    public string GetTimeShortString(double sec, bool include_hours = true, bool include_minutes = true, bool include_seconds = true)
    {
        // The span is zero for zero or negative input. Only the Hours, Minutes and Seconds
        // components are printed, so days drop out: 90061 s gives "01:01:01". The colon before
        // seconds is added only when minutes are included.
        string time_str = string.Empty;
        DateTime dt = GetUTCTime().AddSeconds(sec);
        TimeSpan ts = dt - GetUTCTime();
        if (ts.TotalSeconds <= 0)
            ts = new TimeSpan();

        if (include_hours)
        {
            time_str = ts.Hours.ToString("00");
        }

        if (include_minutes)
        {
            if (include_hours)
                time_str += ":";

            time_str += ts.Minutes.ToString("00");
        }

        if (include_seconds)
        {
            if (include_minutes)
                time_str += ":";

            time_str += ts.Seconds.ToString("00");
        }

        return time_str;
    }

    // 00:00 am
    public string GetUTCTimeShortString(long time)
    {
        // Uses the UTC value without the offset and the en-US short time pattern, so 13:05 gives
        // "1:05 PM".
        string short_time_str = MakeTime(time, false).ToString(CultureInfo.GetCultureInfo("en-US").DateTimeFormat.ShortTimePattern);
        return short_time_str;
    }

    public DateTime GetUTCTime()
    {
        return _utc_time.AddSeconds((DateTime.Now - _setInterval).TotalSeconds);
    }

    public string GetUTCTimeToString()
    {
        DateTime utc_time = GetUTCTime();
        return fcGameText.Instance.GetText("GT_Option_ServerTime").Replace("{time}", utc_time.ToString("yyyy-MM-dd\nHH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + GetUTCLabel());
    }

    public string GetUTCLabel()
    {
        // An offset of 9 gives "(UTC+9)", and -5 gives "(UTC-5)".
        if (_timeZoneOffset == 0)
            return "(UTC)";
        else if (_timeZoneOffset > 0)
            return "(UTC+" + _timeZoneOffset.ToString() + ")";

        return "(UTC-" + (-_timeZoneOffset).ToString() + ")";
    }

    // 차이값을 리턴하기 때문에 시점에 따라 값이 다르다.
    public TimeSpan GetRemainTimeFromCurTimeToMidnightTime_UTC(long time)
    {
        return GetRemainTimeFromCurTimeToMidnightTime_UTC(MakeTime(time, false));
    }

    // 차이값을 리턴하기 때문에 시점에 따라 값이 다르다.
    public TimeSpan GetRemainTimeFromCurTimeToMidnightTime_UTC(DateTime utc_time)
    {
        // Removes the time of day from the following day to get the next midnight after the given
        // time, then subtracts the current UTC clock. Given 22:30 and a current time of 22:30 that
        // day, it returns 1 h 30 min; the result turns negative once that midnight passes.
        DateTime next_day = utc_time.AddDays(1).Subtract(new TimeSpan(utc_time.Hour, utc_time.Minute, utc_time.Second));
        return next_day - GetUTCTime();
    }
}
