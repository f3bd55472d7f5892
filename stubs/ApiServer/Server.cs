// Stand-in for the ticketing back end (auth, admin and user APIs), which cannot be had here.
// Server: HttpListener on 127.0.0.1 serving http://127.0.0.1:PORT/api (auth), /api/admin (envelope
// {data, status}) and /api/user (bare bodies), plus the revenue report page /admin/bao-cao-doanh-thu-ban-ve-theo-ca-user.
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ApiServer
{
    /// <summary>Dates go out as local clock time with no offset (never Z).</summary>
    public class LocalDateConverter : JsonConverter<DateTime>
    {
        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) => reader.GetDateTime();
        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options) => writer.WriteStringValue(value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff"));
    }

    /// <summary>One answer: a JSON value (wrapped in the admin envelope unless Bare), an empty body, a page, or an HTTP error.</summary>
    public class Reply
    {
        public int Code = 200;
        public object Body;
        public Type BodyType;
        public bool Bare;
        public bool Empty;
        public string Html;

        public static Reply Json<T>(T value, bool bare = false) => new Reply { Body = value, BodyType = typeof(T), Bare = bare };
        public static Reply None() => new Reply { Empty = true };
        public static Reply Status(int code) => new Reply { Code = code, Empty = true };
    }

    public class Envelope<T>
    {
        public T data { get; set; }
        public int status { get; set; } = 200;
    }

    public partial class Server
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions { PropertyNamingPolicy = null, PropertyNameCaseInsensitive = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping, Converters = { new LocalDateConverter() } };

        readonly HttpListener listener = new HttpListener();
        public readonly Store Store;
        public int Port { get; private set; }
        public string BaseUrl => "http://127.0.0.1:" + Port;

        Server(Store store, int port)
        {
            Store = store;
            Port = port;
        }

        /// <summary>Loads the seed (null = seed.json beside this assembly) and serves http://127.0.0.1:port/.</summary>
        public static Server Start(int port, string seedPath)
        {
            // CodeBase: the assembly's own folder even when a test runner shadow-copies it.
            seedPath = seedPath ?? Path.Combine(Path.GetDirectoryName(new Uri(typeof(Server).Assembly.CodeBase).LocalPath), "seed.json");
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedPath), Options);
            var server = new Server(new Store(seed), port);
            server.listener.Prefixes.Add(server.BaseUrl + "/");
            server.listener.Start();
            new Thread(server.Loop) { IsBackground = true, Name = "ApiServer" }.Start();
            return server;
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            var res = ctx.Response;
            try
            {
                Reply reply;
                try
                {
                    string body;
                    using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        body = r.ReadToEnd();
                    lock (Store)
                        reply = Route(ctx.Request, body);
                }
                catch (JsonException ex)
                {
                    reply = Reply.Status(400);
                    reply.Html = WebUtility.HtmlEncode(ex.Message);
                }
                res.StatusCode = reply.Code;
                byte[] bytes = new byte[0];
                if (reply.Html != null)
                {
                    res.ContentType = "text/html; charset=utf-8";
                    bytes = Encoding.UTF8.GetBytes(reply.Html);
                }
                else if (!reply.Empty)
                {
                    res.ContentType = "application/json; charset=utf-8";
                    object value = reply.Body;
                    Type type = reply.BodyType;
                    if (!reply.Bare)
                    {
                        type = typeof(Envelope<>).MakeGenericType(type);
                        value = Activator.CreateInstance(type);
                        type.GetProperty("data").SetValue(value, reply.Body);
                    }
                    bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value, type, Options));
                }
                res.ContentLength64 = bytes.Length;
                res.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("ApiServer: " + ex);
                try { res.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                try { res.Close(); } catch (Exception) { }
            }
        }

        /// <summary>The signed-in user of a bearer token, or null when the token is missing, unknown or expired.</summary>
        SeedUser Caller(HttpListenerRequest req)
        {
            string auth = req.Headers["Authorization"] ?? "";
            if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return null;
            return Store.Sessions.TryGetValue(auth.Substring(7).Trim(), out var s) && s.ExpiresAt > DateTime.Now ? s.User : null;
        }

        static T Read<T>(string body) where T : new() =>
            string.IsNullOrWhiteSpace(body) ? new T() : (JsonSerializer.Deserialize<T>(body, Options) ?? new T());
    }
}
