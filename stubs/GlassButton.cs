// Stand-in for the Glass.GlassButton control library: the Designer only sets Button members,
// so a plain Button serves.
using System.Windows.Forms;

namespace Glass
{
    public class GlassButton : Button
    {
    }
}
