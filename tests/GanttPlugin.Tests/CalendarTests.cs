/*
 * Drives the plug-in's calendar methods through a Harness and checks them by calendar index: one
 * calendar exists from the start, and added ones take the next index. Task calendars, exceptions,
 * work days and working-hour slots are read back after each change. Each test disposes its own
 * Harness.
 */
using System;
using KS.Gantt.Calendars;
using Xunit;

namespace GanttPlugin.Tests
{
    public class CalendarTests
    {
        [Fact]
        public void HostManagesCalendars()
        {
            using (Harness h = new Harness())
            {
                h.Add("a", 0, 2);
                Assert.Equal(1, h.Plugin.GetCalendarCount());
                // Index 0 is already taken, so the new calendar gets 1; an unknown name gives -1.
                Assert.Equal(1, h.Plugin.AddCalendar("Shifts", "two shifts"));
                Assert.Equal("Shifts", h.Plugin.GetCalendarName(1));
                Assert.Equal(1, h.Plugin.FindCalendarByName("Shifts"));
                Assert.Equal(-1, h.Plugin.FindCalendarByName("None"));

                h.Plugin.SetTaskCalendar("a", 1);
                Assert.Equal("Shifts", h.Plugin.GetTaskCalendar("a"));
                // This call takes a name where SetTaskCalendar takes an index; the task's
                // "Calendar" property then reads as the index text "0".
                h.Plugin.SetTaskCalendarColumnValue("a", h.Plugin.GetCalendarName(0));
                Assert.Equal(h.Plugin.GetCalendarName(0), h.Plugin.GetTaskCalendar("a"));
                Assert.Equal("0", h.Plugin.GetItemPropertyText("a", "Calendar"));

                // The date goes in as an OLE Automation double and comes back as the same
                // DateTime, with one working-hours entry when the flag is true.
                h.Plugin.AddCalendarException(1, Harness.Day.ToOADate(), true);
                Calendar shifts = h.Chart.CalendarList[1];
                Assert.Equal(Harness.Day, shifts.Exceptions[0].Date);
                Assert.Single(shifts.Exceptions[0].WorkingHours);
                h.Plugin.ClearCalendarExceptions(1);
                Assert.Empty(shifts.Exceptions);

                // Two deletes on two calendars leave one, so only one of them takes effect.
                h.Plugin.DeleteCalendar(0);
                h.Plugin.DeleteCalendar(1);
                Assert.Equal(1, h.Plugin.GetCalendarCount());
            }
        }

        [Fact]
        public void WorkingDaysAndHours()
        {
            using (Harness h = new Harness())
            {
                h.Plugin.AddCalendar("Shifts", "");
                Assert.False(h.Plugin.IsWorkDayInCalendar(1, 1));
                Assert.True(h.Plugin.SetWorkDayInCalendar(1, 1, true));
                Assert.True(h.Plugin.IsWorkDayInCalendar(1, 1));
                double start, end;
                // Making day 1 a working day gives it one slot spanning the whole day.
                Assert.True(h.Plugin.GetWorkingHourInDayOfCalendar(1, 1, 0, out start, out end));
                Assert.Equal(new[] { 0.0, 24.0 }, new[] { start, end });

                // Slot 0 is replaced and slot index 5, past the end, adds 13–17 as slot 1. The
                // empty 9–9 slot is refused, so two slots remain.
                Assert.True(h.Plugin.SetWorkingHourInDayOfCalendar(1, 1, 0, 8, 12));
                Assert.True(h.Plugin.SetWorkingHourInDayOfCalendar(1, 1, 5, 13, 17));
                Assert.False(h.Plugin.SetWorkingHourInDayOfCalendar(1, 1, 0, 9, 9));
                Assert.Equal(2, h.Plugin.GetWorkingHourListCount(1, 1));
                Assert.True(h.Plugin.GetWorkingHourInDayOfCalendar(1, 1, 1, out start, out end));
                Assert.Equal(new[] { 13.0, 17.0 }, new[] { start, end });
                Assert.False(h.Plugin.GetWorkingHourInDayOfCalendar(1, 1, 2, out start, out end));

                Assert.False(h.Plugin.SetWorkDayInCalendar(5, 1, true));
                // Day number 7 is accepted, after which day 0 is expected to be a work day.
                Assert.True(h.Plugin.SetWorkDayInCalendar(1, 7, true));
                Assert.True(h.Plugin.IsWorkDayInCalendar(1, 0));
                h.Plugin.SetWorkDayInCalendar(1, 1, false);
                Assert.False(h.Plugin.IsWorkDayInCalendar(1, 1));

                // the default calendar's week and hours
                h.Plugin.SetWorkTime(9, 18);
                h.Plugin.SetWorkDayOfWeek(6, true);
                Assert.True(h.Plugin.IsWorkDayInCalendar(0, 6));
                Assert.True(h.Plugin.GetWorkingHourInDayOfCalendar(0, 6, 0, out start, out end));
                Assert.Equal(new[] { 9.0, 18.0 }, new[] { start, end });
                h.Plugin.SetWorkDayOfWeek(1, false);
                Assert.False(h.Plugin.IsWorkDayInCalendar(0, 1));
                Assert.Equal(0, h.Plugin.GetWorkingHourListCount(0, 1));
            }
        }
    }
}
