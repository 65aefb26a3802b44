// PLACEHOLDER (build skeleton): replaced by the tiles helper.
using System.Windows.Forms;
namespace InverterView
{
    public class InverterCtr : UserControl
    {
        public byte Bindex;
        public void UpInvV(int i, string text) { }
        public void UpState(byte state, string text) { }
        public void ShowPText(string[,] text) { }
        public void InitalWatt() { }
        public void GraphWatt(int x, int percent) { }
    }
}
