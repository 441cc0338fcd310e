/*
 * Drives a display over a serial port by sending short text commands. Every command method funnels
 * into one of three send overloads. These frame the command as "\x02**" + command + optional value
 * + "\x03", write it to the shared port and show a message box instead of throwing when the port
 * rejects the write. Some helpers chain several sends with fixed Thread.Sleep pauses, so they
 * block the calling thread, for example while chunking display text or saving settings.
 */
using System;
using System.Threading;
using System.IO.Ports;

using System.Windows.Forms;
namespace QuateBex
{
	public class Display
	{

		/// <summary>
		/// Every send writes to this port. It can be replaced through DisplayPort at any time, and
		/// no method opens or checks it first.
		/// </summary>
		SerialPort _displayPort;

		public Display(SerialPort aPort)
		{
			_displayPort = aPort;
		}
		// return the display port
		public SerialPort DisplayPort
		{
			get { return _displayPort; }
			set { _displayPort = value; }
		}



        #region export
		/// <summary>
		/// send a command with an integer value attached.
		/// address and checksum will be added and the command sent. 
		/// </summary>
		/// <param name="cmd"></param>
		/// <param name="newVal"></param>
		public void send(string cmd, int newVal)
		{

			// build the command
			string theCommand = String.Format("\x02**{0}{1:D3}\x03", cmd, newVal);

			// The D3 format pads the value to at least three digits, so send("CNT", 7) writes
			// "\x02**CNT007\x03"; values above 999 produce more digits.
			try
			{ _displayPort.Write(theCommand); }
			catch (InvalidOperationException e)
			{
				// Only InvalidOperationException is caught, which SerialPort.Write throws when the
				// port is closed; any other exception reaches the caller.
				System.Windows.Forms.MessageBox.Show(e.Message, "ERROR!!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}


		}


		/// <summary>
		/// The value is inserted verbatim with no padding, so the caller must supply the exact text
		/// the command expects.
		/// </summary>
		public void send(string cmd, string newVal)
		{
			// build the command
			String theCommand = String.Format("\x02**{0}{1}\x03", cmd, newVal);

			try

			{ _displayPort.Write(theCommand); }
			catch (InvalidOperationException e)
			{
                MessageBox.Show(e.Message, "ERROR!!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		// send commands without a value
		public void send(string cmd)
		{
			// build the command

			String theCommand = String.Format("\x02**{0}\x03", cmd);
			try
			{ _displayPort.Write(theCommand); }
			catch (InvalidOperationException e)
			{
                System.Windows.Forms.MessageBox.Show(e.Message, "ERROR!!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);

			}

		}

		// set the contrast of the display 
        public void setContrast(int newVal)
        { this.send("CNT", newVal); }

        // put the display into calibration preparation mode
        public void setToCalibrationPrepMode(int model)
        { this.send("ISY", model.ToString() + "85"); }

        public void setNormalModeFromCalMode()
        { this.send("ISN"); }

		// request the product status
        public void getProductStatus()
        { this.send("GDI"); }

        public void setInputCharacter(char aChar, string a3CharString)
        {
            System.Diagnostics.Debug.WriteLine("char:{0} {1}", aChar, a3CharString);
            // The slot character is part of the command name: slot '3' with "ABC" writes
            // "\x02**IC3ABC\x03".
            this.send("IC" + aChar, a3CharString);
        }

        /*
         * takes a string 
         * 
         OSD: pad to a multiple of 3 characters with spaces, if necessary
         OSD: send 3 characters at a time with 100 msec delay between them.  
         */
        public void setDisplayString(String aDisplayString)
        {

            int i;
            // Pads the text to a multiple of three with spaces: length 7 gives l=1, so two spaces
            // are added, making 9. An empty string sends nothing.
            int l = aDisplayString.Length % 3;
            if (l != 0) for (i = 0; i < (3 - l); i++)
                    aDisplayString += " ";

            for (i = 0; i < aDisplayString.Length - 2; i += 3)
            {

                char d;

                // The chunk index becomes '0' to '9', then 'A' onward, so chunk 10 is 'A' and
                // chunk 12 is 'C'.
                if ((i / 3) < 10)
                { d = (char)(((i / 3) + '0')); }
                else { d = (char)(((i / 3) + ('A' - 10))); }

                setInputCharacter(d, aDisplayString.Substring(i, 3));
                // Each chunk blocks the caller for 100 ms, so nine characters take about 300 ms.
                Thread.Sleep(100); // wait 100ms for next character to send
            }


        }

        public void setInput(int inputNumber)
        {
            // Inputs 8 to 10 send this placeholder as their value.
            string i = "***";
            // Inputs 0 to 7 map to "S01" to "S08" under INP, and negative numbers also take this
            // branch. Input 11 or higher sends INH with no value.
            if(inputNumber < 8)
            {
                i = String.Format("S{0:D2}", (1 + inputNumber));
                this.send("INP", i);
            }
            else if(inputNumber < 9)
                this.send("INA", i);
            else if (inputNumber < 10)
                this.send("INB", i);
            else if (inputNumber < 11)
                this.send("INC", i);
            else
                this.send("INH");
        }


        public void getStandardCalibrationTable()
        {
            this.send("GFS");
        }

        public void getOptionCalibrationTable()
        {
            this.send("GFO");
        }

        public void setPowerOn()
        {
            this.send("PON");
        }

        public void setPowerOff()
        {
            this.send("POF");
        }


        public void saveCalibrations()
        {
            this.send("ISF");

        }


		/// <summary>
		/// Hides the OSD, saves, then shows it again, with pauses of 100, 500 and 50 ms, so this
		/// blocks for at least 650 ms.
		/// </summary>
		public void storeSettingsQuietly()
		{
			// turn off the OSD display
			this.showOSDDisplay(false);
			Thread.Sleep(100);

			// save the settings
			this.saveCalibrations();

			// wait 500 ms (wait form messages saved, etc.)
			Thread.Sleep(500);


			this.showOSDDisplay(true);
			Thread.Sleep(50);


		}


        public void setDayMode(bool aDayMode)
        {
            // True sends IM1; false sends IM2.
            this.send((aDayMode) ? "IM1" : "IM2") ;
        }

        public void showOSDDisplay(bool aShow)
        {
            this.send("OSD", (aShow) ? "S01" : "S00");
        }

        public void setRedGamma(int gammaPoint, int aNewValue)
        {
            // Endpoints 0 and 10 send aNewValue+128 in three-digit form, so -5 gives "RLW123".
            // Other points send "GR" plus the point number with "S" and two digits of aNewValue+5,
            // so point 3 with value 0 gives "GR3" "S05". The green and blue methods follow the
            // same scheme.
            if (gammaPoint == 0)
                this.send("RLW", aNewValue+128);
            else if (gammaPoint == 10)
                this.send("RHI", aNewValue + 128);
            else
                this.send(String.Format("GR{0}", gammaPoint), String.Format("S{0:D2}", (aNewValue + 5)));

        }

        public void setGreenGamma(int gammaPoint, int aNewValue)
        {
            if (gammaPoint == 0)
                this.send("GLW", aNewValue + 128);
            else if (gammaPoint == 10)
                this.send("GHI", aNewValue + 128);
            else
                this.send(String.Format("GG{0}", gammaPoint), String.Format("S{0:D2}", (aNewValue + 5)));
        }

        public void setBlueGamma(int gammaPoint, int aNewValue)
        {

            if (gammaPoint== 0)
                this.send("BLW", aNewValue + 128);
            else if (gammaPoint==10)
                this.send("BHI", aNewValue + 128);
            else
                this.send(String.Format("GB{0}", gammaPoint), String.Format("S{0:D2}", (aNewValue + 5)));
        }

        #endregion

    }
}
