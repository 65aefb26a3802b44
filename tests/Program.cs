using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ShineNET;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShineNET.Tests
{
    /// <summary>
    /// Runs the program's form in a fresh working folder, as a user starting ShineNET.exe there.
    /// </summary>
    static class App
    {
        public static string NewWorkFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "shinenet-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string lang = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LanugageData.xml");
            if (File.Exists(lang)) File.Copy(lang, Path.Combine(dir, "LanugageData.xml"));
            Directory.SetCurrentDirectory(dir);
            return dir;
        }

        public static ShineNetform Start()
        {
            ShineNetform form = new ShineNetform();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(target, args);
        }
    }
}
