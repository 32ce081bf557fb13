namespace ESECUpdateTool {
    using System;
    using System.IO;

    /// <summary>
    /// Builds a Batch Program which waits for this program to exit, overwrites itself, and then 
    /// call this program with the specified argument(s)
    /// </summary>
    public static class BatchBuilder {
        /// <summary>
        /// Batch commands use only the file name of targetPath, so the script must run with the
        /// target's directory as its working directory.
        /// </summary>
        public static void WriteBatch(String filePath, String targetPath, String newInstanceArg, Stream stream, String starter) {
            using (StreamWriter sw = new StreamWriter(stream)) {
                // The delete is retried until the file is gone, which makes the script wait for
                // the running tool to exit and release its own executable.
                sw.WriteLine(":retry");
                sw.WriteLine(String.Format("DEL \"{0}\"", Path.GetFileName(targetPath)));
                sw.WriteLine(String.Format("IF EXIST \"{0}\" GOTO :retry", Path.GetFileName(targetPath)));

                sw.WriteLine(String.Format("CD \"{0}\"", Path.GetDirectoryName(starter)));
                sw.WriteLine(String.Format("CALL \"{0}\"", Path.GetFileName(starter)));
                // Goes up two directory levels, which assumes starter sits two levels below the
                // target's directory.
                sw.WriteLine("CD \"..\\..\\\"");

                sw.WriteLine("SET tries=0");
                sw.WriteLine(":retry1");
                // Waits until the starter has put a new copy of the target back in place before
                // launching it, for two minutes at most: after a failed or cancelled install
                // nothing is launched.
                sw.WriteLine("SET /A tries+=1");
                sw.WriteLine("IF %tries% GTR 120 GOTO :done");
                sw.WriteLine(String.Format("IF NOT EXIST \"{0}\" (TIMEOUT /T 1 /NOBREAK > NUL & GOTO :retry1)", Path.GetFileName(targetPath)));

                sw.WriteLine(String.Format("CALL \"{0}\" {1}", Path.GetFileName(targetPath), newInstanceArg));
                sw.WriteLine(":done");

                // filePath is written as given, unlike the other paths, so the script deletes
                // itself last.
                sw.WriteLine(String.Format("DEL \"{0}\"", filePath));

                sw.Flush();
                sw.Close();
            }
        }

        public static void CreateBatch(String filePath, String targetPath, String newInstanceArg, String starter) {
            // FileMode.Create truncates any existing script of the same name.
            using (FileStream fs = File.Open(filePath, FileMode.Create, FileAccess.Write, FileShare.Read)) {
                WriteBatch(filePath, targetPath, newInstanceArg, fs, starter);
            }
        }
    }
}
