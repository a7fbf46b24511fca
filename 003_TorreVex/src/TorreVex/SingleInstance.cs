/*
 * Keeps one running instance per name. The first caller creates and owns a named mutex and starts
 * a background thread that accepts named-pipe connections in a loop. A later caller finds the
 * mutex already present, connects to that pipe, writes its command-line arguments joined by
 * newlines, and returns false so it can exit. The listener splits each message back into a list
 * and passes it to onArgs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace TorreVex
{
    /// <summary>
    /// 单实例：第一个实例占用命名互斥量并监听命名管道，后启动的实例把命令行参数发给它后退出
    /// </summary>
    public static class SingleInstance
    {
        /// <summary>
        /// Held in a static field so the owned mutex stays referenced for as long as the first
        /// instance runs.
        /// </summary>
        private static Mutex mutex;

        /// <summary>
        /// 第一个实例返回true，之后收到的参数交给onArgs；其余实例转交参数后返回false
        /// </summary>
        public static bool InitializeAsFirstInstance(string name, Action<IList<string>> onArgs)
        {
            bool created;
            mutex = new Mutex(true, name + "_SingleInstance", out created);
            if (created)
            {
                Thread listener = new Thread(() => Listen(name, onArgs)) { IsBackground = true };
                listener.Start();
                return true;
            }
            using (NamedPipeClientStream client = new NamedPipeClientStream(".", name + "_SingleInstance", PipeDirection.Out))
            {
                // Waits up to 3000 ms for the first instance's pipe; a timeout throws to the
                // caller.
                client.Connect(3000);
                // Element 0 of GetCommandLineArgs is the program path and is skipped. Arguments
                // a.jpg and b.jpg are sent as "a.jpg\nb.jpg", and no arguments send an empty
                // string.
                using (StreamWriter writer = new StreamWriter(client))
                    writer.Write(string.Join("\n", Environment.GetCommandLineArgs(), 1, Environment.GetCommandLineArgs().Length - 1));
            }
            return false;
        }

        private static void Listen(string name, Action<IList<string>> onArgs)
        {
            while (true)
            {
                // A new server stream is created for each connection. ReadToEnd returns once the
                // client disposes its writer; the stream is then disposed and the loop listens
                // again.
                using (NamedPipeServerStream server = new NamedPipeServerStream(name + "_SingleInstance", PipeDirection.In))
                {
                    server.WaitForConnection();
                    string text = new StreamReader(server).ReadToEnd();
                    // onArgs runs on this background thread, not the UI thread. Empty entries are
                    // dropped, so a message with no arguments yields an empty list.
                    onArgs(text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
                }
            }
        }
    }
}
