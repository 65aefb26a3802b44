// PLACEHOLDER (build skeleton): replaced by its helper.
using System.Windows.Forms;
namespace ShineNET
{
    public class RigistForm : Form
    {
        public RigistForm(ShineNetform owner) { }
    }
}
