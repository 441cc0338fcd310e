using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Xunit;

namespace QuateBex.Tests
{
    /// <summary>The display stand-in (stubs/display.sh), with a SerialPort open on its pty.</summary>
    public sealed class DisplayStandIn : IDisposable
    {
        readonly Process _standIn;
        readonly BlockingCollection<string> _frames = new BlockingCollection<string>();
        public readonly SerialPort Port;

        public DisplayStandIn()
        {
            string path = Path.Combine(Path.GetTempPath(), "quatebex-display-" + Guid.NewGuid().ToString("N"));
            _standIn = Ui.StartStandIn("bash", "display.sh", path, _frames);
            for (int i = 0; i < 100 && !File.Exists(path); i++) Thread.Sleep(50);
            Port = new SerialPort(path);
            try { Port.Open(); }
            catch { Dispose(); throw; }
        }

        /// <summary>The next frame the display got, or "nothing" after 5 s.</summary>
        public string Next()
        {
            // Returning "nothing" instead of throwing turns a missing frame into an Assert.Equal
            // mismatch that names the expected frame.
            return _frames.TryTake(out string frame, 5000) ? frame : "nothing";
        }

        public void Dispose()
        {
            Port.Close();
            // Ends socat and the filters; the script then ends by itself.
            Process.Start("pkill", "-P " + _standIn.Id).WaitForExit();
            // Bounded at 5 s so a stuck script cannot block fixture teardown.
            _standIn.WaitForExit(5000);
        }
    }

    // The display's commands as they arrive at the display.
    public class DisplayTests : IClassFixture<DisplayStandIn>
    {
        readonly DisplayStandIn _display;
        readonly Display _sut;

        public DisplayTests(DisplayStandIn display)
        {
            _display = display;
            // Each test gets a new Display over the shared, already-open port.
            _sut = new Display(display.Port);
        }

        void Expect(params string[] frames)
        {
            foreach (string frame in frames)
                Assert.Equal("<STX>**" + frame + "<ETX>", _display.Next());
        }

        [Fact]
        public void ControlCommandsGoOutFramed()
        {
            _sut.setPowerOn();
            _sut.setPowerOff();
            _sut.setContrast(42);
            _sut.setDayMode(true);
            _sut.setDayMode(false);
            _sut.showOSDDisplay(true);
            _sut.getProductStatus();
            // setContrast(42) is zero-padded to three digits as CNT042, and day mode true and
            // false map to IM1 and IM2.
            Expect("PON", "POF", "CNT042", "IM1", "IM2", "OSDS01", "GDI");
        }

        [Fact]
        public void InputNumbersMapToTheirCommands()
        {
            _sut.setInput(0);
            _sut.setInput(7);
            _sut.setInput(8);
            _sut.setInput(10);
            _sut.setInput(11);
            // Inputs 0 and 7 become INPS01 and INPS08, so the number is sent plus one in two
            // digits; 8, 10 and 11 switch to the separate INA***, INC*** and INH commands.
            Expect("INPS01", "INPS08", "INA***", "INC***", "INH");
        }

        [Fact]
        public void DisplayStringIsPaddedAndSentThreeCharactersASlot()
        {
            _sut.setDisplayString("HELLO");
            // "HELLO" is space-padded to six characters and sent as slot 0 "HEL", then slot 1 "LO
            // ".
            Expect("IC0HEL", "IC1LO ");

            _sut.setDisplayString("0123456789abcdefghijklmnopqrstuvw");
            // 33 characters fill 11 slots, named 0–9 and then A.
            Expect("IC0012", "IC1345", "IC2678", "IC39ab", "IC4cde", "IC5fgh", "IC6ijk", "IC7lmn", "IC8opq", "IC9rst", "ICAuvw");
        }

        [Fact]
        public void GammaPointsAreOffsetAndSettingsAreStoredQuietly()
        {
            _sut.setRedGamma(0, -3);
            _sut.setBlueGamma(10, -3);
            _sut.setGreenGamma(5, -3);
            _sut.storeSettingsQuietly();
            // Point 0 of red goes out as RLW, point 10 of blue as BHI and point 5 of green as GG5.
            // The value -3 arrives as 125 for red and blue, but as S02 for green.
            // storeSettingsQuietly wraps ISF between OSDS00 and OSDS01.
            Expect("RLW125", "BHI125", "GG5S02", "OSDS00", "ISF", "OSDS01");
        }

        [Fact]
        public void ACommandOnAClosedPortShowsTheErrorAndDoesNotThrow()
        {
            // Uses a second, never-opened SerialPort with the same name, so the write fails;
            // Display must report it in one message box captioned "ERROR!!!!" rather than throw.
            var closed = new Display(new SerialPort(_display.Port.PortName));
            var shown = Ui.CloseMessageBoxes(() => closed.setPowerOn());
            Assert.Single(shown);
            Assert.StartsWith("ERROR!!!!|", shown[0]);
        }
    }
}
