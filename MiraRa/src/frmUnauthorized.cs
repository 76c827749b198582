/*
 * A dialog showing a message that can be replaced through Msg, and an OK button that closes it.
 * Its link opens the link label's text, with an http prefix added, plus an AppType query value.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using JalbeZa;
using PrisaRio;

namespace MiraRa {
    public partial class frmUnauthorized : Form {
        public frmUnauthorized() {
            InitializeComponent();
        }
        private void lnkTestInternet_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            CQueryString qs = new CQueryString(CPath.PrefixHttp(lnkTestInternet.Text));

            qs["AppType"] = ClientAppType.ComhwalWp.ToString();
            Process.Start(qs.PathAndQuery);
        }
        private void btnOk_Click(object sender, EventArgs e) {
            this.Close();
        }
        public string Msg {
            set {
                lblMsg.Text = value;
            }
        }
    }
}
