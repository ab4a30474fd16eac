/*
 * Startup update check and downloader. Start asks a version endpoint for the latest version and
 * package URL. If that version is newer than Application.version, downloadApk fetches the package
 * into a temporary file, resuming from any partial file, then renames it and passes it to an
 * Android helper. Update mirrors the progress and speed onto the slider while mUpdating is set. An
 * error from the version endpoint, a failed connection, a short download or a version that is not
 * newer all lead to the login logic instead.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

using System;
using UnityEngine.UI;
using LitJson;

public class UILoading : MonoBehaviour
{
    Slider mSlider;
    Text mPercentText;
    Text mInfoText;
    /// <summary>
    /// Set in startUpdate; until then Update returns at once.
    /// </summary>
    bool mUpdating = false;

    float mTotalLength = 0;
    /// <summary>
    /// Percent from 0 to 100, written by the download loop and read in Update.
    /// </summary>
    float mProgress = 0;

    string mPrompot = string.Empty;

    string mTempFileName = string.Empty;
    string mSaveFileName = string.Empty;

    // Use this for initialization
    void Awake()
    {
        mSlider = transform.Find("Slider").GetComponent<Slider>();
        mPercentText = transform.Find("Slider/Handle Slide Area/Text").GetComponent<Text>();
        mInfoText = transform.Find("InfoText").GetComponent<Text>();
    }

    void Start() {
        mSlider.gameObject.SetActive(false);
        mSaveFileName = Application.persistentDataPath + "/FenteDor.apk";
        StartCoroutine(versionReq());
    }

    IEnumerator versionReq() {
        mInfoText.text = "正在检查更新，请稍后!";
        WWW www = new WWW("http://updates.example/gs/keyvalue?key=jjboomver");
        yield return www;

        // A failed version request skips the update and goes to login.
        if (!string.IsNullOrEmpty(www.error)) {
            Debug.LogWarning("版本接口down了！");
            Singleton<LogicManager>.Instance.enterLogic(LogicManager.LogicType.LT_LOGIN, null);
            yield break;
        }
        JsonData data = JsonMapper.ToObject(www.text);
        // The data field holds JSON encoded as a string, so it is parsed a second time to reach
        // ver and pkg.
        JsonData versionData = JsonMapper.ToObject((string)data["data"]);
        string ver = (string)versionData["ver"];
        if (checkVersion(ver)) {
            string url = (string)versionData["pkg"];
            startUpdate(url);
        }
        else { 
            // 进入Login
            Singleton<LogicManager>.Instance.enterLogic(LogicManager.LogicType.LT_LOGIN, null);
        }
    }

    void Update() {
        if (!mUpdating) {
            return;
        }
        // The slider takes 0..1 and the text rounds up: 42.3 shows as 0.423 and "43%".
        mSlider.value = mProgress * 0.01f;
        mPercentText.text = Mathf.CeilToInt(mProgress) + "%";
        mInfoText.text = "正在下载更新包，请稍候: " + mPrompot;
    }

    bool checkVersion(string newVerStr)
    {
        // System.Version compares part by part numerically, so 1.2.10 is newer than 1.2.9; a
        // string it can't parse throws.
        System.Version curVer = new System.Version(Application.version);
        System.Version newVer = new System.Version(newVerStr);
        return newVer > curVer;
    }

    void startUpdate(string url) {
        Debug.Log("update url:" + url);
        mUpdating = true;

        mSlider.gameObject.SetActive(true);
        mSlider.value = 0f;
        mProgress = 0f;
        mPercentText.text = "0%";

        // The temp name is the URL's file name without its extension plus downloading.srt, so the
        // same URL always maps to the same partial file for resuming.
        mTempFileName = Application.persistentDataPath + "/" + Path.GetFileNameWithoutExtension(url) + "downloading.srt";

        // Any earlier finished package is removed so the rename at the end has a free target.
        if(File.Exists(mSaveFileName))
        {
            File.Delete (mSaveFileName);
        }
        
        StartCoroutine(downloadApk(url));

    }
    IEnumerator downloadApk(string url)
    {
        //下载
        FileStream fs = null;
        long position = 0;
        //判断下载字符串是否存在
        if (File.Exists(mTempFileName))
        {
            // OpenWrite starts at position 0, and seeking forward by the file's length puts the
            // write position at the end, so new bytes append to what was already downloaded.
            fs = File.OpenWrite(mTempFileName);
            position = fs.Length; //设置取资源的起始位置
            fs.Seek(position, SeekOrigin.Current); //设置在文件的位置
        }
        else
        {
            fs = new FileStream(mTempFileName, FileMode.Create); //找不到下载字符串，新建
            position = 0;
        }

        //通过HTTP请求远程文件
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
    
        // The certificate callback set just above is installed on ServicePointManager, so it
        // applies to every HTTPS request the process makes afterwards, not only this one.
        HttpWebRequest webRequest =
                    (HttpWebRequest)WebRequest.Create(url);

        if (position > 0)
            webRequest.AddRange((int)position);               //设定Http头中Range的起始点，可以实现断点续传功能

        webRequest.KeepAlive = true;
        webRequest.Timeout = 5000;
        // The request and each read run off the main thread; the coroutine waits a frame at a time.
        Task<WebResponse> request = webRequest.GetResponseAsync();
        while (!request.IsCompleted) yield return null;
        if (request.IsFaulted)
        {
            // A timeout or an error answer: the partial file stays for a later resume and login opens.
            Debug.LogWarning("更新包下载失败！");
            fs.Close();
            Singleton<LogicManager>.Instance.enterLogic(LogicManager.LogicType.LT_LOGIN, null);
            yield break;
        }
        WebResponse res = request.Result;           //获取现在的流


        Stream ns = res.GetResponseStream();   //远程链接返回的文件流


        // With a Range request, ContentLength counts only the remaining bytes, so the offset is
        // added back: 3 MB on disk plus 7 MB left gives 10 MB in total.
        mTotalLength = res.ContentLength + position;   //整个文件的长度以字节为单位

        int len = 256 * 1024;  //设置缓存区的最大值为256k
        byte[] nbytes = new byte[len]; //下载用的缓存区

        int nReadSize = 0;

        Task<int> read = ns.ReadAsync(nbytes, 0, len);  //读取流中的数据
        while (!read.IsCompleted) yield return null;
        // A faulted read counts as zero bytes, which the loop below treats as the end of the
        // stream.
        nReadSize = read.IsFaulted ? 0 : read.Result;


        DateTime now = System.DateTime.Now;
        long time = now.Ticks;
        int readPerSecond = 0;;

        //循环读取服务器端数据并写入你硬盘指定文件
        while(nReadSize> 0 || fs.Length < mTotalLength)
        {
            // Because of this break, the loop runs only while the last read returned data; whether
            // the file is complete is judged after the loop.
            if (nReadSize == 0) break;   //下载结束或下载失败
            fs.Write(nbytes, 0, nReadSize); //将数据写入硬盘
            read = ns.ReadAsync(nbytes, 0, len);  //继续读取流
            while (!read.IsCompleted) yield return null;
            nReadSize = read.IsFaulted ? 0 : read.Result;


            // Sizes are converted to MB, and progress is their ratio times 100: 5 MB of 20 MB
            // gives 25. fs.Length is measured before the chunk just read has been written.
            double downloadLength = fs.Length * 1.0 / 1048576.0f;

            float totalLength = mTotalLength * 1.0f / 1048576.0f;

            long nowTicks = DateTime.Now.Ticks;
            long diff = nowTicks-time;

            readPerSecond += nReadSize;

            // 10,000,000 ticks is one second. The bytes counted since the last report become the
            // speed, with integer division: 2,560,000 bytes gives 2500, shown as 2500.00KB/s.
            if (diff > 10000000)
            {
                mPrompot = string.Format(" {0:F}KB/s", readPerSecond/1024);
                time = nowTicks;
                readPerSecond = 0;
            }

            mProgress = (float)downloadLength*100 / totalLength;

            // Yields one frame per chunk so Update can redraw between reads.
            yield return false;
        }


        ns.Close();
        // Complete once the file on disk reaches the expected total.
        bool finished = fs.Length >= mTotalLength;
        fs.Close();
        if (!finished)
        {
            // The connection broke off: the partial file stays for a later resume and login opens.
            Debug.LogWarning("更新包下载中断！");
            Singleton<LogicManager>.Instance.enterLogic(LogicManager.LogicType.LT_LOGIN, null);
            yield break;
        }

        //下载完成更名
        FileInfo MyFileInfo = new FileInfo(mTempFileName);
        // The temp file becomes the package file, so the Delete that follows finds nothing left to
        // remove.
        MyFileInfo.MoveTo(mSaveFileName);
        File.Delete(mTempFileName);
        mTempFileName = string.Empty;


        // Passes the package path and the current Android activity to the Java helper's
        // installUpdatePackage method.
        AndroidJavaClass instance_class = new AndroidJavaClass("com.alrario.fentedor.Util");
        AndroidJavaObject instance_context;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            instance_context = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        instance_class.CallStatic("installUpdatePackage", mSaveFileName, instance_context);
    }

    public bool MyRemoteCertificateValidationCallback(System.Object sender,
        X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        // A certificate name mismatch or a missing certificate is always rejected.
        if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) != SslPolicyErrors.None)
        {
            return false;
        }
        bool result = true;
        // For other policy errors, each chain status other than RevocationStatusUnknown rebuilds
        // the chain with online revocation checks over the whole chain and a one-minute URL
        // timeout, and any failed rebuild rejects the certificate. The certificate is accepted
        // when there are no errors or every status is RevocationStatusUnknown.
        if (sslPolicyErrors != SslPolicyErrors.None)
        {
            for (int i = 0; i < chain.ChainStatus.Length; ++i)
            {
                if (chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown)
                {
                    chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                    chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

                    bool ok = chain.Build((X509Certificate2)certificate);
                    if (!ok)
                    {
                        result = false;
                    }
                }
            }
        }
        return result;
    }
}
