using System.Reflection;

[assembly: AssemblyTitle("ShineNET")]
[assembly: AssemblyProduct("ShineNET")]
[assembly: AssemblyVersion("1.0.0.0")]
