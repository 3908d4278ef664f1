// Stand-in for the brand's web server, which cannot be had: it serves the requests the app makes, each answer computed
// from its data folder and the request. The app posts its calls to /front/?m=interface with the action in the field "a".
//
// Any other GET of a path is a download of that file from the data folder (scene files, images).
//
// Data folder:
//   version.xml   <note><xml type="android" version="1.0.8" link="http://..." content="..." force="0"/></note>
//                 one entry per platform; a=version_ncheck&type=android answers with that entry.
//   product/<brandid>/<id>.jpg|png
//                 the brand's product pictures, by product id; a=imagesearch (brandid, image = the picture in base64)
//                 compares the picture with them and answers "1*id-x$id-x" (the products whose picture it is, x the
//                 similarity in percent, best first; "1*" for none) or "-1*message"; a=product&id=..&brandid=.. is the
//                 product's page (its QR link), with &type=peizhuanbao the address of its .jpg picture.
//   clicks.log    written: one line per a=product_click / a=scene_click report (action, id, user).
//   users/<name>/products_content.xml   the user's own products as the server keeps them: <note version="3"><item
//                 cid="U7" .../></note>. a=delproduct&id=..&name=..&version=.. removes the item and answers
//                 1*<version+1> (the file is rewritten with it); -1*<message> when the product is not there or the
//                 app's version of the list is not the server's.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;
using SkiaSharp;

