namespace Velbelor.Windows.Interface.Tracking.VL
{
    using Foundation.Common.Tracking;

    /// <summary>
    ///     Интерфейс выбран виртуальный сервер.
    /// </summary>
    public interface IVirtualLocationSelected : IMetaEvent<IVirtualLocationSelected> {
        string Location { get; set; }
    }

    /// <summary>
    ///     Интерфейс пользователь перешел на страницу выбора виртуальных локаций.
    /// </summary>
    public interface ISelectVirtualLocation : IMetaEvent<ISelectVirtualLocation> {
        string Notes { get; set; }
    }
}
