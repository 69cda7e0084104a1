// Stand-in for UnityEngine.Networking (UnityWebRequest over real HTTP, WWWForm) and JsonUtility (on Newtonsoft.Json,
// with Unity's rules: public and [SerializeField] fields, enums as numbers, no null [Serializable] field after FromJson).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
    }

    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                return Fields(type).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true))
                .Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly);
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            T result = JsonConvert.DeserializeObject<T>(json, settings);
            FillNulls(result, 0);
            return result;
        }

        static void FillNulls(object obj, int depth)
        {
            if (obj == null || depth > 10) return;
            if (obj is IList list)
            {
                foreach (object item in list) FillNulls(item, depth + 1);
                return;
            }
            Type type = obj.GetType();
            if (!type.IsClass || type == typeof(string) || !type.IsSerializable) return;
            foreach (FieldInfo f in Fields(type))
            {
                Type ft = f.FieldType;
                if (f.GetValue(obj) == null)
                {
                    if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft != typeof(string) && ft.IsClass && (ft.IsSerializable || typeof(IList).IsAssignableFrom(ft)) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(obj, Activator.CreateInstance(ft));
                }
                FillNulls(f.GetValue(obj), depth + 1);
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { return task.IsCompleted; } }
    }

    /// <summary>A real HTTP request; errors are reported as Unity reports them.</summary>
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        WWWForm form;

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds; 0 waits without end.</summary>
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest { url = uri, method = "POST", form = formData };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.task = Task.Run(Send);
            Host.requests.Add(op.task);
            return op;
        }

        async Task Send()
        {
            using (var cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
            {
                try
                {
                    // This stub always POSTs the form to url, whatever method holds, while Unity's
                    // UnityWebRequest sends the verb set in method.
                    HttpResponseMessage response = await client.PostAsync(url, form.Content(), cancel.Token);
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = await response.Content.ReadAsStringAsync(cancel.Token);
                    if (responseCode >= 400)
                    {
                        isHttpError = true;
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException)
                {
                    isNetworkError = true;
                    error = "Request timeout";
                }
                catch (HttpRequestException)
                {
                    isNetworkError = true;
                    error = "Cannot connect to destination host";
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
            }
            isDone = true;
        }

        /// <summary>
        /// Dispose does nothing in this stub; Unity's releases the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}
