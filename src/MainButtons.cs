using System.Windows.Forms;

namespace MainButton
{
    /// <summary>
    /// The strip drawn behind the main form's tool buttons.
    /// </summary>
    public class MainButtons : UserControl
    {
    }
}
