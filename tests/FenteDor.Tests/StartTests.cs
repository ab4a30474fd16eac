/*
 * Tests the game's start sequence by driving the engine and game loop a step at a time. It covers
 * the scene change, the first logic state, the version check with its download, resume and
 * certificate rules, and the log file written on close. The update tests send every HttpClient
 * request through a proxy at a local UpdateServer. They restore the previous DefaultProxy in
 * finally, because that setting is process-wide and would otherwise carry into later tests.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace FenteDor.Tests
{
    public class StartTests
    {
        [Fact]
        public void SceneChangeManagerLoadsTheGameSceneAndKeepsItself()
        {
            // Resets the engine so the scene and the singleton start from a known state. The
            // single Step gives the new instance one engine update before JumpToGameScene runs.
            Engine.Reset();
            SceneChangeManager manager = SceneChangeManager.Instance;
            Engine.Step();
            manager.JumpToGameScene();
            Assert.Equal("level_test", SceneManager.GetActiveScene().name);
            // The manager must outlive the scene change. Unity overloads != so that a destroyed
            // object compares equal to null, which makes this check fail if the manager was
            // destroyed.
            Assert.True(manager != null);
        }

        [Fact]
        public void MainStartReachesTheVersionCheck()
        {
            Game.Start();
            // StepUntil advances the game until a current state exists, and the first state must
            // be LogicLoading.
            Game.StepUntil(() => LogicManager.Instance.getCurrent() != null);
            Assert.IsType<LogicLoading>(LogicManager.Instance.getCurrent());
        }

        [Fact]
        public void VersionCheckDownloadsANewerPackageAndOtherwiseOpensTheLoginMenu()
        {
            // A package of three download blocks, served as version 9.0.0 (the game is 1.0.0).
            string package = Path.Combine(Application.persistentDataPath, "FenteDor_9.apk");
            // The 600 KiB of bytes come from a fixed seed, so the saved copy can be compared byte
            // for byte and any dropped or reordered block would show.
            byte[] bytes = new byte[600 * 1024];
            new System.Random(27).NextBytes(bytes);
            File.WriteAllBytes(package, bytes);
            var server = new UpdateServerStandIn.UpdateServer("9.0.0", package);
            IWebProxy proxy = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = new WebProxy(server.Address);
            try
            {
                string saved = Path.Combine(Application.persistentDataPath, "FenteDor.apk");
                // Deleted first so the wait below ends on this run's download, not on a file left
                // from an earlier run.
                File.Delete(saved);
                Game.Start();
                Game.StepUntil(() => File.Exists(saved));
                // One more Step after the file appears, so the progress text can reach its final
                // value before it is read.
                Engine.Step();
                Assert.Equal(bytes, File.ReadAllBytes(saved));
                GameObject loading = MonoSingleton<FenteDor.UI.UIManager>.Instance.GetObj(FenteDor.UI.UIManager.UIType.UI_VersionCheck);
                Assert.Equal("100%", loading.transform.Find("Slider/Handle Slide Area/Text").GetComponent<UnityEngine.UI.Text>().text);

                // The server now reports the game's own version, so no update is offered and the
                // second start must reach LogicLogin.
                server.Version = Application.version;
                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
                Assert.IsType<LogicLogin>(LogicManager.Instance.getCurrent());
            }
            finally
            {
                HttpClient.DefaultProxy = proxy;
                server.Stop();
            }
        }

        // An update whose package is not found, or whose download breaks off, is not installed:
        // the login menu opens and the broken-off part stays for a resume. A server certificate
        // whose chain does not verify is refused.
        [Fact]
        public void AnUpdateThatFailsIsNotInstalledAndTheLoginMenuOpens()
        {
            string package = Path.Combine(Application.persistentDataPath, "FenteDor_8.apk");
            string partial = Path.Combine(Application.persistentDataPath, "FenteDor_8downloading.srt");
            string saved = Path.Combine(Application.persistentDataPath, "FenteDor.apk");
            // With the package absent the first start has nothing to download. Removing the
            // partial file makes the later existence check prove that this run wrote it.
            File.Delete(package);
            File.Delete(partial);
            var server = new UpdateServerStandIn.UpdateServer("9.0.0", package);
            IWebProxy proxy = HttpClient.DefaultProxy;
            HttpClient.DefaultProxy = new WebProxy(server.Address);
            try
            {
                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
                Assert.IsType<LogicLogin>(LogicManager.Instance.getCurrent());
                Assert.False(File.Exists(saved));

                File.WriteAllBytes(package, new byte[600 * 1024]);
                // The 600 KiB download stops at 300 KiB, halfway through. No FenteDor.apk may
                // appear, but the partial file must remain.
                server.BreakOffAfter = 300 * 1024;
                Game.Start();
                Game.StepUntil(() => LogicManager.Instance.getCurrent() is LogicLogin);
                Assert.IsType<LogicLogin>(LogicManager.Instance.getCurrent());
                Assert.False(File.Exists(saved));
                Assert.True(File.Exists(partial));

                GameObject loading = MonoSingleton<FenteDor.UI.UIManager>.Instance.GetObj(FenteDor.UI.UIManager.UIType.UI_VersionCheck);
                using RSA key = RSA.Create(2048);
                var request = new CertificateRequest("CN=updates.example", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using X509Certificate2 selfSigned = request.CreateSelfSigned(System.DateTimeOffset.Now.AddDays(-1), System.DateTimeOffset.Now.AddDays(1));
                using var chain = new X509Chain();
                // Checking that Build fails confirms the chain really is unverifiable. The
                // certificate is valid from one day before now to one day after, so only its
                // chain, not its dates, is at fault.
                Assert.False(chain.Build(selfSigned));
                Assert.False(loading.GetComponent<UILoading>().MyRemoteCertificateValidationCallback(null, selfSigned, chain, SslPolicyErrors.RemoteCertificateChainErrors));
            }
            finally
            {
                HttpClient.DefaultProxy = proxy;
                server.Stop();
            }
        }

        [Fact]
        public void LogManagerWritesDebugLinesToItsFileOnClose()
        {
            string path = System.IO.Path.Combine(Application.persistentDataPath, "log.txt");
            System.IO.File.Delete(path);
            // initialise runs before Debug.Log so the line is captured. After close, the file must
            // hold the line prefixed with "[Log]".
            LogManager.Instance.initialise();
            Debug.Log("start sequence line");
            LogManager.Instance.close();
            Assert.Contains("[Log] start sequence line", System.IO.File.ReadAllText(path));
        }
    }
}
