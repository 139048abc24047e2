/*
 * Starts a local PHP web server for the bundled app from the runtime folder, unless something
 * already answers on port 8765, then opens the dashboard in the default browser. Ready is checked
 * before starting, polled while waiting and checked once more before the browser opens. Any
 * exception is shown in a message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Net;

static class CampusLauncher {
    [STAThread]
    static void Main() {
        // Lifts legacy path limits so the deep vendor path still resolves when the install folder
        // is itself deep.
        AppContext.SetSwitch("Switch.System.IO.UseLegacyPathHandling", false);
        AppContext.SetSwitch("Switch.System.IO.BlockLongPaths", false);
        try {
            string root = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string app = Path.Combine(root, "app");
            string url = "http://127.0.0.1:8765";
            if (!Ready(url)) {
                ProcessStartInfo info = new ProcessStartInfo(Path.Combine(root, "runtime", "php.exe"), "-c \"" + Path.Combine(root, "runtime", "php.ini") + "\" -S 127.0.0.1:8765 \"" + Path.Combine(app, "vendor", "laravel", "framework", "src", "Illuminate", "Foundation", "resources", "server.php") + "\"");
                info.WorkingDirectory = Path.Combine(app, "public"); info.UseShellExecute = false; info.CreateNoWindow = true;
                Process.Start(info);
                // Polls up to 40 times at 500 ms, roughly 20 seconds plus probe time, where each
                // probe may take up to 1.5 seconds.
                for (int i = 0; i < 40 && !Ready(url); i++) Thread.Sleep(500);
            }
            if (!Ready(url)) throw new IOException("CampusOne could not start. Check that port 8765 is free. Contact support if this continues.");
            ProcessStartInfo openInfo = new ProcessStartInfo(url + "/dashboard");
            openInfo.UseShellExecute = true;
            Process.Start(openInfo);
        } catch (Exception ex) { MessageBox.Show(ex.Message, "Drarazo CampusOne"); }
    }
    /// <summary>
    /// A port counts as ready only if its response body contains "CampusOne", so another service on
    /// the port is not mistaken for it; any exception, including an error status, yields false.
    /// </summary>
    static bool Ready(string url) {
        try {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 1500;
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd().Contains("CampusOne");
        } catch { return false; }
    }
}
