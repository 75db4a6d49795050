/*
 * Shows, in a Windows Forms dialog, the expiration state of two HASP features and the IDs of
 * attached keys, and applies license updates to those keys. On load, and after a successful
 * update, RefreshDisplay asks HASP_GetFeatureExpiration about features 1 and 2 and
 * HASP_GetRelevantKeys for key IDs, then fills the read-only boxes and the list. Updates come
 * either from a chosen .v2c file or from a web lookup per key ID. Both paths pass an XmlDocument
 * to ApplyLicenseUpdate and report any non-OK status through DisplayHASPErrorMsg. Each static HASP
 * helper opens and closes its own session, so no HASP state is kept between calls.
 */
namespace LicenseTool {

    /// <summary>
    /// Dialog form whose controls are built in InitializeComponent and whose Load event triggers
    /// the first RefreshDisplay.
    /// </summary>
    public class LicenseStatus : System.Windows.Forms.Form {

        /// <summary>
        /// Vendor code handed to every Login and GetInfo call in this class; all HASP access here
        /// depends on it.
        /// </summary>
        private static string _VendorCode = "VENDOR_CODE_PLACEHOLDER";

        #region Form Components

        /// <summary>
        /// Only released in Dispose; InitializeComponent never assigns it, so it stays null unless
        /// designer code adds components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox testPadExpiration;

        private System.Windows.Forms.TextBox pasExpiration;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox testPadDaysLeft;
        private System.Windows.Forms.TextBox pasDaysLeft;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button manualUpdate;
        private System.Windows.Forms.OpenFileDialog openV2C;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox keyList;
        private System.Windows.Forms.Button autoUpdate;
        #endregion

        public LicenseStatus()
        {
            InitializeComponent();
        }

        private void LicenseStatus_Load(object sender, System.EventArgs e)
        {
            // Reads the keys before the dialog is first shown, so the boxes never appear empty.
            RefreshDisplay();
        }

        /// <summary>
        /// Fills both feature rows and the key list. Each feature is read in its own try, so a
        /// HaspException for one feature still lets the other and the key list update. Exceptions
        /// of other types, such as a FormatException from parsing, are not caught here and leave
        /// the method.
        /// </summary>
        private void RefreshDisplay()
        {
            System.DateTime hitPss;
            System.TimeSpan hitPs;
            try
            {
                // The helper returns a UTC time; converting it first makes both the shown date and
                // the subtraction below use local time.
                hitPss = HASP_GetFeatureExpiration(1).ToLocalTime();
                testPadExpiration.Text = hitPss.ToString("ddd dd MMM yyyy, hh:mm:ss tt");

                hitPs = hitPss - System.DateTime.Now;
                // Days left are shown with one decimal, e.g. an expiry 2.46 days ahead shows
                // "2.5"; zero or negative shows EXPIRED. The 1970 default from the helper
                // therefore always lands here.
                if (hitPs.TotalDays > 0)
                {
                    testPadDaysLeft.Text = hitPs.TotalDays.ToString("F01");
                }
                else
                {
                    testPadDaysLeft.Text = "EXPIRED";
                }
            }
            catch (HaspException hex)
            {
                // The failing status name, taken from the exception message, is shown in place of
                // the date.
                testPadExpiration.Text = "Error reading license data: " + hex.Message;
                testPadDaysLeft.Text = "?";
            }
            System.DateTime pasExpirationss;
            System.TimeSpan pasExpirationts;
            try
            {
                // Same steps as above, for feature 2.
                pasExpirationss = HASP_GetFeatureExpiration(2).ToLocalTime();
                pasExpiration.Text = pasExpirationss.ToString("ddd dd MMM yyyy, hh:mm:ss tt");

                pasExpirationts = pasExpirationss - System.DateTime.Now;
                if (pasExpirationts.TotalDays > 0)
                {
                    pasDaysLeft.Text = pasExpirationts.TotalDays.ToString("F01");
                }
                else
                {
                    pasDaysLeft.Text = "EXPIRED";
                }
            }
            catch (HaspException hex)
            {
                pasExpiration.Text = "Error reading license data: " + hex.Message;
                pasDaysLeft.Text = "?";
            }

            // Returns an empty list when HASP reports an error, so the list is cleared rather than
            // left stale.
            System.Collections.Generic.List<string> keys = HASP_GetRelevantKeys();

            keyList.Items.Clear();
            foreach (string key in keys)
            {
                keyList.Items.Add(key);
            }
            // Puts the caret at the start of the first box so no text shows as selected.
            testPadExpiration.Select(0, 0);
        }

