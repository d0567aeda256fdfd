using System;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Раздел отчета со временем начала и окончания сбора
    /// </summary>
    public abstract class TimeCollector : ValueObject
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }
}
