namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Получатель сведений о ходе долгой операции над отчетом; опрашивается из другого потока
    /// </summary>
    public class Informator
    {
        private volatile int percent;
        private volatile string message = "";

        public int Percent
        {
            get => percent;
            set => percent = value;
        }

        public string Message
        {
            get => message;
            internal set => message = value ?? "";
        }

        public void Clear()
        {
            percent = 0;
            message = "";
        }
    }
}
