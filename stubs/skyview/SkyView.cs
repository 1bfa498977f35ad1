// Stand-in for NASA's SkyView survey service (skyview.gsfc.nasa.gov), used by
// Chosa's download job, which reaches it through the http proxy setting.
// It is a tiny name table (read from the objects/*.csv files) and a plain
// star-field renderer, not the real survey.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SkyView
{
    public static class SkyViewServer
    {
        static readonly Dictionary<string, double[]> names = new Dictionary<string, double[]>();
        static readonly Dictionary<string, byte[]> images = new Dictionary<string, byte[]>();
        static readonly object gate = new object();
        static int counter = 0;
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        public static int Main(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: skyview.exe <port> <objectsFolder>"); return 1; }
            TcpListener listener = Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("skyview listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        // Loads the name table, starts listening on 127.0.0.1:port (0 = any free port)
        // and accepts connections on a background thread.
        public static TcpListener Start(int port, string objectsFolder)
        {
            LoadNames(objectsFolder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Thread t = new Thread(delegate () { AcceptLoop(listener); });
            t.IsBackground = true;
            t.Start();
            return listener;
        }

        static void LoadNames(string folder)
        {
            lock (gate)
            {
                foreach (string file in Directory.GetFiles(folder, "*.csv"))
                {
                    string[] lines = File.ReadAllLines(file);
                    for (int i = 1; i < lines.Length; i++)
                    {
                        string[] f = lines[i].Split(',');
                        string[] ra = f[4].Split(' '), de = f[5].Split(' ');
                        double raDeg = 15 * (double.Parse(ra[0], inv) + double.Parse(ra[1], inv) / 60 + double.Parse(ra[2], inv) / 3600);
                        double sign = de[0].StartsWith("-") ? -1 : 1;
                        double decDeg = sign * (Math.Abs(double.Parse(de[0], inv)) + double.Parse(de[1], inv) / 60 + double.Parse(de[2], inv) / 3600);
                        names[Key(f[2])] = new double[] { raDeg, decDeg };
                    }
                }
            }
        }

        static string Key(string name) { return name.Replace(" ", "").ToUpperInvariant(); }

        static void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; } // listener stopped
                Thread t = new Thread(delegate () { Handle(client); });
                t.IsBackground = true;
                t.Start();
            }
        }

        static void Handle(TcpClient client)
        {
            try
            {
                client.ReceiveTimeout = 10000;
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine() ?? "";
                string line;
                while ((line = reader.ReadLine()) != null && line != "") { } // skip headers
                string[] parts = requestLine.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "/";
                if (target.StartsWith("http://")) // proxy-style request line
                {
                    int slash = target.IndexOf('/', 7);
                    target = slash < 0 ? "/" : target.Substring(slash);
                }
                string path = target, query = "";
                int q = target.IndexOf('?');
                if (q >= 0) { path = target.Substring(0, q); query = target.Substring(q + 1); }

                byte[] body; string type; string status = "200 OK";
                byte[] jpg = null;
                lock (gate) { images.TryGetValue(path, out jpg); }
                // Only this query path and the images it has produced are served, and every other
                // path gets 404; the real SkyView site serves many other pages.
                if (path == "/cgi-bin/runquery.pl") { body = Encoding.UTF8.GetBytes(Query(ParseQuery(query))); type = "text/html"; }
                else if (jpg != null) { body = jpg; type = "image/jpeg"; }
                else { body = Encoding.UTF8.GetBytes("Not found\n"); type = "text/plain"; status = "404 Not Found"; }

                string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(body, 0, body.Length);
                stream.Flush();
            }
            catch (Exception e) { Console.Error.WriteLine("skyview: " + e.Message); }
            finally { client.Close(); }
        }

        static Dictionary<string, string> ParseQuery(string query)
        {
            Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in query.Split('&'))
            {
                if (pair == "") continue;
                int eq = pair.IndexOf('=');
                string k = eq < 0 ? pair : pair.Substring(0, eq);
                string v = eq < 0 ? "" : pair.Substring(eq + 1);
                result[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
            }
            return result;
        }

        static string Get(Dictionary<string, string> p, string key, string def)
        {
            string v;
            return p.TryGetValue(key, out v) && v != "" ? v : def;
        }

        /// <summary>
        /// Only position, pixels, size and Invert are read. Here every survey gives the same
        /// synthetic field, seeded from position and size, whereas the real SkyView draws its image
        /// from the survey named in the query.
        /// </summary>
        static string Query(Dictionary<string, string> p)
        {
            string position = Get(p, "position", "").Trim();
            double ra = 0, dec = 0;
            // A position is taken only as decimal "ra,dec" degrees or as a name from the csv
            // table, with spaces and case ignored; SkyView itself also resolves names through
            // astronomical name services and accepts sexagesimal coordinates.
            string[] radec = position.Split(',');
            bool found = radec.Length == 2
                && double.TryParse(radec[0].Trim(), NumberStyles.Float, inv, out ra)
                && double.TryParse(radec[1].Trim(), NumberStyles.Float, inv, out dec);
            if (!found)
            {
                double[] coords;
                lock (gate) { found = names.TryGetValue(Key(position), out coords); }
                if (found) { ra = coords[0]; dec = coords[1]; }
            }
            if (!found)
                return "<html><body>\n<p>Not found: " + WebUtility.HtmlEncode(position) + "</p>\n</body></html>\n";

            int pixels = int.Parse(Get(p, "pixels", "480"), inv);
            double size = double.Parse(Get(p, "size", "1").Split(',')[0], inv);
            bool invert = Get(p, "Invert", "0") == "1";

            byte[] jpg = Render(ra, dec, size, pixels, invert);
            string file;
            lock (gate) { counter++; file = "skv" + counter + ".jpg"; images["/tempspace/fits/" + file] = jpg; }

            StringBuilder sb = new StringBuilder();
            sb.Append("<html><head><script>\nvar x = new Object();\n");
            sb.Append("x['_crval1']='" + ra.ToString("0.######", inv) + "';\n");
            sb.Append("x['_crval2']='" + dec.ToString("0.######", inv) + "';\n");
            sb.Append("x['_output_ql']='../tempspace/fits/" + file + "';\n");
            sb.Append("</script></head><body>\n<img src=\"../tempspace/fits/" + file + "\">\n</body></html>\n");
            return sb.ToString();
        }

        static byte[] Render(double ra, double dec, double size, int pixels, bool invert)
        {
            string seedText = ra.ToString("0.####", inv) + "/" + dec.ToString("0.####", inv) + "/" + size.ToString("0.####", inv);
            int seed = 17;
            foreach (char c in seedText) seed = unchecked(seed * 31 + c); // stable across runs
            Random rnd = new Random(seed);
            int stars = (int)Math.Min(20000, 150 * size * size + 50);

            using (Bitmap bmp = new Bitmap(pixels, pixels, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.Clear(invert ? Color.White : Color.Black);
                    for (int i = 0; i < stars; i++)
                    {
                        int level = 90 + rnd.Next(166);
                        if (invert) level = 255 - level;
                        float r = (float)(0.5 + 2.0 * Math.Pow(rnd.NextDouble(), 4));
                        float x = (float)(rnd.NextDouble() * pixels), y = (float)(rnd.NextDouble() * pixels);
                        using (Brush b = new SolidBrush(Color.FromArgb(level, level, level)))
                            g.FillEllipse(b, x - r, y - r, 2 * r, 2 * r);
                    }
                    // soft grey blob for the target: concentric translucent discs
                    float c0 = pixels / 2f;
                    for (int k = 20; k >= 1; k--)
                    {
                        float r = pixels * 0.006f * k;
                        int grey = invert ? 60 : 200;
                        using (Brush b = new SolidBrush(Color.FromArgb(14, grey, grey, grey)))
                            g.FillEllipse(b, c0 - r, c0 - r, 2 * r, 2 * r);
                    }
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    bmp.Save(ms, ImageFormat.Jpeg);
                    return ms.ToArray();
                }
            }
        }
    }
}
