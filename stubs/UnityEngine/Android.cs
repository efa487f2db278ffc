// Stand-in for the Unity engine's Android bridge (not Unity's code): the calls of AndroidJavaClass
// and AndroidJavaObject run for real in a JVM (the JDK's java) over the compiled classes of
// src/Plugins/Android and stubs/java, through stubs/java/Bridge.java, one request a line.
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class AndroidJNI
    {
        static Process java;
        static string music;

        /// <summary>Starts the JVM, again when the phone's music folder (PHONE_MUSIC) has changed since.</summary>
        public static int AttachCurrentThread()
        {
            string folder = Environment.GetEnvironmentVariable("PHONE_MUSIC");
            if (java != null && !java.HasExited && folder == music) return 0;
            java?.Kill();
            string classes = typeof(AndroidJNI).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "JavaClasses").Value;
            java = Process.Start(new ProcessStartInfo("java", new[] { "-cp", classes, "Bridge" })
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
            });
            music = folder;
            return 0;
        }

        internal static object Request(string request, object[] args)
        {
            AttachCurrentThread();
            java.StandardInput.WriteLine(request + string.Concat(args.Select(a => " " + Encode(a))));
            string reply = java.StandardOutput.ReadLine();
            switch (reply[0])
            {
                case 'e': throw new Exception("Java: " + Decode(reply));
                case 'n': return null;
                case 'o': return new AndroidJavaObject(reply.Substring(1));
                case 'i': return int.Parse(reply.Substring(1));
                case 'a': return reply.Split(' ').Skip(1).Select(Decode).ToArray();
                default: return Decode(reply);
            }
        }

        static string Encode(object arg) => arg is AndroidJavaObject o ? "o" + o.target
            : arg is int i ? "i" + i : "s" + Convert.ToHexString(Encoding.UTF8.GetBytes(arg.ToString()));
        static string Decode(string item) => Encoding.UTF8.GetString(Convert.FromHexString(item.Substring(1)));
    }

    public class AndroidJavaObject
    {
        /// <summary>The bridge's number for the object, or the class's name.</summary>
        internal readonly string target;
        internal AndroidJavaObject(string target) { this.target = target; }
        public T Call<T>(string methodName, params object[] args) => (T)AndroidJNI.Request("call " + target + " " + methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => (T)AndroidJNI.Request("get " + target + " " + fieldName, new object[0]);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
