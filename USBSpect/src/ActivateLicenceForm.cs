using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// Sends a licence key to the licence server for activation and shows its answer. The
    /// server's address is the LicenceServerUrl app setting. Nothing here changes the licence
    /// the program runs with; OK is returned only when the server activates the key.
    /// </summary>
    public partial class ActivateLicenceForm : Form
    {
        private const string DefaultServerUrl = "http://127.0.0.1:47190/activate";

        public ActivateLicenceForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The last answer of the server, or the reason it could not be reached.
        /// </summary>
        public string ResultMessage
        {
            get { return resultLabel.Text; }
        }

        private static string ServerUrl
        {
            get { return ConfigurationManager.AppSettings["LicenceServerUrl"] ?? DefaultServerUrl; }
        }

        private void activateButton_Click(object sender, EventArgs e)
        {
            string key = keyText.Text.Trim();
            if (key.Length == 0)
            {
                MessageBox.Show(this, "Please enter the licence key.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            bool activated = false;
            Cursor = Cursors.WaitCursor;
            try
            {
                string body = string.Format("key={0}&name={1}&organisation={2}&product={3}",
                    Uri.EscapeDataString(key), Uri.EscapeDataString(nameText.Text.Trim()),
                    Uri.EscapeDataString(organisationText.Text.Trim()), Uri.EscapeDataString(ProgramInformation.NameText));
                string answer = Post(ServerUrl, body);
                activated = Regex.IsMatch(answer, "\"activated\"\\s*:\\s*true");
                Match message = Regex.Match(answer, "\"message\"\\s*:\\s*\"((?:[^\"\\\\]|\\\\.)*)\"");
                resultLabel.Text = message.Success ? Regex.Unescape(message.Groups[1].Value) : "The licence server gave no answer.";
            }
            catch (WebException ex)
            {
                resultLabel.Text = "The licence server could not be reached: " + ex.Message;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            if (activated)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, resultLabel.Text, "Licence Not Activated", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The server's answer text; a refusal with an error status still carries its message.
        /// </summary>
        private static string Post(string url, string body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Timeout = 15000;
            byte[] data = Encoding.UTF8.GetBytes(body);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            try
            {
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
