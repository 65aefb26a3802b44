using System.Windows.Forms;

namespace ShineNET
{
    /// <summary>
    /// This handler is parameterless and returns nothing, so it carries no data to its handler.
    /// </summary>
    public delegate void RSThreadHandler();
}
