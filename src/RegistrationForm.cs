/*
 * Collects a user's contact details in a form whose text boxes are bound to user-scoped settings.
 * It posts those details, with an adapter MAC address and the assembly GUID, to the configured
 * registration URL and stores the status and activation code the server returns. Activation is
 * checked locally: the email text, MAC, assembly GUID and a fixed string are hashed with MD5, and
 * the lowercase hex result is compared with the saved activation code. On load, unless
 * JustShowForm is set, a message reflects the last saved status, and for pending or in-process
 * statuses the submit path runs at once. Settings.Default is the shared state, and the MAC address
 * and install instance are cached there on first use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

// for posting
using System.Net;
//  for stream and readers
using System.IO;

using System.Security.Cryptography;

using System.Reflection;

using ROOT.CIMV2.Win32;

using System.Runtime.InteropServices;

namespace QuateBex
{
    /// <summary>
    /// Business methods read the text boxes directly; the OnPropertyChanged bindings push each text
    /// change into Settings.Default, so the two stay equal in memory.
    /// </summary>
    public class RegistrationForm : Form
    {
        private System.Windows.Forms.GroupBox firstNameGroupBox;
        private System.Windows.Forms.GroupBox LastNameGroupBox;
        private System.Windows.Forms.GroupBox telephoneGroupBox;
        private System.Windows.Forms.GroupBox addressGroupBox;
        private System.Windows.Forms.GroupBox emailGroupBox;
        private System.Windows.Forms.Button submitButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TextBox firstNameTextBox;
        private System.Windows.Forms.TextBox lastnameTextBox;
        private System.Windows.Forms.TextBox telephoneTextBox;
        private System.Windows.Forms.TextBox address1TextBox;
        private System.Windows.Forms.TextBox address2TextBox;
        private System.Windows.Forms.TextBox emailTextBox;
        private System.Windows.Forms.GroupBox cityStateZipGroupBox;
        private System.Windows.Forms.TextBox zipTextBox;
        private System.Windows.Forms.TextBox stateTextBox;
        private System.Windows.Forms.TextBox cityTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox countryTextBox;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The null check matters because components starts as null and no shown code assigns
            // it, so normally only the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.firstNameGroupBox = new System.Windows.Forms.GroupBox();
            this.LastNameGroupBox = new System.Windows.Forms.GroupBox();
            this.telephoneGroupBox = new System.Windows.Forms.GroupBox();
            this.addressGroupBox = new System.Windows.Forms.GroupBox();
            this.emailGroupBox = new System.Windows.Forms.GroupBox();
            this.submitButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.cityStateZipGroupBox = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.countryTextBox = new System.Windows.Forms.TextBox();
            this.zipTextBox = new System.Windows.Forms.TextBox();
            this.stateTextBox = new System.Windows.Forms.TextBox();
            this.cityTextBox = new System.Windows.Forms.TextBox();
            this.emailTextBox = new System.Windows.Forms.TextBox();
            this.telephoneTextBox = new System.Windows.Forms.TextBox();
            this.address1TextBox = new System.Windows.Forms.TextBox();
            this.address2TextBox = new System.Windows.Forms.TextBox();
            this.lastnameTextBox = new System.Windows.Forms.TextBox();
            this.firstNameTextBox = new System.Windows.Forms.TextBox();
            this.firstNameGroupBox.SuspendLayout();
            this.LastNameGroupBox.SuspendLayout();
            this.telephoneGroupBox.SuspendLayout();
            this.addressGroupBox.SuspendLayout();
            this.emailGroupBox.SuspendLayout();
            this.cityStateZipGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // firstNameGroupBox
            // 
            this.firstNameGroupBox.Controls.Add(this.firstNameTextBox);
            this.firstNameGroupBox.Location = new System.Drawing.Point(12, 12);
            this.firstNameGroupBox.Name = "firstNameGroupBox";
            this.firstNameGroupBox.Size = new System.Drawing.Size(166, 48);
            this.firstNameGroupBox.TabIndex = 0;
            this.firstNameGroupBox.TabStop = false;
            this.firstNameGroupBox.Text = "First Name";
            // 
            // LastNameGroupBox
            // 
            this.LastNameGroupBox.Controls.Add(this.lastnameTextBox);
            this.LastNameGroupBox.Location = new System.Drawing.Point(197, 12);
            this.LastNameGroupBox.Name = "LastNameGroupBox";
            this.LastNameGroupBox.Size = new System.Drawing.Size(190, 48);
            this.LastNameGroupBox.TabIndex = 1;
            this.LastNameGroupBox.TabStop = false;
            this.LastNameGroupBox.Text = "Last Name";
            // 
            // telephoneGroupBox
            // 
            this.telephoneGroupBox.Controls.Add(this.telephoneTextBox);
            this.telephoneGroupBox.Location = new System.Drawing.Point(197, 66);
            this.telephoneGroupBox.Name = "telephoneGroupBox";
            this.telephoneGroupBox.Size = new System.Drawing.Size(190, 45);
            this.telephoneGroupBox.TabIndex = 4;
            this.telephoneGroupBox.TabStop = false;
            this.telephoneGroupBox.Text = "Telephone";
            // 
            // addressGroupBox
            // 
            this.addressGroupBox.CausesValidation = false;
            this.addressGroupBox.Controls.Add(this.address1TextBox);
            this.addressGroupBox.Controls.Add(this.address2TextBox);
            this.addressGroupBox.Location = new System.Drawing.Point(12, 66);
            this.addressGroupBox.Name = "addressGroupBox";
            this.addressGroupBox.Size = new System.Drawing.Size(166, 76);
            this.addressGroupBox.TabIndex = 2;
            this.addressGroupBox.TabStop = false;
            this.addressGroupBox.Text = "Address ";
            // 
            // emailGroupBox
            // 
            this.emailGroupBox.Controls.Add(this.emailTextBox);
            this.emailGroupBox.Location = new System.Drawing.Point(197, 117);
            this.emailGroupBox.Name = "emailGroupBox";
            this.emailGroupBox.Size = new System.Drawing.Size(190, 47);
            this.emailGroupBox.TabIndex = 5;
            this.emailGroupBox.TabStop = false;
            this.emailGroupBox.Text = "email";
            // 
            // submitButton
            // 
            this.submitButton.Location = new System.Drawing.Point(18, 301);
            this.submitButton.Name = "submitButton";
            this.submitButton.Size = new System.Drawing.Size(87, 36);
            this.submitButton.TabIndex = 6;
            this.submitButton.Text = "Submit";
            this.submitButton.UseVisualStyleBackColor = true;
            this.submitButton.Click += new System.EventHandler(this.submitButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(197, 301);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(87, 36);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // cityStateZipGroupBox
            // 
            this.cityStateZipGroupBox.Controls.Add(this.label4);
            this.cityStateZipGroupBox.Controls.Add(this.countryTextBox);
            this.cityStateZipGroupBox.Controls.Add(this.label3);
            this.cityStateZipGroupBox.Controls.Add(this.label2);
            this.cityStateZipGroupBox.Controls.Add(this.label1);
            this.cityStateZipGroupBox.Controls.Add(this.zipTextBox);
            this.cityStateZipGroupBox.Controls.Add(this.stateTextBox);
            this.cityStateZipGroupBox.Controls.Add(this.cityTextBox);
            this.cityStateZipGroupBox.Location = new System.Drawing.Point(12, 170);
            this.cityStateZipGroupBox.Name = "cityStateZipGroupBox";
            this.cityStateZipGroupBox.Size = new System.Drawing.Size(272, 125);
            this.cityStateZipGroupBox.TabIndex = 3;
            this.cityStateZipGroupBox.TabStop = false;
            this.cityStateZipGroupBox.Text = "City, State, Zip";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(166, 100);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Country";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(166, 74);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Zip / Postal Code";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(166, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "State";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(166, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "City";
            // 
            // countryTextBox
            // 
            this.countryTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::QuateBex.Properties.Settings.Default, "country", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.countryTextBox.Location = new System.Drawing.Point(6, 97);
            this.countryTextBox.Name = "countryTextBox";
            this.countryTextBox.Size = new System.Drawing.Size(154, 20);
            this.countryTextBox.TabIndex = 6;
            this.countryTextBox.Text = global::QuateBex.Properties.Settings.Default.country;
            // 
            // zipTextBox
            // 
            this.zipTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::QuateBex.Properties.Settings.Default, "postalCode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.zipTextBox.Location = new System.Drawing.Point(6, 71);
            this.zipTextBox.Name = "zipTextBox";
            this.zipTextBox.Size = new System.Drawing.Size(154, 20);
            this.zipTextBox.TabIndex = 2;
            this.zipTextBox.Text = global::QuateBex.Properties.Settings.Default.postalCode;
            // 
            // stateTextBox
            // 
            this.stateTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::QuateBex.Properties.Settings.Default, "state", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.stateTextBox.Location = new System.Drawing.Point(6, 45);
            this.stateTextBox.Name = "stateTextBox";
            this.stateTextBox.Size = new System.Drawing.Size(154, 20);
            this.stateTextBox.TabIndex = 1;
            this.stateTextBox.Text = global::QuateBex.Properties.Settings.Default.state;
            // 
            // cityTextBox
            // 
            this.cityTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::QuateBex.Properties.Settings.Default, "city", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cityTextBox.Location = new System.Drawing.Point(6, 19);
            this.cityTextBox.Name = "cityTextBox";
            this.cityTextBox.Size = new System.Drawing.Size(154, 20);
            this.cityTextBox.TabIndex = 0;
            this.cityTextBox.Text = global::QuateBex.Properties.Settings.Default.city;
            // 
            // emailTextBox
            // 
            this.emailTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::QuateBex.Properties.Settings.Default, "email", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.emailTextBox.Location = new System.Drawing.Point(6, 19);
            this.emailTextBox.Name = "emailTextBox";
            this.emailTextBox.Size = new System.Drawing.Size(175, 20);
            this.emailTextBox.TabIndex = 0;
            this.emailTextBox.Text = global::QuateBex.Properties.Settings.Default.email;
            // 
            // telephoneTextBox
            // 
            this.telephoneTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::QuateBex.Properties.Settings.Default, "phone", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.telephoneTextBox.Location = new System.Drawing.Point(6, 19);
            this.telephoneTextBox.Name = "telephoneTextBox";
            this.telephoneTextBox.Size = new System.Drawing.Size(175, 20);
            this.telephoneTextBox.TabIndex = 0;
            this.telephoneTextBox.Text = global::QuateBex.Properties.Settings.Default.phone;
            // 
            // address1TextBox
            // 
            this.address1TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::QuateBex.Properties.Settings.Default, "address1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.address1TextBox.Location = new System.Drawing.Point(6, 19);
            this.address1TextBox.Name = "address1TextBox";
            this.address1TextBox.Size = new System.Drawing.Size(154, 20);
            this.address1TextBox.TabIndex = 0;
            this.address1TextBox.Text = global::QuateBex.Properties.Settings.Default.address1;
            // 
            // address2TextBox
            // 
            this.address2TextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::QuateBex.Properties.Settings.Default, "address2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.address2TextBox.Location = new System.Drawing.Point(6, 45);
            this.address2TextBox.Name = "address2TextBox";
            this.address2TextBox.Size = new System.Drawing.Size(154, 20);
            this.address2TextBox.TabIndex = 1;
            this.address2TextBox.Text = global::QuateBex.Properties.Settings.Default.address2;
            // 
            // lastnameTextBox
            // 
            this.lastnameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::QuateBex.Properties.Settings.Default, "lastName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.lastnameTextBox.Location = new System.Drawing.Point(6, 19);
            this.lastnameTextBox.Name = "lastnameTextBox";
            this.lastnameTextBox.Size = new System.Drawing.Size(175, 20);
            this.lastnameTextBox.TabIndex = 0;
            this.lastnameTextBox.Text = global::QuateBex.Properties.Settings.Default.lastName;
            // 
            // firstNameTextBox
            // 
            this.firstNameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::QuateBex.Properties.Settings.Default, "firstName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.firstNameTextBox.Location = new System.Drawing.Point(6, 19);
            this.firstNameTextBox.Name = "firstNameTextBox";
            this.firstNameTextBox.Size = new System.Drawing.Size(154, 20);
            this.firstNameTextBox.TabIndex = 0;
            this.firstNameTextBox.Text = global::QuateBex.Properties.Settings.Default.firstName;
            this.firstNameTextBox.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // RegistrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(402, 343);
            this.Controls.Add(this.cityStateZipGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.submitButton);
            this.Controls.Add(this.emailGroupBox);
            this.Controls.Add(this.telephoneGroupBox);
            this.Controls.Add(this.addressGroupBox);
            this.Controls.Add(this.LastNameGroupBox);
            this.Controls.Add(this.firstNameGroupBox);
            this.Name = "RegistrationForm";
            this.Text = "RegistrationForm";
            this.Load += new System.EventHandler(this.RegistrationForm_Load);
            this.firstNameGroupBox.ResumeLayout(false);
            this.firstNameGroupBox.PerformLayout();
            this.LastNameGroupBox.ResumeLayout(false);
            this.LastNameGroupBox.PerformLayout();
            this.telephoneGroupBox.ResumeLayout(false);
            this.telephoneGroupBox.PerformLayout();
            this.addressGroupBox.ResumeLayout(false);
            this.addressGroupBox.PerformLayout();
            this.emailGroupBox.ResumeLayout(false);
            this.emailGroupBox.PerformLayout();
            this.cityStateZipGroupBox.ResumeLayout(false);
            this.cityStateZipGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Designer container for non-control components; nothing in this form fills it, so Dispose
        /// skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Backing field for JustShowForm; it defaults to false, so a normal load runs the status
        /// checks.
        /// </summary>
        private bool _justShowForm = false;

        /// <summary>
        /// Construct a simple registration form.
        /// </summary>
        public RegistrationForm()
        {
            // Creates the controls and binds each text box to its Settings.Default property, so
            // the fields open filled with the saved values.
            InitializeComponent();
        }

        /// <summary>
        /// Allow this form to be used just as a posting form.
        /// </summary>
        public bool JustShowForm
        {
            get
            {
                return _justShowForm;
            }
            set
            {
                // Only has an effect if set before the form is shown, because
                // RegistrationForm_Load reads it once, at load.
                _justShowForm = value;
            }
        }

        /// <summary>
        /// Save changes to registration data and either prompt for an authorization
        /// code or get one, if it has yet to be entered or is coming due.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void submitButton_Click(object sender, EventArgs e)
        {
            // Saving first persists what the bindings pushed into settings, so edits are kept even
            // if the authorization request fails.
            Properties.Settings.Default.Save();
            // The computed code depends on the current email text, so editing the email makes a
            // stored activation code mismatch and triggers a new request.
            if (ActiviationCodeIsBad(ComputedAuthorizationCode()))
            {
                // This is a synchronous HTTP post; the form closes only after the server answers
                // or an error box is dismissed.
                GetAuthorization();
            }
            Close();
        }
        /// <summary>
        /// Harvest all the data from this dialog, post it to the registration server,
        /// and record the results.
        /// </summary>
        
        public void GetAuthorization()
        {
             
            // PostInfo returns an empty string on any exception; then every IndexOf below is -1
            // and no setting changes.
            string response = PostInfo();
            // pull off the result and save it away:
            int authStart = response.IndexOf("AUTH:");
            // Each marker is searched for anywhere in the body, not only at its start, so other
            // text around it is tolerated.
            int errorStart = response.IndexOf("ERROR:");
            int failStart = response.IndexOf("FAIL:");
            int pendStart = response.IndexOf("PEND:");
            int procStart = response.IndexOf("PROC:");
            // This message is independent of the status chain below, so a body containing both
            // ERROR: and AUTH: still shows the box and then stores AUTH.
            if ((errorStart >= 0) || (failStart >= 0))
            {
                MessageBox.Show( response,"Server returned an error.", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
            // The order of priority is AUTH, ERROR, FAIL, PEND, PROC, and the first marker found
            // wins. The stored status keeps its colon, for example "AUTH:" (5 characters) or
            // "ERROR:" (6), to match the case labels in RegistrationForm_Load.
            if (authStart >= 0)
            {
                Properties.Settings.Default.authStatus = response.Substring(authStart, 5);
                // The 32 characters right after "AUTH:" become the code, the length of MD5 in hex
                // that ActiviationCodeIsBad compares. For example, a body of "AUTH:" followed by
                // 32 hex digits stores both parts; if fewer than 32 characters follow, Substring
                // throws ArgumentOutOfRangeException.
                Properties.Settings.Default.activationCode = response.Substring(authStart + 5, 32);
                Properties.Settings.Default.Save();
            }
            else if (errorStart >= 0)
            {
                Properties.Settings.Default.authStatus = response.Substring(errorStart, 6);
                Properties.Settings.Default.Save();

            }
            else if (failStart >= 0)
            {
                Properties.Settings.Default.authStatus = response.Substring(failStart, 5);
                Properties.Settings.Default.Save();

            }
            else if (pendStart >= 0)
            {
                Properties.Settings.Default.authStatus = response.Substring(pendStart, 5);
                Properties.Settings.Default.Save();

            }
            else if (procStart >= 0)
            {
                Properties.Settings.Default.authStatus = response.Substring(procStart, 5);
                Properties.Settings.Default.Save();

            }

        }

        /// <summary>
        /// Returns the last persisted status; before any post this is the default "NewInstall",
        /// which no case in RegistrationForm_Load matches.
        /// </summary>
        public string GetAuthStatus()
        {
            return Properties.Settings.Default.authStatus;
        }
        /// <summary>
        /// Make life simple for the beta test. If subsequent runs of the 
        /// program stop the process of authorization, then alert the user on
        /// the next run and, in cases where we HAVE to get an authorization, just
        /// make it happen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RegistrationForm_Load(object sender, EventArgs e)
        {
            // Skipped when JustShowForm is true, so the form can be shown for editing without
            // messages or an automatic post.
            if (!JustShowForm)
            {
                string authStatus = Properties.Settings.Default.authStatus;
                switch (authStatus)
                {
                    // A saved "AUTH:" status only shows a message here; the user must press Submit
                    // to recheck.
                    case "AUTH:":
                        MessageBox.Show("Your authorization code has expired. You must resubmit."
                            , "Not authorized",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        break;
                    case "ERROR:":
                        MessageBox.Show("Your last submittal had missing information. You must resubmit."
                            , "Error",
                         MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        break;
                    case "FAIL:":
                        MessageBox.Show("Your authorization code has expired. You must resubmit.",
                            "Failed",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        break;
                    case "PEND:":
                        MessageBox.Show("Your authorization code is pending. Check your email"
                            , "Not yet authorized",
                       MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        // Calling the click handler directly saves, rechecks the code, posts again
                        // if needed, and closes the form from within its own Load.
                        submitButton_Click(submitButton, new EventArgs());
                        break;
                    case "PROC:":
                        MessageBox.Show("Your authorization code is in process. Check your email"
                            , "Not authorized",
                        MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                        submitButton_Click(submitButton, new EventArgs());
                        break;
                    // "NewInstall" and any other unmatched value show nothing.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Closes without calling Save; edits stay in the in-memory Settings.Default object and are
        /// written only by a later Save.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Attached only to firstNameTextBox.Leave in InitializeComponent; its body is empty, so
        /// leaving that field does nothing more.
        /// </summary>
        private void textBox_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Construct a string to post to the registration webserver. REsponse will either be
        /// "AUTH + activationCode", which the server would construct and pass to us,
        /// or something else stating the status. return the response.
        /// </summary>
        public string PostInfo()
        {
            // Builds the body as Name=value pairs joined by '&' in a fixed order, using the text
            // boxes' current text.
            StringBuilder postData = new StringBuilder("FirstName=" + firstNameTextBox.Text);
            postData.Append("&LastName=" + lastnameTextBox.Text);
            postData.Append("&Address1=" + address1TextBox.Text);
            postData.Append("&Address2=" + address2TextBox.Text);

            postData.Append("&City=" + cityTextBox.Text);
            postData.Append("&State=" + stateTextBox.Text);
            postData.Append("&Country=" + countryTextBox.Text);
            postData.Append("&PostalCode=" + zipTextBox.Text);
            postData.Append("&Phone=" + telephoneTextBox.Text);
            postData.Append("&Email=" + emailTextBox.Text);
            // SystemMacAddress caches the address in settings on first call, so ComputerID matches
            // the value hashed by ComputedAuthorizationCode.
            postData.Append("&ComputerID=" + SystemMacAddress());
            // This needs the assembly to carry a GuidAttribute, because AssyGuid returns null
            // otherwise.
            postData.Append("&ProductID=" + AssyGuid().Value);

            string uri = Properties.Settings.Default.registrationURL;

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
            // Code page 1252 is used both to encode the request body and to decode the reply.
            Encoding encoding = Encoding.GetEncoding(1252);

            string responseFromServer = string.Empty;
            Stream sreq = null;
            StreamReader sres = null;
            HttpWebResponse resp = null;
            try
            {
                // Turning off Expect100Continue sends the body at once instead of waiting for a
                // 100 Continue reply; this ServicePointManager setting applies to the whole
                // process.
                System.Net.ServicePointManager.Expect100Continue = false;
                req.ContentType = "application/x-www-form-urlencoded";
                req.Method = "POST";
                byte[] bytes = encoding.GetBytes(postData.ToString());
                // ContentLength must equal the encoded byte count, not the string length, or
                // writing the request stream fails.
                req.ContentLength = bytes.Length;
                sreq = req.GetRequestStream();
                sreq.Write(bytes, 0, bytes.Length);
                sreq.Close();
                // GetResponse throws WebException for non-success HTTP statuses, which lands in
                // the catch below.
                resp = (HttpWebResponse)req.GetResponse();
                sres = new StreamReader(resp.GetResponseStream(), encoding);
                responseFromServer = sres.ReadToEnd();
                resp.Close();
                sres.Close();
            }
            catch (Exception ex)
            {
                // Closes whatever was opened before the failure; the error is shown rather than
                // rethrown, and the empty string is returned.
                if (sreq != null) sreq.Close();
                if (resp != null) resp.Close();
                if (sres != null) sres.Close();
                MessageBox.Show(ex.Message, "An error has occurred", MessageBoxButtons.OK,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            return responseFromServer;
        }

        /// <summary>
        /// Get the GUID attribute of the executing assembly, used as the product id.
        /// </summary>
        /// <returns></returns>
        public GuidAttribute AssyGuid()
        {
            // The executing assembly is the one containing this form, so the product id is this
            // assembly's GUID.
            Assembly assy = Assembly.GetExecutingAssembly();
            Type GuidType = typeof(GuidAttribute);
            GuidAttribute result = null;
            if (Attribute.IsDefined(assy, GuidType))
            {
                result = Attribute.GetCustomAttribute(assy, GuidType) as GuidAttribute;
            }
            return result;
        }

        /// <summary>
        /// Return our InstallInstance identifier. If previously created and
        /// saved with the configuration file, return it. Otherwise, creat a new
        /// identifier, save it in the configuration file, and return that.
        /// </summary>
        public string InstallInstance
        {
            get
            {
                string installInstance = Properties.Settings.Default.installInstance;
                // Only the exact empty string triggers creation. Because the setting defaults to
                // "", the first read creates and saves a GUID, and later reads reuse it.
                if (installInstance == "")
                {
                    Guid newInstallInstance = Guid.NewGuid();
                    Properties.Settings.Default.installInstance = newInstallInstance.ToString();
                    Properties.Settings.Default.Save();
                    installInstance = Properties.Settings.Default.installInstance;
                }
                return installInstance;
            }
        }

        /// <summary>
        /// Get the machine's MAC address identifier. First, check the
        /// configuration to see if it has already been set and saved.
        /// If not, treat the first non-empty adapter address as the MAC.
        /// Record and return it.
        /// </summary>
        public string SystemMacAddress()
        {
            string id = Properties.Settings.Default.macAddress;
            // Any cached value shorter than 3 characters, including the default "", counts as not
            // yet set.
            if (id.Length < 3)
            {
                // Enumerates Win32 network adapters through WMI; the first adapter with a
                // non-null, non-empty MACAddress wins. If none has one, id ends as the last
                // adapter's value, and that value is still saved.
                foreach (NetworkAdapter adapter in NetworkAdapter.GetInstances())
                {
                    id = adapter.MACAddress;
                    if (id != null && id != string.Empty) break;
                }
                Properties.Settings.Default.macAddress = id;
                Properties.Settings.Default.Save();
            }
            return id;    // note that this could still be empty!
        }

        /// <summary>
        /// Return a the 16 byte array made using the md5 algorithm on a concatenation
        /// of the following values, in order:
        /// Email, MAC Address, the Product GUID, and then
        /// the shared secret used to uniquely identify the application. If there is EVER
        /// a reason to modify the secret, we will add another check on the server side or
        /// we will have to send an update to all our customers, i'm afraid.
        /// </summary>
        /// <returns></returns>
        public byte[] ComputedAuthorizationCode()
        {
            // MD5 yields 16 bytes, which ActiviationCodeIsBad renders as 32 hex characters.
            MD5CryptoServiceProvider md5Object = new MD5CryptoServiceProvider();
            // The parts are taken in this order: email text, MAC, assembly GUID string, then the
            // fixed string. Changing any part or the order changes every code. The hash input is
            // UTF-8, while the post uses code page 1252.
            StringBuilder value = new StringBuilder(emailTextBox.Text);
            value.Append(SystemMacAddress());
            value.Append(AssyGuid().Value);
            value.Append("<APP_SHARED_SECRET>");
            byte[] emInBytes = Encoding.GetEncoding("utf-8").GetBytes(value.ToString());

            return md5Object.ComputeHash(emInBytes);
        }

        /// <summary>
        /// Compare the activiationCode, if we have one. and compare it to our
        /// computedCode. Return true if we have a bad activation code.
        /// </summary>
        /// <returns></returns>
        private bool ActiviationCodeIsBad(byte[] computedCode)
        {
            string activationCode = Properties.Settings.Default.activationCode;
            // 34 is only the initial capacity; 16 bytes formatted with "x2" give exactly 32
            // lowercase hex characters, for example byte 0x0A becomes "0a".
            StringBuilder value = new StringBuilder(34);
            foreach (byte b in computedCode)
            {
                value.Append(b.ToString("x2"));
            }
            // Both sides are lowercased, so a code stored in uppercase hex still matches; the
            // empty default never equals 32 characters, so a fresh install always counts as bad.
            return activationCode.ToLower() != value.ToString().ToLower();
        }
        
        /// <summary>
        /// Just say no if there is a bad code.
        /// </summary>
        /// <returns></returns>
        public bool IsAuthorized
        {
            get
            {
                // Recomputes the hash on each read, which can run the MAC lookup and a settings
                // save on first use.
                return !ActiviationCodeIsBad(ComputedAuthorizationCode());
            }
        }
    }
}
