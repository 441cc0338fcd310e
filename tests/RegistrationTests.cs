using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace QuateBex.Tests
{
    /// <summary>The registration stand-in (stubs/registration_server.py) on a free port of 127.0.0.1.</summary>
    public sealed class RegistrationStandIn : IDisposable
    {
        readonly Process _server;
        public readonly BlockingCollection<string> Posts = new BlockingCollection<string>();
        public readonly string Url;

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public RegistrationStandIn()
        {
            int port = FreePort();
            Url = "http://127.0.0.1:" + port + "/crsStat.php";
            _server = Ui.StartStandIn("python3", "registration_server.py", port.ToString(), Posts);
            // Polls with a TCP connect up to 100 times, 50 ms apart (about 5 s), until the server
            // accepts. If it never does, the constructor still returns and the tests fail on their
            // own assertions.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) { Thread.Sleep(50); }
            }
        }

        public void Dispose()
        {
            _server.Kill();
        }
    }

    // The registration dialog against the registration stand-in.
    public class RegistrationTests : SettingsTest, IClassFixture<RegistrationStandIn>
    {
        readonly RegistrationStandIn _server;

        public RegistrationTests(RegistrationStandIn server)
        {
            _server = server;
            // Empties Posts so that a post left over from an earlier test cannot satisfy this
            // test's TryTake.
            while (_server.Posts.TryTake(out _)) { }
            // Mono reads application settings from the entry assembly's config, which the test host lacks.
            Saved["registrationURL"] = server.Url;
            Saved.firstName = "Ann";
            Saved.lastName = "Lee";
            Saved.email = "ann@example.org";
            Saved.city = "Springfield";
        }

        /// <summary>Shows the dialog, does the step once it is shown, and returns the message boxes it showed.</summary>
        static List<string> ShowDialog(RegistrationForm form, Action<RegistrationForm> step)
        {
            // The step runs from Shown, so it sees a visible dialog and comes after any message
            // boxes raised while the form loaded.
            form.Shown += (s, e) => step(form);
            return Ui.CloseMessageBoxes(() => form.ShowDialog());
        }

        static void Click(Form form, string button)
        {
            // Find indexes the first match, so a wrong designer name throws; PerformClick runs the
            // button's Click handlers as a user click would.
            Ui.Find<Button>(form, button).PerformClick();
        }

        [Fact]
        public void TheDialogShowsTheSavedDetailsAndTypingChangesTheSettings()
        {
            string shownName = null, shownEmail = null;
            using (var form = new RegistrationForm())
            {
                var boxes = ShowDialog(form, f =>
                {
                    shownName = Ui.Find<TextBox>(f, "firstNameTextBox").Text;
                    shownEmail = Ui.Find<TextBox>(f, "emailTextBox").Text;
                    // Editing the box alone, with no Submit, is enough for Saved.lastName to read
                    // "Lo" after the form closes.
                    Ui.Find<TextBox>(f, "lastnameTextBox").Text = "Lo";
                    f.Close();
                });
                Assert.Empty(boxes);
            }
            Assert.Equal("Ann", shownName);
            Assert.Equal("ann@example.org", shownEmail);
            Assert.Equal("Lo", Saved.lastName);
        }

        [Fact]
        public void ASavedPendingStatusBringsItsNoticeAndResubmitsAtLoad()
        {
            Saved.authStatus = "PEND:";
            using (var form = new RegistrationForm())
            {
                var boxes = ShowDialog(form, f => { });
                Assert.Equal(new[]
                {
                    "Not yet authorized|Your authorization code is pending. Check your email",
                    "Server returned an error.|FAIL: not authorized",
                }, boxes);
            }
            Assert.Equal("FAIL:", Saved.authStatus);
            // Shows that the resubmission made at load reached the server within 5 s.
            Assert.True(_server.Posts.TryTake(out _, 5000));
        }

        [Fact]
        public void JustShowFormSkipsTheNotices()
        {
            Saved.authStatus = "PEND:";
            // With JustShowForm set, load shows no notices and posts nothing, so the status stays
            // "PEND:".
            using (var form = new RegistrationForm { JustShowForm = true })
                Assert.Empty(ShowDialog(form, f => f.Close()));
            Assert.Equal("PEND:", Saved.authStatus);
            Assert.Empty(_server.Posts);
        }

        [Fact]
        public void SubmitSavesAndPostsTheDetailsAndRecordsTheRefusal()
        {
            string mac, guid;
            Saved.address1 = "Main";
            Saved.address2 = "Flat2";
            using (var form = new RegistrationForm())
            {
                mac = form.SystemMacAddress();
                guid = form.AssyGuid().Value;
                var boxes = ShowDialog(form, f => Click(f, "submitButton"));
                Assert.Equal(new[] { "Server returned an error.|FAIL: not authorized" }, boxes);
            }
            Assert.True(_server.Posts.TryTake(out string post, 5000));
            // Each setting goes out as Name=value in a fixed order, unset ones with empty values,
            // then ComputerID from SystemMacAddress and ProductID from the assembly GUID.
            Assert.Equal("FirstName=Ann LastName=Lee Address1=Main Address2=Flat2 City=Springfield State= Country= PostalCode= Phone= "
                + "Email=ann@example.org ComputerID=" + mac + " ProductID=" + guid, post);
            // Reload shows that both the refusal status and the typed details were saved, not only
            // changed in memory.
            Saved.Reload();
            Assert.Equal("FAIL:", Saved.authStatus);
            Assert.Equal("Springfield", Saved.city);
        }

        [Fact]
        public void SubmitWithoutEmailRecordsErrorAndTheNextLoadSaysInformationIsMissing()
        {
            Saved.email = "";
            using (var form = new RegistrationForm())
            {
                var boxes = ShowDialog(form, f => Click(f, "submitButton"));
                // The server's "ERROR: missing Email" reply is stored as the status "ERROR:".
                Assert.Equal(new[] { "Server returned an error.|ERROR: missing Email" }, boxes);
            }
            Assert.Equal("ERROR:", Saved.authStatus);

            // A later load with status "ERROR:" shows the missing-information notice before the
            // step runs.
            using (var form = new RegistrationForm())
            {
                var boxes = ShowDialog(form, f => f.Close());
                Assert.Equal(new[] { "Error|Your last submittal had missing information. You must resubmit." }, boxes);
            }
        }

        [Fact]
        public void AnUnreachableServerShowsTheErrorAndKeepsTheStatus()
        {
            // A port freed a moment ago with nothing listening, so the post cannot connect. The
            // form shows its generic error box and leaves authStatus at "NewInstall".
            Saved["registrationURL"] = "http://127.0.0.1:" + RegistrationStandIn.FreePort() + "/crsStat.php";
            using (var form = new RegistrationForm())
            {
                var boxes = ShowDialog(form, f => Click(f, "submitButton"));
                Assert.Single(boxes);
                Assert.StartsWith("An error has occurred|", boxes[0]);
            }
            Assert.Equal("NewInstall", Saved.authStatus);
        }

        [Fact]
        public void CancelClosesAndPostsNothing()
        {
            using (var form = new RegistrationForm())
                Assert.Empty(ShowDialog(form, f => Click(f, "cancelButton")));
            Thread.Sleep(200);
            Assert.Empty(_server.Posts);
            Assert.Equal("NewInstall", Saved.authStatus);
        }
    }
}
