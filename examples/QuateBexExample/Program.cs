// The library's one short example, the caller's part: register, then drive the display.
// Usage: QuateBexExample.exe SERIAL-PORT TEXT
using System;
using System.IO.Ports;
using QuateBex;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        using (var registration = new RegistrationForm())
        {
            if (!registration.IsAuthorized)
                registration.ShowDialog();
            if (!registration.IsAuthorized)
            {
                Console.WriteLine("Not authorized; status: " + registration.GetAuthStatus());
                return 1;
            }
        }

        using (var port = new SerialPort(args[0]))
        {
            port.Open();
            var display = new Display(port);
            display.setPowerOn();
            display.setDisplayString(args[1]);
            display.showOSDDisplay(true);
        }
        return 0;
    }
}
