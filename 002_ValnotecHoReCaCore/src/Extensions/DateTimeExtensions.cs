/*
 * Provides month arithmetic on dates. BeginOfMonth drops the day and time, and EndOfMonth steps to
 * the next month's first day then back one day.
 */
using System;
using System.Threading;

namespace Valnotec.HoReCa.Core.Extensions
{
    public static class DateTimeExtensions
    {
        internal static DateTime BeginOfMonth(this DateTime d)
        {
            return new DateTime(d.Year, d.Month, 1);
        }

        internal static DateTime EndOfMonth(this DateTime d)
        {
            return d.AddMonths(1).BeginOfMonth().AddDays(-1);
        }

        /// <summary>
        /// Counts calendar-month boundaries and ignores days: November of one year to February of
        /// the next gives 12 + (2 - 11) = 3.
        /// </summary>
        public static int MonthsDiff(this DateTime d1, DateTime d2)
        {
            var calendar = Thread.CurrentThread.CurrentCulture.Calendar;
            return (calendar.GetYear(d2) - calendar.GetYear(d1)) * 12 + (calendar.GetMonth(d2) - calendar.GetMonth(d1));
        }
    }
}
