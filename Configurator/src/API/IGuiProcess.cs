using System.Threading.Tasks;
using Galsanor.Meters;

namespace Configurator.API
{
    /// <summary>
    /// What ControlsInitializer reports to: the menu state, the end of a progress, and the grid's
    /// context menu.
    /// </summary>
    public interface IGuiProcess
    {
        void EnableButtons(Meter m);
        void BlockButtons();
        void EndProgress();
        Task ReadTagContextMenuHandler();
        Task WriteTagContextMenuHandler();
    }
}
