// Stand-in for Unity's WWW (a real HTTP GET) and AndroidJavaObject/AndroidJavaClass (the phone's clock only).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Starts the request at once; the frame loop waits on it when a coroutine yields it.
    public class WWW : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        private readonly Task task;
        private string failure;

        public WWW(string url)
        {
            task = Task.Run(() => Fetch(url.Contains("://") ? url : "http://" + url));
        }

        /// <summary>
        /// The frame loop waits here for a yielded request, as a real frame would last until a
        /// loopback answer is in.
        /// </summary>
        internal void Wait()
        {
            task.Wait();
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        // Null once done with a 2xx answer; otherwise the reason (status line or failure message).
        public string error
        {
            get { return isDone ? failure : null; }
        }

        // The client and its answer are released when the request ends; nothing is left to free.
        public void Dispose()
        {
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = Timeout;
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (TaskCanceledException)
            {
                failure = "Request timeout";
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }
    }

    public class AndroidJavaObject
    {
        protected string className;

        // No Java object can be made here; on the phone SystemClock has no public constructor either.
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new NotSupportedException("No Android here: new " + className);
        }

        protected AndroidJavaObject()
        {
        }

        // Only android.os.SystemClock.elapsedRealtime: the milliseconds since this machine booted.
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "android.os.SystemClock" && methodName == "elapsedRealtime")
            {
                return (T)Convert.ChangeType(Environment.TickCount64, typeof(T));
            }
            throw new NotSupportedException("No Android here: " + className + "." + methodName);
        }
    }

    // A Java class, for its static members.
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.className = className;
        }
    }
}
