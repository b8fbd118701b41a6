// Stand-ins for the two outside services that the page posts to, small HTTP servers on 127.0.0.1:
// KeyService for the product's key and expiry service, which refuses every request (HTTP 403) and
// never makes a key; BaiwangService for the Baiwang open API (POST /router/rest) with one account.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Selneza.Asp.Windows.Base
{
    public abstract class HttpStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        // url: any address on the server, e.g. the KEY_HTTP of the division.
        protected HttpStandIn(string url)
        {
            listener.Prefixes.Add(new Uri(url).GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                Respond(context.Request, body, context.Response);
                context.Response.Close();
            }
        }

        protected abstract void Respond(HttpListenerRequest request, string body, HttpListenerResponse response);

        protected static void Write(HttpListenerResponse response, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = "application/json; charset=utf-8";
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public class KeyService : HttpStandIn
    {
        public KeyService(string url) : base(url)
        {
        }

        protected override void Respond(HttpListenerRequest request, string body, HttpListenerResponse response)
        {
            Write(response, 403, "{\"message\":\"refused\"}");
        }
    }

    public class BaiwangService : HttpStandIn
    {
        private readonly string username;
        private readonly string passwordHash;
        private readonly string clientId;
        private readonly string clientSecret;
        private readonly HashSet<string> accessTokens = new HashSet<string>();
        private readonly HashSet<string> refreshTokens = new HashSet<string>();
        private int lastInvoiceNo;

        public BaiwangService(string url, string username, string password, string salt, string clientId, string clientSecret) : base(url)
        {
            this.username = username;
            this.passwordHash = Hex(SHA1.Create(), Hex(MD5.Create(), password + salt));
            this.clientId = clientId;
            this.clientSecret = clientSecret;
        }

        private static string Hex(HashAlgorithm algorithm, string text)
        {
            using (algorithm)
            {
                return BitConverter.ToString(algorithm.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
            }
        }

        protected override void Respond(HttpListenerRequest request, string body, HttpListenerResponse response)
        {
            var query = request.QueryString;
            JObject data;
            try
            {
                data = JObject.Parse(body);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                data = new JObject();
            }
            JObject answer;
            lock (accessTokens)
            {
                if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/router/rest")
                {
                    answer = Failure("unknown call");
                }
                else if (query["method"] == "baiwang.oauth.token")
                {
                    answer = Token(query["grant_type"], query["client_id"], query["refresh_token"], data);
                }
                else if (query["method"] == "baiwang.output.invoice.issue")
                {
                    answer = Issue(query["token"], data);
                }
                else
                {
                    answer = Failure("unknown method");
                }
            }
            answer["requestId"] = Guid.NewGuid().ToString("N");
            Write(response, 200, answer.ToString());
        }

        private JObject Token(string grantType, string client, string refreshToken, JObject data)
        {
            bool granted = client == clientId && (string)data["client_secret"] == clientSecret
                && (grantType == "password" && (string)data["username"] == username && (string)data["password"] == passwordHash
                    || grantType == "refresh_token" && refreshToken != null && refreshTokens.Remove(refreshToken));
            if (!granted)
            {
                return Failure("invalid grant");
            }
            string access = Guid.NewGuid().ToString("N");
            string refresh = Guid.NewGuid().ToString("N");
            accessTokens.Add(access);
            refreshTokens.Add(refresh);
            return new JObject
            {
                ["success"] = true,
                ["response"] = new JObject { ["access_token"] = access, ["refresh_token"] = refresh, ["expires_in"] = 86400 }
            };
        }

        private JObject Issue(string token, JObject data)
        {
            string serialNo = (string)data.SelectToken("data.serialNo");
            if (token == null || !accessTokens.Contains(token) || string.IsNullOrEmpty(serialNo))
            {
                return Failure("invalid token or invoice");
            }
            string invoiceNo = DateTime.Today.ToString("yyMMdd") + (++lastInvoiceNo).ToString("D14");
            return new JObject
            {
                ["success"] = true,
                ["response"] = new JObject
                {
                    ["success"] = new JArray(new JObject { ["invoiceNo"] = invoiceNo, ["serialNo"] = serialNo }),
                    ["fail"] = new JArray()
                }
            };
        }

        private static JObject Failure(string message)
        {
            return new JObject { ["success"] = false, ["errorResponse"] = new JObject { ["message"] = message } };
        }
    }
}
