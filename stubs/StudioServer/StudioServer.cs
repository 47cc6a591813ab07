// Stand-in for the studio's web scripts (BBMailer.php, chech_for_inapp.php, uploadGameData.php
// and the scripts that BBStaticCommon calls): an HttpListener on 127.0.0.1 that finds each script
// by its file name and does its work on what it is sent, keeping its files in a data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace StudioServer
{
    public class StudioServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly HashSet<string> purchases = new HashSet<string>();
        readonly HashSet<string> registered = new HashSet<string>();
        public readonly string dataFolder;
        public readonly int port;

        public StudioServer(int port, string dataFolder)
        {
            this.port = port;
            this.dataFolder = dataFolder;
            Directory.CreateDirectory(Path.Combine(dataFolder, "outbox"));
            Directory.CreateDirectory(Path.Combine(dataFolder, "uploads"));
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    _ = Task.Run(() => Handle(context));
                }
            });
        }

        /// <summary>Records a paid purchase. Only a test's own call does this: no request, start or setting.</summary>
        public void RecordPurchase(string nickname, string product)
        {
            lock (purchases)
            {
                purchases.Add(nickname + "\n" + product);
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Handle(HttpListenerContext context)
        {
            int status = 200;
            string answer;
            try
            {
                Dictionary<string, (string value, string file, byte[] data)> form = ReadForm(context.Request);
                string Field(string name) { return form.TryGetValue(name, out var f) ? f.value : string.Empty; }
                string script = Path.GetFileName(context.Request.Url.AbsolutePath);
                lock (purchases)
                {
                    switch (script)
                    {
                        case "BBMailer.php":
                            answer = Mail(Field);
                            break;
                        case "chech_for_inapp.php":
                            string key = Field("nickname") + "\n" + Field("inappid");
                            answer = !purchases.Contains(key) ? "0" : registered.Contains(key) ? "1" : "2";
                            break;
                        case "insert_nick_for_inapp.php":
                            registered.Add(Field("nickname") + "\n" + Field("inappid"));
                            answer = "*OK*";
                            break;
                        case "uploadGameData.php":
                            if (!form.TryGetValue("fileUpload", out var upload) || upload.file == null)
                            {
                                status = 400;
                                answer = "*ERROR* no file";
                                break;
                            }
                            File.WriteAllBytes(Path.Combine(dataFolder, "uploads", Path.GetFileName(upload.file)), upload.data);
                            answer = "*OK* " + upload.file;
                            break;
                        case "insert_new_apk_request.php":
                            answer = InsertRow(Path.GetFileName(Field("table")), Field("uniqueId"), Field("eMail"), Field("row"));
                            break;
                        case "get_global_general_info.php":
                            answer = Lookup("settings.txt", Field("key"), (prefix, key) => prefix == key);
                            break;
                        case "get_country_code.php":
                            string address = context.Request.RemoteEndPoint.Address.ToString();
                            answer = Lookup("countries.txt", address, (prefix, addr) => addr.StartsWith(prefix)) + ";" + address;
                            break;
                        default:
                            status = 404;
                            answer = "no script " + script;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                status = 500;
                answer = e.Message;
            }
            Console.WriteLine("StudioServer : " + context.Request.Url.AbsolutePath + " -> " + status + " " + answer);
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        string Mail(Func<string, string> field)
        {
            if (field("emailTo").Length == 0)
            {
                return "*ERROR* no emailTo";
            }
            StringBuilder mail = new StringBuilder();
            foreach (string name in new[] { "mailFrom", "mailFromName", "emailTo", "subject", "body", "imageBelow" })
            {
                mail.Append(name).Append(": ").Append(field(name)).Append('\n');
            }
            File.WriteAllText(Path.Combine(dataFolder, "outbox", DateTime.UtcNow.Ticks + "_" + Guid.NewGuid().ToString("N") + ".txt"), mail.ToString());
            return "*OK*";
        }

        /// <summary>One file per table in the data folder, one row a line; a uniqueId already there is refused.</summary>
        string InsertRow(string table, string uniqueId, string eMail, string row)
        {
            string file = Path.Combine(dataFolder, table + ".txt");
            if (File.Exists(file) && File.ReadLines(file).Any(line => line.Split('\t')[0] == uniqueId))
            {
                return "*ERROR* duplicate uniqueId";
            }
            File.AppendAllText(file, uniqueId + "\t" + eMail + "\t" + row + "\n");
            return "*OK*";
        }

        /// <summary>The value of the longest key=value line whose key fits; the data folder's copy of the file first.</summary>
        string Lookup(string fileName, string wanted, Func<string, string, bool> fits)
        {
            string file = Path.Combine(dataFolder, fileName);
            if (!File.Exists(file))
            {
                file = Path.Combine(AppContext.BaseDirectory, fileName);
            }
            return File.ReadLines(file).Where(line => !line.StartsWith("#") && line.Contains('='))
                .Select(line => line.Split('=', 2)).Where(kv => fits(kv[0], wanted))
                .OrderByDescending(kv => kv[0].Length).Select(kv => kv[1]).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>A multipart/form-data body: each part's field, and its file name and bytes for a file part.</summary>
        static Dictionary<string, (string value, string file, byte[] data)> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, (string, string, byte[])> form = new Dictionary<string, (string, string, byte[])>();
            Match boundary = Regex.Match(request.ContentType ?? string.Empty, "boundary=\"?([^\";]+)\"?");
            if (!boundary.Success)
            {
                return form;
            }
            MemoryStream buffer = new MemoryStream();
            request.InputStream.CopyTo(buffer);
            string body = Encoding.Latin1.GetString(buffer.ToArray());
            foreach (string part in body.Split("--" + boundary.Groups[1].Value))
            {
                int split = part.IndexOf("\r\n\r\n");
                if (split < 0)
                {
                    continue;
                }
                string headers = part.Substring(0, split);
                byte[] data = Encoding.Latin1.GetBytes(part.Substring(split + 4, part.Length - split - 6));
                Match file = Regex.Match(headers, "filename=\"?([^\";\r\n]+)\"?");
                string name = Regex.Match(headers, "[; ]name=\"?([^\";\r\n]+)\"?").Groups[1].Value;
                form[name] = (Encoding.UTF8.GetString(data), file.Success ? file.Groups[1].Value : null, data);
            }
            return form;
        }
    }
}
