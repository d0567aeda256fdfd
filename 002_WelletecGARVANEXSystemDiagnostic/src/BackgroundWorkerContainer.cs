/*
 * Bundles a BackgroundWorker with a display name, start, status and end message strings, and a
 * flag for whether those messages are shown. The first constructor attaches the DoWork,
 * ProgressChanged and RunWorkerCompleted handlers at once and sets fixed default start and end
 * messages. The second constructor takes all four strings but attaches no handlers, so the worker
 * does nothing until SetHandlers is called.
 */
using System.ComponentModel;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class BackgroundWorkerContainer
    {
        public BackgroundWorker Worker { get; private set; }

        public string Name { get; private set; }

        public string StartMessage { get; private set; }

        public string StatusMessage { get; private set; }

        public string EndMessage { get; private set; }

        public bool ShowMessages { get; private set; }
        public BackgroundWorkerContainer(string Name, 
                                         string StatusMessage,
                                         DoWorkEventHandler DoWorkEventHandler,
                                         ProgressChangedEventHandler ProgressChangedEventHandler,
                                         RunWorkerCompletedEventHandler CompletedEventHandler)
        {            
            this.Name = Name;
            this.StatusMessage = StatusMessage;

            StartMessage = "Начало сбора информации";
            EndMessage = "Сбор информации завершен";

            ShowMessages = true;

            // Progress reporting is turned on because BackgroundWorker.ReportProgress throws
            // InvalidOperationException when WorkerReportsProgress is false.
            Worker = new BackgroundWorker() { WorkerReportsProgress = true };
            Worker.DoWork += DoWorkEventHandler;
            Worker.ProgressChanged += ProgressChangedEventHandler;
            Worker.RunWorkerCompleted += CompletedEventHandler;
        }

        public BackgroundWorkerContainer(string Name,
                                         string StartMessage,
                                         string StatusMessage,
                                         string EndMessage)
        {
            this.Name = Name;
            this.StartMessage = StartMessage;
            this.StatusMessage = StatusMessage;
            this.EndMessage = EndMessage;

            ShowMessages = true;

            Worker = new BackgroundWorker() { WorkerReportsProgress = true };
        }

        public void SetHandlers(DoWorkEventHandler DoWorkEventHandler,
                                ProgressChangedEventHandler ProgressChangedEventHandler,
                                RunWorkerCompletedEventHandler CompletedEventHandler)
        {
            // Handlers are added with +=. Calling SetHandlers twice, or after the first
            // constructor, attaches them again, and each event then invokes both copies.
            Worker.DoWork += DoWorkEventHandler;
            Worker.ProgressChanged += ProgressChangedEventHandler;
            Worker.RunWorkerCompleted += CompletedEventHandler;
        }

        public void SetShowMessages(bool Key)
        {
            // ShowMessages starts as true in both constructors, and this method is the only way to
            // change it afterwards.
            ShowMessages = Key;
        }        
    }
}
