namespace Welletec.GARVANEX.Common
{
    /// <summary>
    /// Разделы руководства пользователя, открываемые по F1 на вкладке с тем же именем.
    /// Значение - номер страницы в руководстве.
    /// </summary>
    public enum ReferencePoints
    {
        WarningTab = 1,
        IDTab,
        OSTab,
        EnvTab,
        HardTab,
        FileTab,
        SystemLogTab
    }
}
