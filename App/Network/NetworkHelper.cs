/*
 * Checks connectivity and talks to one fixed HTTP host whose endpoint URLs are built once in the
 * static constructor. IsOnline asks the operating system's connection state through wininet, and
 * CanReachHost pings the host. DownloadString and PostForm fetch or post text. Both return an
 * empty string on failure, so callers cannot tell an error from an empty reply.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;

namespace App.Network
{
    class NetworkHelper
    {
        public static string SignedUrl;
        public static string PrimaryEndpoint;
        public static string SecondaryEndpoint;
        public static string FallbackEndpoint;
        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        private extern static bool InternetGetConnectedState(out int flags, int reserved);//测试是否能连接网络
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsOnline()
        {
            int xianShi = 0;
            // The flags filled in by InternetGetConnectedState are ignored; only the return value
            // decides the result.
            if (InternetGetConnectedState(out xianShi, 0)) return true;
            else return false;
        }
        static string Scheme, Host;
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        static NetworkHelper()
        {
            // Scheme holds a single slash and every URL adds the second one, so Scheme + "/" +
            // Host forms a normal http URL.
            Scheme = "http:/";
            Host = "licenseserver.example";
            SignedUrl = Scheme + "/" + Host + "/api/feedback/backlist.json";
            PrimaryEndpoint = Scheme + "/" + Host + "/api/loader/licenselist.json";
            SecondaryEndpoint = Scheme + "/" + Host + "/api/loader/TestDownload.json";
            FallbackEndpoint = Scheme + "/" + Host + "/api/loader/iplist.json";
        }

        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CanReachHost()
        {
            var ping = new Ping();
            try
            {
                // The URL is parsed only to pull out the host name for the ping. Any thrown
                // exception returns false, as does any non-success status.
                var reply = (ping).Send(new Uri(Scheme + "/" + Host).Host);
                if (reply.Status == IPStatus.Success) { return true; }
            }
            catch
            {
                return false;
            }
            return false;
        }
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string DownloadString(string url)
        {
            try
            {
                // DefaultCredentials sends the current user's credentials if the server asks for
                // authentication.
                using (var client = new WebClient { Credentials = CredentialCache.DefaultCredentials })
                {
                    var data = client.DownloadData(url);
                    var text = Encoding.UTF8.GetString(data);
                    if (text.Length < 0)
                    {
                        return "";
                    }
                    return text;
                };
            }
            catch (WebException)
            {
                // Only WebException is turned into an empty string; other exceptions reach the
                // caller.
                return "";
            }
        }
        //使用 post 实现网络请求，获取返回的对象
        [System.Runtime.CompilerServices.MethodImpl(MethodImplOptions.NoInlining)]
        public static string PostForm(string url, string body)
        {
            try
            {
                //创建POST方式的HTTP请求
                var request = HttpWebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/json";
                var bodyBytes = Encoding.UTF8.GetBytes(body);//获取字符串数据信息
                // ContentLength must equal the number of bytes written next, so it is computed
                // from the same UTF-8 encoding of body.
                request.ContentLength = Encoding.UTF8.GetByteCount(body);
                request.GetRequestStream().Write(bodyBytes, 0, bodyBytes.Length);

                var response = request.GetResponse();
                var responseStream = response.GetResponseStream();
                var reader = new StreamReader(responseStream, Encoding.GetEncoding("utf-8"));
                string result = reader.ReadToEnd();
                reader.Close();
                responseStream.Close();
                return result;
            }
            catch (Exception)
            {
                // Every failure, including an error HTTP status that GetResponse throws for,
                // becomes an empty string.
                return "";
            }
        }
    }
}