        /// <summary>
        /// Logs into the given feature, limited to product id 2, and works out the expiration from
        /// session info, returned as a UTC DateTime. A failed login, session query or clock read
        /// throws HaspException; Logout runs in finally once login has succeeded.
        /// </summary>
        internal static System.DateTime HASP_GetFeatureExpiration(int featureID)
        {
            // Base from which the exp_date, time_start and total_time seconds are counted; it is
            // returned unchanged when none of them is present.
            System.DateTime expirationDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc); // Earliest possible license date (1970)
            Aladdin.HASP.HaspFeature feature = Aladdin.HASP.HaspFeature.FromFeature(featureID);
            using (Aladdin.HASP.Hasp hasp = new Aladdin.HASP.Hasp(feature))
            {
                string scope = "<haspscope>" +
                               "   <product id=\"2\"/>" +
                               "</haspscope>";
                // Outside the try below, so a failed login throws without calling Logout.
                Aladdin.HASP.HaspStatus status = hasp.Login(_VendorCode, scope);
                if (status != Aladdin.HASP.HaspStatus.StatusOk)
                {
                    throw new HaspException(status.ToString(), status);
                }

                try
                {
                    string sessionInfo = null;

                    // Asks for each feature's id, its license element and the id and type of the
                    // key holding it; the license children read below come from this query.
                    string format = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                                    "<haspformat root=\"hasp_info\">" +
                                    "    <feature>" +
                                    "        <attribute name=\"id\" />" +
                                    "        <element name=\"license\" />" +
                                    "        <hasp>" +
                                    "          <attribute name=\"id\" />" +
                                    "          <attribute name=\"type\" />" +
                                    "        </hasp>" +
                                    "    </feature>" +
                                    "</haspformat>";

                    status = hasp.GetSessionInfo(format, ref sessionInfo);
                    if (status != Aladdin.HASP.HaspStatus.StatusOk)
                    {
                        throw new HaspException(status.ToString(), status);
                    }
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.LoadXml(sessionInfo);

                    System.Xml.XmlText licenseType = xmlDoc.SelectSingleNode("//license/license_type/text()") as System.Xml.XmlText;

                    // A license_type text equal to "perpetual" is given an expiry 31,536,000
                    // seconds (365 days) after the current UTC time, so it always shows about 365
                    // days left.
                    if (licenseType != null && licenseType.Value.CompareTo("perpetual") == 0)
                    {
                        System.DateTime timeBaseExpiretime = System.DateTime.UtcNow;
                        expirationDate = timeBaseExpiretime.AddSeconds(365 * 24 * 60 * 60); // 1 year from now
                    }
                    else
                    {
                        System.Xml.XmlText timeStart = xmlDoc.SelectSingleNode("//license/time_start/text()") as System.Xml.XmlText;
                        System.Xml.XmlText totalTime = xmlDoc.SelectSingleNode("//license/total_time/text()") as System.Xml.XmlText;
                        System.Xml.XmlText expirationTime = xmlDoc.SelectSingleNode("//license/exp_date/text()") as System.Xml.XmlText;

                        // Get the current time
                        System.DateTime now = System.DateTime.Now.ToUniversalTime();
                        // Reads the key's real-time clock; a non-OK status here aborts with
                        // HaspException even when exp_date is present.
                        status = hasp.GetRtc(ref now);
                        if (status != Aladdin.HASP.HaspStatus.StatusOk)
                        {
                            throw new HaspException(status.ToString(), status);
                        }
                        // exp_date wins over time_start plus total_time. For example exp_date
                        // 86400 gives 2 Jan 1970 00:00 UTC.
                        if (expirationTime != null)
                        {
                            expirationDate = expirationDate.AddSeconds(long.Parse(expirationTime.Value));
                        }
                        else if (timeStart != null && totalTime != null)
                        {
                            long start = long.Parse(timeStart.Value);
                            long timeUsed = long.Parse(totalTime.Value);
                            expirationDate = expirationDate.AddSeconds(start);
                            expirationDate = expirationDate.AddSeconds(timeUsed);
                        }
                    }
                }
                finally
                {
                    // Runs on both normal return and exception; the status it returns is not
                    // checked.
                    status = hasp.Logout();
                }
            }

