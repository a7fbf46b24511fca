/*
 * Appends timestamped text to a UTF-8 log file through one StreamWriter and one Mutex. Both are
 * static, so every logging instance shares the same file handle and lock. Open must run before
 * writes take effect. Until then, or after Close or a failed Open, the writer is null and writes
 * are silently dropped. Writer and WriterLine each hold the mutex while writing and release it
 * before rethrowing any error. Close flushes the buffered text and nulls the writer.
 */
using System;
using System.Text;

using System.IO;//Добавили пространство имен для чтения файлов
using System.Threading;//Пространство имен для потоков


namespace TorreVex
{
    public class logging
    {
        static string logFilePath = "log.txt";
        
        static Mutex logMutex = new Mutex();
        static StreamWriter sw = null;

        public void Open()
        {
            try
            {
                // For the default relative path "log.txt" the directory name is empty, so no
                // directory is created and the file goes in the current working directory.
                String dir = System.IO.Path.GetDirectoryName(logFilePath);
                if (dir != null && dir!=String.Empty)
                {
                    if (!System.IO.Directory.Exists(dir))
                    {
                        System.IO.Directory.CreateDirectory(dir);
                    }
                }
                
                // Append mode keeps earlier log contents, and any failure here is swallowed,
                // leaving sw null.
                sw = new System.IO.StreamWriter(logFilePath, true, Encoding.UTF8);
            }
            catch { }
        }

        public void Writer(string text) 
        {

            logMutex.WaitOne();
            if (logFilePath != String.Empty)
            {
                
                try
                {
                    if (sw != null)
                    {
                        // Writes go into the StreamWriter's buffer and reach the file when Close
                        // flushes them.
                        sw.Write(DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss] ") + text);
                    }
                }

                catch (Exception e)
                {
                    // The mutex is released before rethrowing so a failed write does not leave the
                    // lock held.
                    logMutex.ReleaseMutex();
                    throw new System.Exception(e.Message);
                }
            }
            logMutex.ReleaseMutex();
        }

        public void WriterLine(string text) 
        {
            logMutex.WaitOne();
            if (logFilePath != String.Empty)
            {
                // The CRLF is appended before the timestamp is added, so each call produces one
                // complete line.
                text += "\r\n";
                try
                {
                    if (sw != null)
                    {
                        sw.Write(DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss] ") + text);
                    }

                    
                }
                catch (Exception e)
                {
                    logMutex.ReleaseMutex();
                    throw new System.Exception(e.Message);
                }
            }
            logMutex.ReleaseMutex();
        }

        public void Close()
        {
            logMutex.WaitOne();
            if(sw != null)
            { 
            sw.Flush();
            sw.Close();
            sw = null;
            }
            logMutex.ReleaseMutex();
        }

    }
}
