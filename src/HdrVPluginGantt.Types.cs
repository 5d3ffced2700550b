/*
 * Holds two private parameter records for the plugin class and two sort comparers.
 * ivcGanttRestoreParams groups the size, date-range and scroll values of the view, and
 * ivcPrintParams groups the print settings. TaskComp and ResourceComp choose their ordering from a
 * public Condition field, which defaults to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using RemObjects.Hydra;
using System.Drawing.Printing;

using KS.Gantt;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;

namespace GanttPlugin 
{
	public partial class HdrVPluginGantt : VisualPlugin, IGanttInterface {
        private struct ivcGanttRestoreParams
        {
            public int DWidth;
            public int DHeight;
            public DateTime DStartDate;
            public DateTime DEndDate;
            public int DGWidth;
            public int DGHeight;
            public int DGScrollX;
            public int DGScrollY;
        }

        private struct ivcPrintParams
        {
            public bool PrintAll;
            public bool PrintTable;
            public int Scale;
            public DateTime StartDateRange;
            public DateTime EndDateRange;
            public string Pages;
            public bool EverywhereHeaders;
            public bool PageIndeces;
            public bool Header;
            public bool PrintRange;
            public int FromPage;
            public int ToPage;
            public string ProjectNameText;
            public string ProjectDescriptionText;
            public string ProjectOrganizationNameText;
        }
	}

    public class TaskComp : IComparer<TaskItem>
    {
        /// <summary>
        /// Only the value 1 changes the result. With 0 or any other value, every pair of tasks
        /// compares equal.
        /// </summary>
        public int Condition;

        public int Compare(TaskItem Task1, TaskItem Task2)
        {
            switch(Condition)
            {
            case 0:
                {
                    return 0;
                }
            case 1:
                {
                    // Visible tasks come before hidden ones, and two tasks with the same
                    // visibility compare equal.
                    if (Task1.Visible && !Task2.Visible)
                        return -1;
                    if (!Task1.Visible && Task2.Visible)
                        return 1;
                    return 0;
                }
            default:
                {
                    return 0;
                }
            }
        }
    }

    public class ResourceComp : IComparer<ResourceItem>
    {
        public int Condition;

        public int Compare(ResourceItem Resource1, ResourceItem Resource2)
        {
            switch(Condition)
            {
            // The operands are swapped, so names sort in descending order. For Text "A" and "B",
            // Compare(A, B) is "B".CompareTo("A"), which is positive, so B goes first. The Text of
            // the second resource must not be null.
            case 0:
                {
                    return Resource2.Text.CompareTo(Resource1.Text);
                }
            case 1:
                {
                    if (Resource1.Visible && !Resource2.Visible)
                        return -1;
                    if (!Resource1.Visible && Resource2.Visible)
                        return 1;
                    return 0;
                }
            default:
                {
                    // Any Condition other than 0 or 1 sorts by Text in ascending order, and here
                    // the Text of the first resource must not be null.
                    return Resource1.Text.CompareTo(Resource2.Text);
                }
            }
        }
    }
}
