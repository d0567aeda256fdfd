using System;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Перевод величин в текст для показа пользователю
    /// </summary>
    public static class Translation
    {
        /// <summary>
        /// Период в миллисекундах текстом: "1 сут. 2 ч 30 мин"
        /// </summary>
        public static string GetSystemTime(long milliseconds)
        {
            TimeSpan span = TimeSpan.FromMilliseconds(milliseconds);
            List<string> parts = new List<string>();
            if (span.Days > 0) parts.Add($"{span.Days} сут.");
            if (span.Hours > 0) parts.Add($"{span.Hours} ч");
            if (span.Minutes > 0) parts.Add($"{span.Minutes} мин");
            if (span.Seconds > 0 || parts.Count == 0) parts.Add($"{span.Seconds} с");
            return string.Join(" ", parts);
        }

        /// <summary>
        /// Размер в байтах текстом в килобайтах
        /// </summary>
        public static string ByteToKB(double bytes)
        {
            return $"{Math.Round(bytes / 1024):N0} КБ";
        }
    }
}
