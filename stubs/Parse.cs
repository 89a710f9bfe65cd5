// Stand-in for the Parse client SDK (not served on NuGet): just what LeaderboardScript calls, each call handed
// on to a real parse-server over its REST API. Settings: PARSE_SERVER_URL (default
// http://127.0.0.1:1337/parse) and PARSE_APP_ID (default APP). A call is made when it is asked for, and
// the task it returns is already done; what the scripts continue with runs on the scripts' thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse {
    public class ParseException : Exception {
        /// <summary>
        /// Only the not-found code is named here, while the SDK's ErrorCode enum names many more
        /// server codes, so any other code the constructor casts in is an unnamed value.
        /// </summary>
        public enum ErrorCode { ObjectNotFound = 101 }
        public ErrorCode Code { get; }
        public ParseException(int code, string message) : base(code + ": " + message) { Code = (ErrorCode)code; }
    }

    public class ParseObject {
        public static string ServerUrl = Environment.GetEnvironmentVariable("PARSE_SERVER_URL") ?? "http://127.0.0.1:1337/parse";
        public static string ApplicationId = Environment.GetEnvironmentVariable("PARSE_APP_ID") ?? "APP";
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        internal readonly string className;
        public string ObjectId { get; private set; }

        public ParseObject(string className) { this.className = className; }

        public object this[string key] {
            get => fields[key];
            set => fields[key] = value;
        }

        public T Get<T>(string key) => (T)Convert.ChangeType(fields[key], typeof(T));

        public static ParseQuery<ParseObject> GetQuery(string className) => new ParseQuery<ParseObject>(className);

        /// <summary>Creates the object on the server, or updates it once it has an id.</summary>
        public Task SaveAsync() => Run(() => {
            string body = JsonSerializer.Serialize(fields);
            if (ObjectId == null) ObjectId = Send(HttpMethod.Post, "classes/" + className, body).GetProperty("objectId").GetString();
            else Send(HttpMethod.Put, "classes/" + className + "/" + ObjectId, body);
            return true;
        });

        internal static ParseObject Read(string className, JsonElement json) {
            var o = new ParseObject(className);
            foreach (var p in json.EnumerateObject()) {
                // createdAt, updatedAt and ACL are dropped and kept nowhere, unlike the SDK's
                // ParseObject, which exposes them through its CreatedAt, UpdatedAt and ACL
                // properties.
                if (p.Name == "objectId") o.ObjectId = p.Value.GetString();
                else if (p.Name != "createdAt" && p.Name != "updatedAt" && p.Name != "ACL") o.fields[p.Name] = p.Value.ValueKind switch {
                    JsonValueKind.String => p.Value.GetString(),
                    JsonValueKind.Number => p.Value.TryGetInt64(out long n) ? n : (object)p.Value.GetDouble(),
                    JsonValueKind.True => true,
                    JsonValueKind.False => false,
                    _ => p.Value.Clone(),
                };
            }
            return o;
        }

        internal static Task<T> Run<T>(Func<T> call) {
            try {
                return Task.FromResult(call());
            } catch (Exception e) {
                return Task.FromException<T>(e);
            }
        }

        /// <summary>One REST request; an answer other than 2xx is thrown as the server's code and error.</summary>
        internal static JsonElement Send(HttpMethod method, string path, string body = null) {
            var request = new HttpRequestMessage(method, ServerUrl.TrimEnd('/') + "/" + path);
            request.Headers.Add("X-Parse-Application-Id", ApplicationId);
            if (body != null) request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            using var answer = client.Send(request);
            var json = JsonDocument.Parse(new StreamReader(answer.Content.ReadAsStream()).ReadToEnd()).RootElement.Clone();
            if (!answer.IsSuccessStatusCode)
                throw new ParseException(json.TryGetProperty("code", out var code) ? code.GetInt32() : (int)answer.StatusCode,
                    json.TryGetProperty("error", out var error) ? error.ToString() : answer.ReasonPhrase);
            return json;
        }
    }

    public class ParseQuery<T> where T : ParseObject {
        readonly string className;
        readonly Dictionary<string, object> where = new Dictionary<string, object>();
        string order;
        int? skip, limit;

        internal ParseQuery(string className) { this.className = className; }

        ParseQuery<T> With(Action<ParseQuery<T>> change) {
            var q = new ParseQuery<T>(className) { order = order, skip = skip, limit = limit };
            foreach (var kv in where) q.where[kv.Key] = kv.Value;
            change(q);
            return q;
        }

        public ParseQuery<T> WhereEqualTo(string key, object value) => With(q => q.where[key] = value);
        public ParseQuery<T> OrderByDescending(string key) => With(q => q.order = "-" + key);
        public ParseQuery<T> Skip(int count) => With(q => q.skip = count);
        public ParseQuery<T> Limit(int count) => With(q => q.limit = count);

        JsonElement Query(bool count, int? limitTo) {
            var args = new List<string>();
            if (where.Count > 0) args.Add("where=" + Uri.EscapeDataString(JsonSerializer.Serialize(where)));
            if (order != null) args.Add("order=" + Uri.EscapeDataString(order));
            if (skip != null) args.Add("skip=" + skip);
            if (limitTo != null) args.Add("limit=" + limitTo);
            if (count) args.Add("count=1");
            return ParseObject.Send(HttpMethod.Get, "classes/" + className + (args.Count > 0 ? "?" + string.Join("&", args) : string.Empty));
        }

        IEnumerable<T> Results(JsonElement json) =>
            json.GetProperty("results").EnumerateArray().Select(r => (T)ParseObject.Read(className, r)).ToList();

        public Task<int> CountAsync() => ParseObject.Run(() => Query(true, 0).GetProperty("count").GetInt32());
        public Task<IEnumerable<T>> FindAsync() => ParseObject.Run(() => Results(Query(false, limit)));
        public Task<T> FirstAsync() => ParseObject.Run(() => Results(Query(false, 1)).FirstOrDefault() ?? throw new ParseException(101, "No results matched the query."));
        public Task<T> GetAsync(string objectId) => ParseObject.Run(() => (T)ParseObject.Read(className, ParseObject.Send(HttpMethod.Get, "classes/" + className + "/" + Uri.EscapeDataString(objectId))));
    }
}
