/*
 * Checks that DateTimeUtils round-trips a millisecond stamp through appTime and tells stamps from
 * the same day apart from stamps of earlier days.
 */
using System;
using Xunit;

public class DateTimeUtilsTests
{
    [Fact]
    public void ServerMillisecondsRoundTripAndADayLaterIsANewDay()
    {
        long now = DateTimeUtils.ConvertDataTimeLong(new DateTime(2026, 3, 10, 12, 0, 0));
        DateTimeUtils.appTime = DateTimeUtils.ConvertLongDateTime(now);
        Assert.Equal(now, DateTimeUtils.getCurrentDateTimeLongStatic());
        Assert.False(DateTimeUtils.isNewDay(now - 3600 * 1000));
        // From 12:00, one hour back is 11:00 the same day, while thirteen hours back is 23:00 the
        // day before.
        Assert.True(DateTimeUtils.isNewDay(now - 13 * 3600 * 1000));
        Assert.True(DateTimeUtils.isNewDay(DateTimeUtils.ConvertDataTimeLong(new DateTime(2025, 12, 31, 23, 0, 0))));
    }
}
