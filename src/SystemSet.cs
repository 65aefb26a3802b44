// PLACEHOLDER (build skeleton): replaced by the SystemSet helper.
using System.Windows.Forms;
using ShineNET;
namespace InvSystemSet
{
    public class SystemSet : Form
    {
        public static bool sLoadSetFile() { ShineNetform.pDatapath = ShineNetform.pSetpath; ShineNetform.COMTimer = 2; ShineNetform.COMChangeCount = 1; ShineNetform.GraphStartYer = 2010; for (int i = 0; i < 6; i++) ShineNetform.netClientName[i] = ""; return System.IO.File.Exists(ShineNetform.pSetpath + "/ShineNETsys.ini"); }
        public static void sWriteSetFile() { }
        public static void netStopThred() { }
        public static bool StartListen() { return false; }
        public static bool ClientConnService() { return false; }
        public static void SeviceSendFunc(int client, string text) { }
    }
}
