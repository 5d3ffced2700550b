// Stand-in for KS.Gantt (the Gantt chart and grid component), which no registry serves:
// calendars with their working days, working hours and exceptions, written from how src/ uses them.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace KS.Gantt.Calendars
{
    public class WorkingHour
    {
        public double StartHour { get; set; }
        public double EndHour { get; set; }

        public WorkingHour(double startHour, double endHour)
        {
            StartHour = startHour;
            EndHour = endHour;
        }
    }

    public class WorkingHourCollection : Collection<WorkingHour>
    {
    }

    public class WorkingDays
    {
        private readonly Dictionary<DayOfWeek, bool> marked = new Dictionary<DayOfWeek, bool>();
        private readonly Dictionary<DayOfWeek, WorkingHourCollection> hours = new Dictionary<DayOfWeek, WorkingHourCollection>();

        public void SetWorkingDay(DayOfWeek day, bool working)
        {
            marked[day] = working;
        }

        // A day works when it is marked working and holds at least one working hour.
        public bool IsWorkingDay(DayOfWeek day)
        {
            bool working;
            return marked.TryGetValue(day, out working) && working && WorkingHours(day).Count > 0;
        }

        public void AddWorkingHour(DayOfWeek day, WorkingHour hour)
        {
            WorkingHours(day).Add(hour);
        }

        public WorkingHourCollection WorkingHours(DayOfWeek day)
        {
            WorkingHourCollection list;
            if (!hours.TryGetValue(day, out list))
                hours[day] = list = new WorkingHourCollection();
            return list;
        }

        public void ClearWorkingHours(DayOfWeek day)
        {
            WorkingHours(day).Clear();
        }
    }

    public class CalendarException
    {
        public DateTime Date { get; set; }
        public bool IsWorkingDay { get; set; }
        public WorkingHourCollection WorkingHours { get; set; }
    }

    public class CalendarExceptionCollection : Collection<CalendarException>
    {
    }

    public class Calendar
    {
        public string Key { get; } = Guid.NewGuid().ToString();
        public string Text { get; set; } = "";
        public string Description { get; set; } = "";
        public WorkingDays WorkingDays { get; set; } = new WorkingDays();
        public CalendarExceptionCollection Exceptions { get; set; }

        public void SetWorkingDay(DayOfWeek day, bool working)
        {
            WorkingDays.SetWorkingDay(day, working);
        }

        public void AddWorkingHour(DayOfWeek day, WorkingHour hour)
        {
            WorkingDays.AddWorkingHour(day, hour);
        }
    }
}