public static class BrandServer
{
    public const int DefaultPort = 8077;

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
        string data = args.Length > 1 ? args[1] : "example/server";
        HttpListener listener = Start(port, data);
        Console.WriteLine("Brand server stand-in on http://127.0.0.1:" + port + "/ serving " + Path.GetFullPath(data));
        while (listener.IsListening) System.Threading.Thread.Sleep(1000);
    }

    /// <summary>Starts answering on 127.0.0.1:port from the data folder; stop it with listener.Stop().</summary>
    public static HttpListener Start(int port, string dataDir)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        string data = Path.GetFullPath(dataDir);
        new System.Threading.Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { break; }
                catch (ObjectDisposedException) { break; }
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Answer(context, data));
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context, string data)
    {
        int status = 200;
        byte[] body;
        try
        {
            NameValueCollection p = Parameters(context.Request);
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.RawUrl + " " + string.Join("&", p.AllKeys.Select(k => k + "=" + (p[k].Length > 60 ? p[k].Substring(0, 60) + "..." : p[k]))));
            body = context.Request.Url.AbsolutePath.StartsWith("/front/") ? Route(p, data, "http://" + context.Request.Url.Authority, ref status) : FileOf(data, context.Request.Url.AbsolutePath, ref status);
        }
        catch (Exception e)
        {
            status = 500;
            body = Encoding.UTF8.GetBytes(e.Message);
        }
        context.Response.StatusCode = status;
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    /// <summary>The query string and the posted form, together.</summary>
    static NameValueCollection Parameters(HttpListenerRequest request)
    {
        var p = HttpUtility.ParseQueryString(request.Url.Query);
        if (request.HasEntityBody && (request.ContentType ?? string.Empty).StartsWith("application/x-www-form-urlencoded"))
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                p.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
        }
        return p;
    }

    static byte[] Route(NameValueCollection p, string data, string self, ref int status)
    {
        switch (p["a"])
        {
            case "version_ncheck":
                return Encoding.UTF8.GetBytes(Version(data, p["type"]));
            case "product":
                string picture = "product/" + p["brandid"] + "/" + p["id"] + ".jpg";
                if (!File.Exists(Path.Combine(data, picture)))
                {
                    status = 404;
                    return Encoding.UTF8.GetBytes("no product " + p["id"]);
                }
                return Encoding.UTF8.GetBytes(p["type"] == "peizhuanbao" ? self + "/" + picture : "<html><body><img src='/" + picture + "'/></body></html>");
            case "delproduct":
                return Encoding.UTF8.GetBytes(DeleteUserProduct(data, p["name"], p["id"], p["version"]));
            case "product_click":
            case "scene_click":
                lock (data) File.AppendAllText(Path.Combine(data, "clicks.log"), p["a"] + " " + p["id"] + " " + p["username"] + "\n");
                return Encoding.UTF8.GetBytes("1");
            case "imagesearch":
                return Encoding.UTF8.GetBytes(ImageSearch(data, p["brandid"], p["image"]));
        }
        status = 404;
        return Encoding.UTF8.GetBytes("unknown request");
    }

    /// <summary>A file of the data folder, by its path.</summary>
    static byte[] FileOf(string data, string path, ref int status)
    {
        string file = Path.GetFullPath(Path.Combine(data, Uri.UnescapeDataString(path).TrimStart('/')));
        if (file.StartsWith(data) && File.Exists(file)) return File.ReadAllBytes(file);
        status = 404;
        return Encoding.UTF8.GetBytes("no file " + path);
    }

    /// <summary>Removes a user's product from the server's list of the user's products.</summary>
    static string DeleteUserProduct(string data, string user, string id, string version)
    {
        string file = Path.Combine(data, "users", user, "products_content.xml");
        lock (data)
        {
            var doc = new XmlDocument();
            if (File.Exists(file)) doc.Load(file);
            XmlElement note = doc.DocumentElement;
            XmlNode item = note == null ? null : note.SelectSingleNode("item[@cid='" + id + "']");
            if (item == null) return "-1*该产品不存在";
            if (note.GetAttribute("version") != version) return "-1*产品库已在其他设备上修改，请先同步产品库";
            note.RemoveChild(item);
            string next = (int.Parse(version) + 1).ToString();
            note.SetAttribute("version", next);
            doc.Save(file);
            return "1*" + next;
        }
    }

    /// <summary>The entry of version.xml for the platform, in the note/xml form the app reads.</summary>
    static string Version(string data, string type)
    {
        var doc = new XmlDocument();
        doc.Load(Path.Combine(data, "version.xml"));
        var answer = new XmlDocument();
        XmlElement note = answer.CreateElement("note");
        answer.AppendChild(note);
        foreach (XmlElement entry in doc.SelectNodes("note/xml"))
        {
            if (entry.GetAttribute("type") != type) continue;
            XmlElement xml = answer.CreateElement("xml");
            foreach (string name in new[] { "version", "link", "content", "force" })
                if (entry.HasAttribute(name)) xml.SetAttribute(name, entry.GetAttribute(name));
            note.AppendChild(xml);
        }
        return answer.OuterXml;
    }

    /// <summary>The products whose picture looks like the given one (mean difference of 16x16 thumbnails).</summary>
    static string ImageSearch(string data, string brand, string image)
    {
        float[] picture = Thumbnail(Convert.FromBase64String(image ?? string.Empty));
        if (picture == null) return "-1*no picture";
        string dir = Path.Combine(data, "product", brand ?? string.Empty);
        var found = new List<KeyValuePair<string, int>>();
        foreach (string file in Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0])
        {
            float[] product = Thumbnail(File.ReadAllBytes(file));
            if (product == null) continue;
            int similar = (int)Math.Round(100 - picture.Zip(product, (a, b) => Math.Abs(a - b)).Average() * 100 / 255);
            if (similar >= 90) found.Add(new KeyValuePair<string, int>(Path.GetFileNameWithoutExtension(file), similar));
        }
        return "1*" + string.Join("$", found.OrderByDescending(f => f.Value).Select(f => f.Key + "-" + f.Value));
    }

    static float[] Thumbnail(byte[] bytes)
    {
        using (SKBitmap bitmap = SKBitmap.Decode(bytes))
        {
            if (bitmap == null) return null;
            using (SKBitmap small = bitmap.Resize(new SKImageInfo(16, 16), SKSamplingOptions.Default))
                return small.Pixels.SelectMany(c => new float[] { c.Red, c.Green, c.Blue }).ToArray();
        }
    }
}
