/*
 * Builds a tree of TreeViewModel nodes from an event-log snapshot and colours two such trees
 * against each other. The context constructor stores the snapshot in DataContext and then builds
 * the tree. The root node is the snapshot, its children are the logs, and the grandchildren are
 * events with property leaves. CompareAndPaint walks two sections' trees together, marking nodes
 * eqv or noEqv.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections
{
    /// <summary>
    /// Логика взаимодействия для EventLog_Section.xaml
    /// </summary>
    public partial class EventLog_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Only loads the XAML, so the section tree stays empty until a context is supplied through
        /// the other constructor.
        /// </summary>
        public EventLog_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        public EventLog_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            DataContext = Context;
            // BuildSystem reads DataContext, so it has to be assigned first.
            BuildSystem();
        }

        private void BuildSystem()
        {
            if (DataContext != null)
            {
                // The context must be an EventLogSystemInfo, because any other type gives null
                // here and the header line below throws.
                Welletec.GARVANEX.SystemDiagnostic.EventLogSystemInfo EventLogs = DataContext as Welletec.GARVANEX.SystemDiagnostic.EventLogSystemInfo;
                TreeViewModel ThisNode = new TreeViewModel { DataContext = EventLogs, Header = $"{EventLogs.Tag} ({EventLogs.SystemTime})", IsExpanded = true };
                SectionTree.Add(ThisNode);

                if (EventLogs.EventLogs.Count > 0)
                {
                    foreach (Welletec.GARVANEX.SystemDiagnostic.EventLogInfo EventLog in EventLogs.EventLogs)
                    {
                        BuildLog(ThisNode, EventLog);
                    }
                }
            }
        }


        private void BuildLog(TreeViewModel ParentNode, object Context)
        {
            Welletec.GARVANEX.SystemDiagnostic.EventLogInfo EventLog = Context as Welletec.GARVANEX.SystemDiagnostic.EventLogInfo;
            // Log nodes start collapsed, unlike the expanded root.
            TreeViewModel ThisNode = new TreeViewModel { DataContext = EventLog, Header = $"{EventLog.EventLogName} ({EventLog.SystemTime})", IsExpanded = false };
            ParentNode.Add(ThisNode);

            if (EventLog.Events.Count > 0)
            {
                // Events are added newest first, in descending order of TimeCreated.
                foreach (Welletec.GARVANEX.SystemDiagnostic.EventInfo Event in EventLog.Events.OrderByDescending(i => i.TimeCreated))
                {
                    BuildEvent(ThisNode, Event);
                }
            }
        }


        private void BuildEvent(TreeViewModel ParentNode, object Context)
        {
            Welletec.GARVANEX.SystemDiagnostic.EventInfo Event = Context as Welletec.GARVANEX.SystemDiagnostic.EventInfo;
            TreeViewModel ThisNode = new TreeViewModel { DataContext = Event, Header = $"{Event.Id} ({Event.TimeCreated})", IsExpanded = false };
            // Each event node gets six property leaves in a fixed order: level, date/time, source,
            // event code, task category and details.
            BuildTreeView.BuildPropertyItem(ThisNode, "Уровень", Event.LevelDisplayName);
            BuildTreeView.BuildPropertyItem(ThisNode, "Дата и время", Event.TimeCreated);
            BuildTreeView.BuildPropertyItem(ThisNode, "Источник", Event.ProviderName);
            BuildTreeView.BuildPropertyItem(ThisNode, "Код события", Event.Id);
            BuildTreeView.BuildPropertyItem(ThisNode, "Категория задачи", Event.TaskDisplayName);
            BuildTreeView.BuildPropertyItem(ThisNode, "Подробности", Event.FormatDescription);

            ParentNode.Add(ThisNode);
        }


        /// <summary>
        /// Uses dynamic so the root pair and TreeViewModel pairs can share one path, with HasItems
        /// and Items resolved at runtime. Every child is compared with every child on the other
        /// side, and every pair is recursed into. For example, with current children A and B and
        /// compared children B' and C, where B equals B': A and C end up noEqv, while B and B' end
        /// up eqv.
        /// </summary>
        private void PaintCycle(dynamic CurrentNode, dynamic ComparedNode)
        {
            if (CurrentNode.HasItems && ComparedNode.HasItems)
            {
                foreach (TreeViewModel currentChild in CurrentNode.Items)
                {
                    foreach (TreeViewModel comparedChild in ComparedNode.Items)
                    {
                        // Nodes match when their DataContext values are equal, so equal events
                        // from two separately loaded reports are coloured as equal.
                        if (Equals(currentChild.DataContext, comparedChild.DataContext))
                        {
                            currentChild.Tint = compareResult.eqv;
                            comparedChild.Tint = compareResult.eqv;
                        }
                        else
                        {
                            // noEqv is written only when neither node is already eqv, so a later
                            // mismatch never overrides an earlier match.
                            if (currentChild.Tint != compareResult.eqv && comparedChild.Tint != compareResult.eqv)
                            {
                                currentChild.Tint = compareResult.noEqv;
                                comparedChild.Tint = compareResult.noEqv;
                            }
                        }

                        PaintCycle(currentChild, comparedChild);
                    }
                }
            }
            else
            {
                // When only one side has children, that whole subtree is marked noEqv, unless the
                // empty side is a TreeView.
                if (CurrentNode.HasItems && !(ComparedNode is TreeView))
                {
                    foreach (TreeViewModel e in CurrentNode.Items)
                    {
                        e.Tint = compareResult.noEqv;
                        PaintCycle(e, ComparedNode);
                    }
                }

                if (ComparedNode.HasItems && !(CurrentNode is TreeView))
                {
                    foreach (TreeViewModel e in ComparedNode.Items)
                    {
                        e.Tint = compareResult.noEqv;
                        PaintCycle(CurrentNode, e);
                    }
                }
            }
        }


        /// <summary>
        /// Both arguments must be EventLog_Section instances, because the as casts otherwise yield
        /// null. Painting starts from the two section trees.
        /// </summary>
        public void CompareAndPaint(object o1, object o2)
        {
            EventLog_Section CurrentSection = o1 as EventLog_Section;
            EventLog_Section ComparedSection = o2 as EventLog_Section;

            PaintCycle(CurrentSection.SectionTree, ComparedSection.SectionTree);
        }
    }
}