            return expirationDate;
        }

        /// <summary>
        /// Lists the id of every hasp element found under product id 2 using the static GetInfo
        /// call, which needs no login. Any non-OK status yields an empty list instead of an
        /// exception.
        /// </summary>
        internal static System.Collections.Generic.List<string> HASP_GetRelevantKeys()
        {
            string scope = "<haspscope>" +
                           "   <product id=\"2\"/>" +
                           "</haspscope>";

            string format = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                            "<haspformat root=\"hasp_info\">" +
                            "    <hasp>" +
                            "        <attribute name=\"id\" />" +
                            "        <attribute name=\"type\" />" +
                            "        <feature>" +
                            "            <attribute name=\"id\" />" +
                            "        </feature>" +
                            "    </hasp>" +
                            "</haspformat>";
            string info = null;
            Aladdin.HASP.HaspStatus status = Aladdin.HASP.Hasp.GetInfo(scope, format, _VendorCode, ref info);
            System.Collections.Generic.List<string> ret = new System.Collections.Generic.List<string>();
            if (status == Aladdin.HASP.HaspStatus.StatusOk)
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml(info);

                // Only hasp elements that carry an id attribute are taken, so ret holds plain key
                // ID strings in document order.
                System.Xml.XmlNodeList haspNodes = xmlDoc.SelectNodes("//hasp[@id]");
                foreach (System.Xml.XmlElement haspElement in haspNodes)
                {
                    ret.Add(haspElement.GetAttribute("id"));
                }

            }
            return ret;
        }

        /// <summary>
        /// Browse handler: loads a user-picked .v2c file, reads the target key ID from it, applies
        /// it and refreshes on success.
        /// </summary>
        private void updateLicense_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.DialogResult dResult = openV2C.ShowDialog();

            if (dResult == System.Windows.Forms.DialogResult.OK)
            {
                string targetID = null;
                System.Xml.XmlDocument v2cUpdate = new System.Xml.XmlDocument();
                // With no resolver the loader does not fetch external resources such as DTDs
                // referenced by the file.
                v2cUpdate.XmlResolver = null;
                try
                {
                    v2cUpdate.Load(openV2C.FileName);

                    System.Xml.XmlElement targetIDElement = v2cUpdate.SelectSingleNode("/hasp_info/haspscope/vendor/hasp[@id]") as System.Xml.XmlElement;
                    // If the file lacks that element, targetIDElement is null and this throws
                    // inside the try, so the user sees the load-failed message. The ID is used
                    // only in error messages.
                    targetID = targetIDElement.GetAttribute("id");

                }
                catch (System.Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Unable to load the specified update file.  It may be corrupt.");
                    return;
                }

                Aladdin.HASP.HaspStatus status = ApplyLicenseUpdate(v2cUpdate);
                if (status == Aladdin.HASP.HaspStatus.StatusOk)
                {
                    System.Windows.Forms.MessageBox.Show("Update Successful.");
                    RefreshDisplay();
                }
                else
                {
                    DisplayHASPErrorMsg(targetID, status);
                }
            }
        }

        /// <summary>
        /// Serialises the document back to a string and hands it to Hasp.Update; the info output is
        /// not read, only the status is returned.
        /// </summary>
        private Aladdin.HASP.HaspStatus ApplyLicenseUpdate(System.Xml.XmlDocument v2c)
        {
            string v2cXML = v2c.OuterXml;
            string info = null;
            Aladdin.HASP.HaspStatus status = Aladdin.HASP.Hasp.Update(v2cXML, ref info);
            return status;
        }

        /// <summary>
        /// Turns a failed update status into a message box. KeyIdNotFound names the key ID. The
        /// listed statuses show "HASP Error #code: name", and any other status is reported as
        /// unexpected with the same fields.
        /// </summary>
        private void DisplayHASPErrorMsg(string targetID, Aladdin.HASP.HaspStatus status)
        {
            switch (status)
            {
                case Aladdin.HASP.HaspStatus.KeyIdNotFound:
                    System.Windows.Forms.MessageBox.Show(string.Format("The USB key (#{0}) that works with this update file could not be located.", targetID));
                    break;
                case Aladdin.HASP.HaspStatus.NotEnoughMemory:
                case Aladdin.HASP.HaspStatus.InvalidUpdateData:
                case Aladdin.HASP.HaspStatus.InvalidUpdateCounter:
                case Aladdin.HASP.HaspStatus.InvalidVendorCode:
                case Aladdin.HASP.HaspStatus.UnknownAlgorithm:
                case Aladdin.HASP.HaspStatus.InvalidSignature:
                case Aladdin.HASP.HaspStatus.LocalCommErr:
                case Aladdin.HASP.HaspStatus.TooManyKeys:
                case Aladdin.HASP.HaspStatus.RemoteCommErr:
                case Aladdin.HASP.HaspStatus.DeviceError:
                case Aladdin.HASP.HaspStatus.InvalidVlib:
                case Aladdin.HASP.HaspStatus.HardwareModified:
                case Aladdin.HASP.HaspStatus.UpdateTooOld:
                case Aladdin.HASP.HaspStatus.UpdateTooNew:
                    System.Windows.Forms.MessageBox.Show(string.Format("HASP Error #{0}: {1}", (int)status, status.ToString()));
                    break;
                default:
                    System.Windows.Forms.MessageBox.Show(string.Format("Unexpected HASP Error #{0}: {1}", (int)status, status.ToString()));
                    break;
            }
        }

        /// <summary>
        /// Internet Check handler: for each attached key, fetches an update document keyed by that
        /// ID and offers to apply any v2c it contains. Keys are handled one after another, with a
        /// prompt per found update.
        /// </summary>
        private void autoUpdate_Click(object sender, System.EventArgs e)
        {
            // The button is disabled at the start of the check.
            autoUpdate.Enabled = false;
            System.Collections.Generic.List<string> keys = HASP_GetRelevantKeys();
            bool foundUpdates = false;

            foreach (string key in keys)
            {
                System.Xml.XmlDocument updateXml = new System.Xml.XmlDocument();
                updateXml.XmlResolver = null;
                try
                {
                    // The key ID is appended directly to the query string of the request.
                    updateXml.Load("https://licenses.example/license_updates/update_czech.php?keyID=" + key);
                }
                catch (System.Exception)
                {
                    // Fetch errors are swallowed in normal runs but rethrown under a debugger.
                    // After a failed load the document is empty, so the lookup below finds nothing
                    // and the key is skipped.
                    if (System.Diagnostics.Debugger.IsAttached)
                        throw;
                }

                System.Xml.XmlNode updateElement = updateXml.SelectSingleNode("/hasp_info/v2c");
                if (updateElement != null)
                {
                    // Set as soon as an update is found, even if the user declines it, so a
                    // refresh still follows.
                    foundUpdates = true;

                    System.Windows.Forms.DialogResult applyUpdates = System.Windows.Forms.MessageBox.Show(string.Format("License update found for key #{0}\nWould you like to apply this update now?", key), "TestPad License Update Check", System.Windows.Forms.MessageBoxButtons.YesNo);
                    if (applyUpdates == System.Windows.Forms.DialogResult.Yes)
                    {
                        Aladdin.HASP.HaspStatus status = ApplyLicenseUpdate(updateXml);
                        if (status == Aladdin.HASP.HaspStatus.StatusOk)
                        {
                            System.Windows.Forms.MessageBox.Show("Update Successful.");
                        }
                        else
                        {
                            DisplayHASPErrorMsg(key, status);
                        }
                    }
                }
            }
            // Returns without refreshing when no key had an update; otherwise the display is
            // reread once after all keys.
            if (!foundUpdates)
            {
                System.Windows.Forms.MessageBox.Show("No license updates are availble.", "TestPad License Update Check");
                return;
            }
            RefreshDisplay();
        }

        /// <summary>
        /// Reads the update counter of the key whose id equals key, using the default feature. A
        /// failed login throws HaspException. After login, a key not in the session info, an
        /// unparsable counter or any other exception gives -1, and Logout still runs.
        /// </summary>
        internal static int GetHASPUpdateCounter(string key)
        {
            Aladdin.HASP.HaspFeature feature = Aladdin.HASP.HaspFeature.Default;
            using (Aladdin.HASP.Hasp hasp = new Aladdin.HASP.Hasp(feature))
            {
                Aladdin.HASP.HaspStatus status = hasp.Login(_VendorCode);
                if (status != Aladdin.HASP.HaspStatus.StatusOk)
                {
                    throw new HaspException(status.ToString(), status);
                }

                try
                {
                    string sessionInfo = null;

                    string format = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" +
                                    "<haspformat root=\"hasp_info\">" +
                                    "    <hasp>" +
                                    "        <attribute name=\"id\" />" +
                                    "        <attribute name=\"updatecounter\"/>" +
                                    "    </hasp>" +
                                    "</haspformat>";

                    status = hasp.GetSessionInfo(format, ref sessionInfo);
                    if (status != Aladdin.HASP.HaspStatus.StatusOk)
                    {
                        throw new HaspException(status.ToString(), status);
                    }
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.LoadXml(sessionInfo);
                    // key is inserted verbatim into the XPath, so an ID containing a quote makes
                    // the expression invalid; that exception is caught and -1 is returned.
                    System.Xml.XmlElement hasPNode = xmlDoc.SelectSingleNode(string.Format("//hasp[@id='{0}']", key)) as System.Xml.XmlElement;
                    int hlupdc = hasPNode != null ? int.Parse(hasPNode.GetAttribute("updatecounter")) : -1;
                    return hlupdc;
                }
                catch (System.Exception)
                {
                    return -1;
                }
                finally
                {
                    status = hasp.Logout();
                }
            }
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Close button; it is also the form's CancelButton, so Esc closes the dialog too.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, not during finalization.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a 3-column table with one row per feature under a header row, the key
        /// list in the stretching row, and a nested 5-column table holding the Internet Check,
        /// Browse and Close buttons. It also wires each button's Click and the form's Load event.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            label2 = new System.Windows.Forms.Label();
            testPadExpiration = new System.Windows.Forms.TextBox();
            pasExpiration = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            pasDaysLeft = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            testPadDaysLeft = new System.Windows.Forms.TextBox();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            button1 = new System.Windows.Forms.Button();
            manualUpdate = new System.Windows.Forms.Button();
            autoUpdate = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            keyList = new System.Windows.Forms.ListBox();
            openV2C = new System.Windows.Forms.OpenFileDialog();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 19);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(50, 13);
            label1.TabIndex = 0;
            label1.Text = "Test Pad";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(label1, 0, 1);
            tableLayoutPanel1.Controls.Add(label2, 0, 2);
            tableLayoutPanel1.Controls.Add(testPadExpiration, 1, 1);
            tableLayoutPanel1.Controls.Add(pasExpiration, 1, 2);
            tableLayoutPanel1.Controls.Add(label4, 2, 0);
            tableLayoutPanel1.Controls.Add(pasDaysLeft, 2, 2);
            tableLayoutPanel1.Controls.Add(label3, 1, 0);
            tableLayoutPanel1.Controls.Add(testPadDaysLeft, 2, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 4);
            tableLayoutPanel1.Controls.Add(groupBox1, 1, 3);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(378, 251);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 45);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(67, 13);
            label2.TabIndex = 2;
            label2.Text = "PAS Feature";
            // 
            // testPadExpiration
            // 
            testPadExpiration.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            testPadExpiration.Location = new System.Drawing.Point(76, 16);
            testPadExpiration.Name = "testPadExpiration";
            testPadExpiration.ReadOnly = true;
            testPadExpiration.Size = new System.Drawing.Size(209, 20);
            testPadExpiration.TabIndex = 3;
            // 
            // pasExpiration
            // 
            pasExpiration.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            pasExpiration.Location = new System.Drawing.Point(76, 42);
            pasExpiration.Name = "pasExpiration";
            pasExpiration.ReadOnly = true;
            pasExpiration.Size = new System.Drawing.Size(209, 20);
            pasExpiration.TabIndex = 4;
            // 
            // label4
            // 
            label4.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(291, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(84, 13);
            label4.TabIndex = 7;
            label4.Text = "Days Remaining";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pasDaysLeft
            // 
            pasDaysLeft.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            pasDaysLeft.Location = new System.Drawing.Point(291, 42);
            pasDaysLeft.Name = "pasDaysLeft";
            pasDaysLeft.ReadOnly = true;
            pasDaysLeft.Size = new System.Drawing.Size(84, 20);
            pasDaysLeft.TabIndex = 9;
            pasDaysLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            label3.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(76, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(209, 13);
            label3.TabIndex = 6;
            label3.Text = "License Expiration Date";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // testPadDaysLeft
            // 
            testPadDaysLeft.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            testPadDaysLeft.Location = new System.Drawing.Point(291, 16);
            testPadDaysLeft.Name = "testPadDaysLeft";
            testPadDaysLeft.ReadOnly = true;
            testPadDaysLeft.Size = new System.Drawing.Size(84, 20);
            testPadDaysLeft.TabIndex = 8;
            testPadDaysLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            tableLayoutPanel2.ColumnCount = 5;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 3);
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            tableLayoutPanel2.Controls.Add(button1, 3, 0);
            tableLayoutPanel2.Controls.Add(manualUpdate, 2, 0);
            tableLayoutPanel2.Controls.Add(autoUpdate, 1, 0);
            tableLayoutPanel2.Location = new System.Drawing.Point(3, 208);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel2.Size = new System.Drawing.Size(372, 40);
            tableLayoutPanel2.TabIndex = 10;
            // 
            // button1
            // 
            button1.Anchor = System.Windows.Forms.AnchorStyles.None;
            button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            button1.Location = new System.Drawing.Point(241, 8);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 23);
            button1.TabIndex = 5;
            button1.Text = "Close";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new System.EventHandler(button1_Click);
            // 
            // manualUpdate
            // 
            manualUpdate.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            manualUpdate.Location = new System.Drawing.Point(142, 8);
            manualUpdate.Name = "manualUpdate";
            manualUpdate.Size = new System.Drawing.Size(87, 23);
            manualUpdate.TabIndex = 0;
            manualUpdate.Text = "Browse";
            manualUpdate.UseVisualStyleBackColor = true;
            manualUpdate.Click += new System.EventHandler(updateLicense_Click);
            // 
            // autoUpdate
            // 
            autoUpdate.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            autoUpdate.Location = new System.Drawing.Point(49, 8);
            autoUpdate.Name = "autoUpdate";
            autoUpdate.Size = new System.Drawing.Size(87, 23);
            autoUpdate.TabIndex = 6;
            autoUpdate.Text = "Internet Check";
            autoUpdate.UseVisualStyleBackColor = true;
            autoUpdate.Click += new System.EventHandler(autoUpdate_Click);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(keyList);
            groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox1.Location = new System.Drawing.Point(76, 68);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(209, 134);
            groupBox1.TabIndex = 11;
            groupBox1.TabStop = false;
            groupBox1.Text = "Installed Keys";
            // 
            // keyList
            // 
            keyList.BackColor = System.Drawing.SystemColors.Control;
            keyList.Dock = System.Windows.Forms.DockStyle.Fill;
            keyList.FormattingEnabled = true;
            keyList.Location = new System.Drawing.Point(3, 16);
            keyList.Name = "keyList";
            keyList.Size = new System.Drawing.Size(203, 108);
            keyList.TabIndex = 0;
            // 
            // openV2C
            // 
            openV2C.FileName = "*.v2c";
            openV2C.Filter = "License Update Files  (*.v2c)|*.v2c";
            openV2C.ShowReadOnly = true;
            // 
            // LicenseStatus
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = button1;
            ClientSize = new System.Drawing.Size(378, 251);
            Controls.Add(tableLayoutPanel1);
            MinimumSize = new System.Drawing.Size(330, 285);
            Name = "LicenseStatus";
            Text = "License Status";
            Load += new System.EventHandler(LicenseStatus_Load);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// Carries a failing HaspStatus out of the HASP helpers so callers can catch one type and still
    /// read the code.
    /// </summary>
    [System.Serializable]
    public class HaspException : System.Exception
    {

        /// <summary>
        /// Status that caused the failure; the message passed by the helpers is this status's name.
        /// </summary>
        public Aladdin.HASP.HaspStatus _errorCode;

        public HaspException() : base()
        {
            // Without a status argument the code defaults to StatusOk.
            _errorCode = Aladdin.HASP.HaspStatus.StatusOk;
        }

        public HaspException(string message, Aladdin.HASP.HaspStatus errorCode) : base(message)
        {
            _errorCode = errorCode;

        }
        public HaspException(string message, Aladdin.HASP.HaspStatus errorCode, System.Exception inner) : base(message, inner)
        {
            _errorCode = errorCode;
        }

        protected HaspException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
